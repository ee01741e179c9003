// Stand-in for Unity's UnityEngine.GameObject (components, activation, SendMessage, Find).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, isAsset;
        internal bool active = true;
        Transform tr;

        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = (Transform)NewComponent(typeof(Transform));
            this.components.Add(tr);
            EngineLoop.components.Add(tr);
            if (components != null) foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => tr;
        /// <summary>
        /// Any int is accepted as a layer, while Unity requires 0 to 31 and logs an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag, while Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (tr.parentT == null ? !isAsset : tr.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (destroyed) throw new MissingReferenceException("The GameObject '" + name + "' has been destroyed but you are still trying to access it.");
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            HierarchyActiveChanged(was);
        }

        // Runs OnEnable/Awake or OnDisable on this object and its children after activeInHierarchy may have changed.
        internal void HierarchyActiveChanged(bool wasActive)
        {
            bool now = activeInHierarchy;
            if (now != wasActive) Propagate(now);
        }

        internal void Propagate(bool on)
        {
            foreach (Component c in components.ToArray())
            {
                if (on != activeInHierarchy) return;
                if (on) c.Activate(); else c.Deactivate();
            }
            foreach (Transform child in tr.children.ToArray())
                if (child.gameObject.active && !child.gameObject.destroyed) child.gameObject.Propagate(on);
        }

        internal Component NewComponent(Type type)
        {
            GameObject saved = Component.constructingOwner;
            Component.constructingOwner = this;
            try { return (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { throw e.InnerException; }
            finally { Component.constructingOwner = saved; }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(tr is RectTransform)) tr = Transform.Upgrade(tr, (RectTransform)NewComponent(componentType));
                return tr;
            }
            // [RequireComponent] and [DisallowMultipleComponent] are not checked here, while Unity
            // adds the required components first and refuses a second component of a disallowed
            // type; an abstract type makes CreateInstance throw, while Unity logs an error and
            // returns null.
            Component c = AttachNew(componentType);
            if (activeInHierarchy) c.Activate();
            return c;
        }

        // Creates the component and gives its serialized UnityEvent fields an empty event, without life-cycle calls.
        internal Component AttachNew(Type componentType)
        {
            Component c = NewComponent(componentType);
            components.Add(c);
            EngineLoop.components.Add(c);
            for (Type t = componentType; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(c) == null
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.tr.children) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName) => Send(methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, value, true, options);
        public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, null, false, options);

        void Send(string methodName, object value, bool hasArg, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (!c.destroyed && Messages.Send(c, methodName, value, hasArg)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Active objects by name, or by a path of names from a root ("Canvas/Panel").
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string path = name.TrimStart('/');
                int cut = path.IndexOf('/');
                string first = cut < 0 ? path : path.Substring(0, cut);
                foreach (GameObject g in EngineLoop.Roots())
                {
                    if (g.name != first || !g.activeInHierarchy) continue;
                    Transform t = cut < 0 ? g.tr : g.tr.Find(path.Substring(cut + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject g in AllLive<GameObject>()) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            bool was = activeInHierarchy;
            active = false;
            if (was) Propagate(false);
            DestroyCallbacks();
            tr.Detach();
            Kill();
        }

        void DestroyCallbacks()
        {
            foreach (Component c in components.ToArray()) if (!c.destroyed) c.RunDestroyCallbacks();
            foreach (Transform child in tr.children.ToArray()) child.gameObject.DestroyCallbacks();
        }

        void Kill()
        {
            foreach (Transform child in tr.children.ToArray()) child.gameObject.Kill();
            foreach (Component c in components.ToArray()) c.Finish();
            base.DestroyNow();
        }
    }

    // Thrown, as in Unity, when a destroyed object is used.
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
