// Stand-in for UnityEngine: GameObject, a named object in the world holding a Transform and components.
// Active flags are per object (as the engine version the game was written for): SetActiveRecursively
// sets the whole hierarchy, `active` sets this object only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        bool activeSelf = true;
        public int layer;
        public bool isStatic;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = World.BuildingAsset;
            if (!isAsset) World.objects.Add(this);
            transform = new Transform();
            World.Attach(this, transform);
        }


        public bool active
        {
            get => activeSelf;
            set
            {
                if (activeSelf == value) return;
                activeSelf = value;
                if (isAsset || destroyed) return;
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (value) World.Activate(mb);
                        else if (mb.awoken && mb.enabled && !mb.pending) Messages.Send(mb, "OnDisable");
                    }
            }
        }
        // Liveness of this object for physics and cameras: its own flag, as `active`.
        public bool activeInHierarchy => activeSelf;

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.required) == null) AddComponent(req.required);
            var c = (Component)Activator.CreateInstance(type, true);
            World.Attach(this, c);
            if (c is MonoBehaviour mb) World.Added(mb);
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() where T : Component => components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }
        void Collect<T>(List<T> found, bool includeInactive) where T : Component
        {
            if (!activeSelf && !includeInactive) return;
            foreach (Component c in components) if (c is T t) found.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>
        /// The options argument is ignored here, so a message that no script handles passes
        /// silently; Unity logs an error for that under RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (destroyed || !activeSelf) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Messages.Send(mb, methodName, value);
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
    }
}
