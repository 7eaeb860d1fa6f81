// Stand-in for UnityEngine: the host's handle on the engine (the one name the stand-in adds) — it resets
// the world, registers scenes, resources and prefabs, steps frames, sets the screen and feeds input.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        static double fixedTime;

        // Destroys every object now (no messages) and clears scenes, resources, prefs, input, time, screen, keyboard.
        public static void Reset()
        {
            World.Reset();
            Coroutines.Reset();
            PlayerPrefs.Clear();
            Input.Reset();
            Time.deltaTime = Time.time = 0f;
            Time.frameCount = 0;
            fixedTime = 0;
            SetScreen(480, 320);
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            TouchScreenKeyboard.last = null;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            AudioListener.volume = 1f;
        }

        public static void RegisterScene(string name, Action build) => World.scenes[name] = build;
        public static void RegisterResource(string name, Func<Object> build) { World.resourceBuilders[name] = build; World.resources.Remove(name); }
        public static GameObject Prefab(Func<GameObject> build) => World.Build(true, build);
        public static void LoadScene(string name) => World.RunScene(name);

        // One frame: input; fixed steps (FixedUpdate, physics); Start and Update; coroutines; LateUpdate;
        // end-of-frame coroutines; due destroys.
        public static void Step(float dt)
        {
            Time.time += dt;
            Time.deltaTime = dt;
            Input.Apply();
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                StartNew();
                ForEachLive("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt;
            StartNew();
            ForEachLive("Update");
            Coroutines.Run(false);
            ForEachLive("LateUpdate");
            Coroutines.Run(true);
            World.ProcessDestroys();
            Time.frameCount++;
        }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (int i = 0, n = (int)Math.Ceiling(seconds / dt - 1e-4); i < n; i++) Step(dt);
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.awoken && !mb.pending && mb.enabled && mb.gameObject.active;

        static void StartNew()
        {
            foreach (MonoBehaviour mb in World.behaviours.ToArray())
                if (!mb.started && Live(mb)) { mb.started = true; Messages.Send(mb, "Start"); }
        }

        static void ForEachLive(string message)
        {
            foreach (MonoBehaviour mb in World.behaviours.ToArray())
                if (mb.started && Live(mb)) Messages.Send(mb, message);
        }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void TouchDown(Vector2 screenPos, int fingerId = 0) => Input.QueueTouch(Input.Change.Down, fingerId, screenPos);
        public static void TouchMove(Vector2 screenPos, int fingerId = 0) => Input.QueueTouch(Input.Change.Move, fingerId, screenPos);
        public static void TouchUp(int fingerId = 0) => Input.QueueTouch(Input.Change.Up, fingerId, Vector2.zero);
        public static void SetMouse(Vector2 screenPos, bool buttonDown) => Input.QueueMouse(screenPos, buttonDown);
        public static void SetAcceleration(Vector3 acceleration) => Input.SetAcceleration(acceleration);
        public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);

        public static void SetKeyboardText(string text, bool done = true)
        {
            TouchScreenKeyboard k = TouchScreenKeyboard.last;
            if (k == null) return;
            k.text = text;
            k.done = done;
            if (done) k.active = false;
        }

        public static void SetPaused(bool paused)
        {
            foreach (MonoBehaviour mb in World.behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && !mb.pending && mb.gameObject.active) Messages.Send(mb, "OnApplicationPause", paused);
        }

        public static string prefsPath { get => PlayerPrefs.FilePath; set => PlayerPrefs.FilePath = value; }
    }
}
