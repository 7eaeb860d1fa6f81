// Stand-in for UnityEngine: AnimationCurve and Keyframe (evaluated linearly between keys, clamped at the ends).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> list = new List<Keyframe>();
        public AnimationCurve(params Keyframe[] keys) { foreach (Keyframe k in keys) AddKey(k); }

        public Keyframe[] keys
        {
            get => list.ToArray();
            set { list.Clear(); foreach (Keyframe k in value) AddKey(k); }
        }

        // Keeps keys sorted by time; a key at a time already present is refused (-1), as the engine does.
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < list.Count && list[i].time < key.time) i++;
            if (i < list.Count && list[i].time == key.time) return -1;
            list.Insert(i, key);
            return i;
        }
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public float Evaluate(float time)
        {
            if (list.Count == 0) return 0f;
            if (time <= list[0].time) return list[0].value;
            for (int i = 1; i < list.Count; i++)
                if (time <= list[i].time)
                {
                    Keyframe a = list[i - 1], b = list[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            return list[list.Count - 1].value;
        }
    }
}
