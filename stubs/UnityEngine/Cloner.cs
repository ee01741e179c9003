// Stand-in for Unity's Object.Instantiate copying: the hierarchy, its components and their fields, with references into the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    // Every instance field of a component is copied (walking base classes down to the engine's; readonly and [NonSerialized] ones
    // keep what the constructor gave, as Unity does not serialize them):
    // Objects inside the copied hierarchy point at their copies, others are kept; arrays and List<T> become new collections;
    // UnityEvents become new events with the same listeners; [Serializable] plain class instances are copied field by field.
    internal static class Cloner
    {
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = Build(src, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map);
            if (parent != null)
            {
                root.transform.parentT = parent;
                parent.children.Add(root.transform);
            }
            else
            {
                root.transform.lp = src.transform.position;
                root.transform.lr = src.transform.rotation;
            }
            if (root.activeInHierarchy) root.Propagate(true);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            g.active = src.activeSelf;
            if (src.transform is RectTransform) g.AddComponent(typeof(RectTransform));
            g.transform.CopyLocal(src.transform);
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = g.AttachNew(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children)
            {
                Transform t = Build(child.gameObject, map, pairs).transform;
                t.parentT = g.transform;
                g.transform.children.Add(t);
            }
            return g;
        }

        /// <summary>
        /// Unlike Unity, which copies only serialized fields (public or [SerializeField], of types
        /// it can serialize) and leaves the rest at their initial values in the copy, this also
        /// copies private unmarked fields and delegate fields, and objects that Map returns
        /// unchanged, such as a Dictionary, end up shared between the original and the copy.
        /// </summary>
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, Map(f.GetValue(from), map));
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object copy) ? copy : o;
                // Runtime listeners are copied here, while Unity copies only persistent ones, so
                // listeners added with AddListener are missing from its copy.
                case UnityEventBase e: return e.CopyWithListeners();
                case string _: case Delegate _: return v;
            }
            Type type = v.GetType();
            if (type.IsValueType) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a && a.Rank == 1)
            {
                Array na = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                map[v] = list;
                foreach (object item in (IList)v) list.Add(Map(item, map));
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object clone = memberwiseClone.Invoke(v, null);
                map[v] = clone;
                CopyFields(v, clone, type, map);
                return clone;
            }
            return v;
        }
    }
}
