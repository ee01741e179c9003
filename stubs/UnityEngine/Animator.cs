// Stand-in for Unity's Animator, AnimatorStateInfo and StateMachineBehaviour (states by name, no clips or curves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float time, float length)
        {
            normalizedTime = length > 0f ? time / length : 0f;
        }

        // Time in the state over its length; goes past 1 as the state keeps playing.
        public float normalizedTime { get; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    // State changes asked for by Play or a changed parameter take effect at the animator's next
    // update in the frame, as in Unity; a changed SetInteger/SetBool enters the state named
    // parameter + value ("State" 3 -> "State3", "Open" true -> "OpenTrue") on every layer.
    public class Animator : Behaviour
    {
        public const string DefaultState = "Default";

        // Runtime state of a layer: not copied by Instantiate, as in Unity.
        class Layer
        {
            public string state = DefaultState;
            public float time;
            public string pending;
            public float pendingTime;
        }

        // The "controller" (layer names and weights, state lengths, behaviours) is copied by Instantiate.
        readonly List<string> layerNames = new List<string> { "Base Layer" };
        readonly List<float> weights = new List<float> { 1f };
        readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
        readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        readonly List<int> behaviourLayers = new List<int>();
        [NonSerialized] readonly List<Layer> layers = new List<Layer>();
        [NonSerialized] readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        static Animator()
        {
            EngineLoop.Frame += () =>
            {
                foreach (Animator a in Registry<Animator>.Active())
                {
                    if (a != null && a.isActiveAndEnabled) a.Tick(Time.deltaTime);
                }
            };
        }

        // Stand-in only: the length in seconds of a state (default 1).
        public void SetStateLength(string stateName, float seconds) { lengths[stateName] = seconds; }

        // Stand-in only: a StateMachineBehaviour that gets the enter/update/exit calls of a layer's states.
        public void AddBehaviour(StateMachineBehaviour behaviour, int layerIndex = 0)
        {
            LayerAt(layerIndex);
            behaviours.Add(behaviour);
            behaviourLayers.Add(layerIndex < 0 ? 0 : layerIndex);
        }

        // The runtime layer at index (-1: the base layer), adding layers up to it as needed.
        Layer LayerAt(int index)
        {
            if (index < 0) index = 0;
            while (layerNames.Count <= index) layerNames.Add("Layer " + layerNames.Count);
            while (weights.Count < layerNames.Count) weights.Add(0f);
            while (layers.Count < layerNames.Count) layers.Add(new Layer());
            return layers[index];
        }

        // The index of the named layer; a name not seen before becomes the next layer.
        public int GetLayerIndex(string layerName)
        {
            int i = layerNames.IndexOf(layerName);
            if (i >= 0) return i;
            layerNames.Add(layerName);
            LayerAt(layerNames.Count - 1);
            return layerNames.Count - 1;
        }

        public void SetLayerWeight(int layerIndex, float weight) { LayerAt(layerIndex); weights[layerIndex < 0 ? 0 : layerIndex] = weight; }

        // Plays the state on the layer (-1: the base layer); asking again for the playing state
        // without a time keeps it playing, as in Unity.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Layer l = LayerAt(layer);
            bool noTime = float.IsNegativeInfinity(normalizedTime);
            if (noTime && l.pending == null && l.state == stateName) return;
            l.pending = stateName;
            l.pendingTime = noTime ? 0f : normalizedTime * Length(stateName);
        }

        public void SetInteger(string name, int value)
        {
            int old;
            ints.TryGetValue(name, out old);
            ints[name] = value;
            if (old != value) EnterAll(name + value);
        }

        public int GetInteger(string name)
        {
            int v;
            ints.TryGetValue(name, out v);
            return v;
        }

        public void SetBool(string name, bool value)
        {
            bool old;
            bools.TryGetValue(name, out old);
            bools[name] = value;
            if (old != value) EnterAll(name + value);
        }

        void EnterAll(string stateName)
        {
            LayerAt(layerNames.Count - 1);
            foreach (Layer l in layers)
            {
                l.pending = stateName;
                l.pendingTime = 0f;
            }
        }

        float Length(string stateName)
        {
            float s;
            return lengths.TryGetValue(stateName, out s) ? s : 1f;
        }

        AnimatorStateInfo Info(int index)
        {
            Layer l = LayerAt(index);
            return new AnimatorStateInfo(l.time, Length(l.state));
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return Info(layerIndex < 0 ? 0 : layerIndex);
        }

        // The behaviours of a layer, as they are when a call round starts.
        List<StateMachineBehaviour> BehavioursOf(int layer)
        {
            var list = new List<StateMachineBehaviour>();
            for (int i = 0; i < behaviours.Count; i++) if (behaviourLayers[i] == layer && behaviours[i] != null) list.Add(behaviours[i]);
            return list;
        }

        // One animator update: states asked for before it are entered (exit calls first), other layers
        // advance their time; a state asked for by those calls waits for the next update.
        void Tick(float deltaTime)
        {
            LayerAt(layerNames.Count - 1);
            string[] next = layers.ConvertAll(l => l.pending).ToArray();
            float[] at = layers.ConvertAll(l => l.pendingTime).ToArray();
            foreach (Layer l in layers) l.pending = null;
            for (int i = 0; i < next.Length; i++)
            {
                Layer l = layers[i];
                if (next[i] != null)
                {
                    foreach (StateMachineBehaviour b in BehavioursOf(i)) b.OnStateExit(this, Info(i), i);
                    l.state = next[i];
                    l.time = at[i];
                    foreach (StateMachineBehaviour b in BehavioursOf(i)) b.OnStateEnter(this, Info(i), i);
                }
                else
                {
                    l.time += deltaTime;
                    foreach (StateMachineBehaviour b in BehavioursOf(i)) b.OnStateUpdate(this, Info(i), i);
                }
            }
        }
    }
}
