// Stand-in for Unity's Component, Behaviour and MonoBehaviour (life-cycle state, component queries, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Component : Object
    {
        [ThreadStatic] internal static GameObject constructingOwner;
        internal GameObject go;
        internal bool awoken, enabledState, started;

        public Component() { go = constructingOwner; }

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }
        /// <summary>
        /// Read-only here; Unity's Component.tag can also be set.
        /// </summary>
        public string tag => go.tag;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        internal virtual bool WantsEnabled => true;

        // The object became active in the hierarchy (or the component was added to an active one).
        internal void Activate()
        {
            if (destroyed) return;
            if (!awoken)
            {
                awoken = true;
                Messages.Send(this, "Awake");
                if (destroyed || !go.activeInHierarchy) return;
            }
            SetEnabledState(true);
        }

        internal void SetEnabledState(bool on)
        {
            if (on && (!WantsEnabled || enabledState || destroyed)) return;
            if (!on && !enabledState) return;
            enabledState = on;
            if (on) { if (!started) EngineLoop.pendingStart.Add(this); Messages.Send(this, "OnEnable"); }
            else Messages.Send(this, "OnDisable");
        }

        internal virtual void Deactivate() { SetEnabledState(false); }

        internal override void DestroyNow()
        {
            if (destroyed || go == null) { base.DestroyNow(); return; }
            RunDestroyCallbacks();
            go.components.Remove(this);
            Finish();
        }

        internal void RunDestroyCallbacks()
        {
            Deactivate();
            if (awoken) { awoken = false; Messages.Send(this, "OnDestroy"); }
        }

        internal void Finish()
        {
            EngineLoop.components.Remove(this);
            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (go != null && !destroyed && go.activeInHierarchy && awoken) SetEnabledState(value);
            }
        }

        public bool isActiveAndEnabled => enabledState;
        internal override bool WantsEnabled => isEnabled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || destroyed || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopAllCoroutines() => Coroutine.StopAll(this);

        internal override void Deactivate()
        {
            base.Deactivate();
            StopAllCoroutines();
        }
    }
}
