// Stand-in for UnityEngine: the engine's world behind the scenes — the live objects and scripts in
// creation order, the scene and resource builders, building without messages, and destruction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<Object>> resourceBuilders = new Dictionary<string, Func<Object>>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        // One entry per running builder: asset builders make assets, scene builders collect their new scripts.
        static readonly Stack<(bool asset, List<MonoBehaviour> added)> builds = new Stack<(bool, List<MonoBehaviour>)>();

        internal static bool BuildingAsset => builds.Count > 0 && builds.Peek().asset;

        // Runs a builder; afterwards the scripts it made (on active objects) get Awake and OnEnable in creation order.
        internal static T Build<T>(bool asset, Func<T> build)
        {
            var added = new List<MonoBehaviour>();
            builds.Push((asset, added));
            T result;
            try { result = build(); }
            finally { builds.Pop(); }
            foreach (MonoBehaviour mb in added) mb.pending = false;
            foreach (MonoBehaviour mb in added) Activate(mb);
            return result;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb && !go.isAsset) behaviours.Add(mb);
        }

        // A new script: inside a scene builder it waits for the builder's end; otherwise it wakes now.
        internal static void Added(MonoBehaviour mb)
        {
            if (mb.go.isAsset) return;
            if (builds.Count > 0) { mb.pending = true; builds.Peek().added.Add(mb); }
            else Activate(mb);
        }

        // Awake on the first activation, then OnEnable if enabled.
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.pending || mb.destroyed || mb.go.isAsset || !mb.go.active) return;
            if (!mb.awoken) { mb.awoken = true; Messages.Send(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.go.active) Messages.Send(mb, "OnEnable");
        }

        internal static void RunScene(string name) => Build<object>(false, () => { scenes[name](); return null; });

        internal static Object LoadResource(string name)
        {
            if (resources.TryGetValue(name, out Object found)) return found;
            if (resourceBuilders.TryGetValue(name, out Func<Object> build)) return resources[name] = Build(true, build);
            string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(name) ?? "");
            string file = System.IO.Path.GetFileName(name);
            if (!System.IO.Directory.Exists(dir)) return null;
            foreach (string path in System.IO.Directory.GetFiles(dir, file + ".*"))
                return resources[name] = new TextAsset { name = file, text = System.IO.File.ReadAllText(path) };
            return null;
        }

        // Destroys now: OnDisable and OnDestroy to scripts that woke, children first, then marks it destroyed.
        internal static void DestroyNow(Object obj, bool messages)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject, messages);
                // Every script hears OnDisable and OnDestroy while its siblings are still there, as in the engine.
                foreach (Component c in go.components.ToArray()) Farewell(c, messages);
                foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c, false);
                go.transform.parent?.children.Remove(go.transform);
                go.transform.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                Farewell(c, messages);
                c.go.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static void Farewell(Component c, bool messages)
        {
            if (messages && c is MonoBehaviour mb && mb.awoken && !mb.pending && !mb.destroyed)
            {
                if (mb.enabled && mb.go.active) Messages.Send(mb, "OnDisable");
                Messages.Send(mb, "OnDestroy");
            }
        }

        // End of frame: the destroys that are due (including those asked for while destroying).
        internal static void ProcessDestroys()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
                if (destroyQueue[i].due <= Time.time) { Object o = destroyQueue[i].obj; destroyQueue.RemoveAt(i--); DestroyNow(o, true); }
            behaviours.RemoveAll(mb => mb.destroyed);
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go, false);
            foreach (Object o in resources.Values) if (o is GameObject go) DestroyNow(go, false);
            objects.Clear(); behaviours.Clear(); destroyQueue.Clear();
            scenes.Clear(); resourceBuilders.Clear(); resources.Clear(); builds.Clear();
        }
    }
}
