// Stand-in for UnityEngine: what Object.Instantiate does — a deep copy of an object's hierarchy whose
// fields (public and private: values, arrays, List<>, [Serializable] classes) are copied, with
// references to objects inside the copied hierarchy pointing at their copies and others left as they are.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                Object copy = (Object)CreateLike(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component from, Component to)>();
            GameObject rootCopy = CopyObject(root, null, map, pairs);
            rootCopy.name = root.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            foreach (var (from, to) in pairs) if (to is MonoBehaviour mb) World.Added(mb);
            return (Object)map[original];
        }

        static GameObject CopyObject(GameObject from, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var to = new GameObject(from.name) { layer = from.layer, tag = from.tag, hideFlags = from.hideFlags };
            to.active = from.active;
            map[from] = to;
            map[from.transform] = to.transform;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            if (parent != null) { parent.children.Add(to.transform); to.transform.parentTransform = parent; }
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                var copy = (Component)CreateLike(c.GetType());
                World.Attach(to, copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in from.transform.children) CopyObject(child.gameObject, to.transform, map, pairs);
            return to;
        }

        static object CreateLike(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);

        // Every field the engine would keep, from the object's own class up to (not including) Component.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Private fields, including auto-property backing fields, are copied as well as public
            // ones. Unity copies only public fields and those marked SerializeField, so in Unity
            // other private fields keep the clone's own initial values.
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Copyable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static bool Copyable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            return PlainSerializable(t);
        }

        static bool PlainSerializable(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object) return value;
            Type t = value.GetType();
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (!PlainSerializable(t)) return value;
            object plain = CreateLike(t);
            // A [Serializable] object reached twice from the original is shared by the copy, and a
            // null field stays null. Unity's serializer gives each such field its own copy and
            // fills a null field with a new instance.
            map[value] = plain;
            CopyFields(value, plain, map);
            return plain;
        }
    }
}
