// Part of the stand-in for PlayMaker (which can't be had here): the FSM host. An Fsm holds states;
// a state holds its actions in order and its transitions from an event's name to a state's name.
// The host calls the actions as PlayMaker does: OnEnter on entering a state, OnUpdate each frame
// until an action finishes, OnExit on leaving, and sends FINISHED when every action has finished.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmState
    {
        public string Name { get; }
        public Fsm Fsm { get; }
        public readonly List<FsmStateAction> Actions = new List<FsmStateAction>();
        public readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();

        internal FsmState(Fsm fsm, string name)
        {
            Fsm = fsm;
            Name = name;
        }

        // Adds an action as PlayMaker's loading does: Reset, then every FSM variable and owner
        // field that is still null gets a fresh empty one (events stay null: no event).
        public T AddAction<T>(T action) where T : FsmStateAction
        {
            action.Fsm = Fsm;
            action.State = this;
            action.Reset();
            foreach (var f in action.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(action) != null) continue;
                var t = f.FieldType;
                if (typeof(NamedVariable).IsAssignableFrom(t) || t == typeof(FsmOwnerDefault))
                    f.SetValue(action, Activator.CreateInstance(t));
                else if (t.IsArray && (typeof(NamedVariable).IsAssignableFrom(t.GetElementType()) || t.GetElementType() == typeof(FsmOwnerDefault) || t.GetElementType() == typeof(FsmEvent)))
                    f.SetValue(action, Array.CreateInstance(t.GetElementType(), 0));
            }
            Actions.Add(action);
            return action;
        }

        public FsmState AddTransition(string eventName, string toState)
        {
            Transitions[eventName] = toState;
            return this;
        }
    }

    public class Fsm
    {
        readonly List<FsmState> states = new List<FsmState>();
        int entries;
        bool started;

        internal Fsm(PlayMakerFSM owner) { Owner = owner; }

        public PlayMakerFSM Owner { get; }
        public GameObject GameObject => Owner.gameObject;
        public string Name { get; set; } = "FSM";
        public string StartState { get; set; }
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName => ActiveState?.Name;
        public bool HandleFixedUpdate { get; set; }
        public bool HandleLateUpdate { get; set; }

        public FsmState AddState(string name)
        {
            var state = new FsmState(this, name);
            states.Add(state);
            if (StartState == null) StartState = name;
            return state;
        }

        public FsmState GetState(string name) => states.FirstOrDefault(s => s.Name == name);

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject.Value;
        }

        internal void Start()
        {
            if (started) return;
            started = true;
            foreach (var a in states.SelectMany(s => s.Actions).ToArray())
            {
                a.OnPreprocess();
                a.Awake();
            }
            var first = GetState(StartState);
            if (first != null) Enter(first);
        }

        public void Event(string eventName)
        {
            // Only the active state's own transitions are checked. PlayMaker also has global
            // transitions, which fire from any state, and this stub has none.
            if (ActiveState == null || eventName == null || !ActiveState.Transitions.TryGetValue(eventName, out var next)) return;
            foreach (var a in ActiveState.Actions.ToArray()) a.OnExit();
            var target = GetState(next);
            if (target != null) Enter(target);
        }

        public void Event(FsmEvent fsmEvent) => Event(fsmEvent?.Name);

        void Enter(FsmState state)
        {
            int entry = ++entries;
            ActiveState = state;
            foreach (var a in state.Actions)
            {
                a.Finished = false;
                a.OnEnter();
                if (entries != entry) return;
            }
            CheckFinished(entry);
        }

        void CheckFinished(int entry)
        {
            // When every action of a state finishes at once, FINISHED leads straight into the next
            // Enter by recursion, with no limit on how many such transitions chain. PlayMaker
            // instead stops a run of transitions that goes past its max loop count and logs an
            // error.
            if (entries == entry && ActiveState.Actions.All(a => a.Finished)) Event(FsmEvent.Finished);
        }

        internal void Update() => Tick(a => a.OnUpdate());
        internal void FixedUpdate() => Tick(a => a.OnFixedUpdate());
        internal void LateUpdate() => Tick(a => a.OnLateUpdate());

        void Tick(Action<FsmStateAction> call)
        {
            if (ActiveState == null) return;
            int entry = entries;
            foreach (var a in ActiveState.Actions.ToArray())
            {
                if (a.Finished) continue;
                call(a);
                if (entries != entry) return;
            }
            CheckFinished(entry);
        }
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public FsmState State { get; internal set; }
        public GameObject Owner => Fsm?.GameObject;
        public bool Finished { get; internal set; }

        public virtual void Reset() { }
        public virtual void OnPreprocess() { }
        public virtual void Awake() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnFixedUpdate() { }
        public virtual void OnLateUpdate() { }
        public virtual void OnExit() { }
        public virtual string ErrorCheck() => null;

        public void Finish() => Finished = true;

        public Coroutine StartCoroutine(IEnumerator routine) => Fsm.Owner.StartCoroutine(routine);
        public void StopCoroutine(Coroutine routine) => Fsm.Owner.StopCoroutine(routine);

        public void LogError(string text) => Debug.LogError($"{Fsm?.Name} : {State?.Name} : {GetType().Name} : {text}");
        public void LogWarning(string text) => Debug.LogWarning($"{Fsm?.Name} : {State?.Name} : {GetType().Name} : {text}");

        // An empty or missing tag matches any collider.
        public static bool TagMatches(FsmString tag, Collider other) =>
            string.IsNullOrEmpty(tag.Value) || other.CompareTag(tag.Value);
    }
}

// PlayMaker's component: the FSM on a GameObject, started and updated by the host.
public class PlayMakerFSM : MonoBehaviour
{
    public PlayMakerFSM() { Fsm = new HutongGames.PlayMaker.Fsm(this); }

    public HutongGames.PlayMaker.Fsm Fsm { get; }
    public string FsmName { get => Fsm.Name; set => Fsm.Name = value; }
    public string ActiveStateName => Fsm.ActiveStateName;

    public void SendEvent(string eventName) => Fsm.Event(eventName);

    // The object's event proxy of that type, added if it has none yet.
    public static T GetEventHandlerComponent<T>(GameObject go) where T : PlayMakerProxyBase
    {
        var proxy = go.GetComponent<T>();
        return proxy != null ? proxy : go.AddComponent<T>();
    }

    void Start() => Fsm.Start();
    void Update() => Fsm.Update();

    void FixedUpdate()
    {
        if (Fsm.HandleFixedUpdate) Fsm.FixedUpdate();
    }

    void LateUpdate()
    {
        if (Fsm.HandleLateUpdate) Fsm.LateUpdate();
    }
}
