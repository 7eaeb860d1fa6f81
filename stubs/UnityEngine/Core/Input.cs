// Stand-in for UnityEngine: Input — touches, mouse, keys and tilt as the host fed them. Each queued
// change shows in the next frame: a touch down is Began, a move Moved (moves queued together merge),
// a touch up Ended and gone the frame after; one change per finger (and for the mouse button) a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Space = 32 }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        internal enum Change { Down, Move, Up }
        static readonly List<(Change change, int id, Vector2 pos)> touchQueue = new List<(Change, int, Vector2)>();
        static readonly List<(Vector2 pos, bool down)> mouseQueue = new List<(Vector2, bool)>();
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp, tilted;
        static Vector3? accelerationNext;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked here, so any other button number always reads false, unlike
        /// Unity, where 1 and 2 are the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static Vector3 acceleration { get; private set; }
        // Readings since the last frame: one a frame once the host has tilted the device.
        public static int accelerationEventCount => tilted ? 1 : 0;

        internal static void QueueTouch(Change change, int id, Vector2 pos) => touchQueue.Add((change, id, pos));
        internal static void QueueMouse(Vector2 pos, bool down) => mouseQueue.Add((pos, down));
        internal static void SetKey(KeyCode key, bool down) { if (down) keysNext.Add(key); else keysNext.Remove(key); }
        internal static void SetAcceleration(Vector3 a) => accelerationNext = a;

        // Start of a frame: what the host queued since the last one.
        internal static void Apply()
        {
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
            var changed = new HashSet<int>();
            for (int q = 0; q < touchQueue.Count; q++)
            {
                var (change, id, pos) = touchQueue[q];
                int i = touches.FindIndex(t => t.fingerId == id);
                bool merge = change == Change.Move && i >= 0 && touches[i].phase == TouchPhase.Moved;
                if (changed.Contains(id) && !merge) continue;
                changed.Add(id);
                touchQueue.RemoveAt(q--);
                if (change == Change.Down) { if (i >= 0) touches.RemoveAt(i); touches.Add(new Touch { fingerId = id, position = pos, phase = TouchPhase.Began }); }
                else if (i < 0) continue;
                else if (change == Change.Move) touches[i] = new Touch { fingerId = id, position = pos, deltaPosition = touches[i].deltaPosition + pos - touches[i].position, phase = TouchPhase.Moved };
                else touches[i] = new Touch { fingerId = id, position = touches[i].position, phase = TouchPhase.Ended };
            }

            mouseDown = mouseUp = false;
            while (mouseQueue.Count > 0)
            {
                var (pos, down) = mouseQueue[0];
                mouseQueue.RemoveAt(0);
                mousePosition = pos;
                if (down == mouseHeld) continue;
                mouseHeld = down;
                if (down) mouseDown = true; else mouseUp = true;
                break;
            }

            keys.Clear();
            keys.UnionWith(keysNext);
            if (accelerationNext.HasValue) { acceleration = accelerationNext.Value; tilted = true; }
        }

        internal static void Reset()
        {
            touchQueue.Clear(); mouseQueue.Clear(); touches.Clear(); keysNext.Clear(); keys.Clear();
            mouseHeld = mouseDown = mouseUp = tilted = false;
            mousePosition = acceleration = Vector3.zero;
            accelerationNext = null;
        }
    }
}
