using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and a fresh clock and device, as the host is global.
public abstract class HostTest
{
    protected HostTest() => Host.Reset();

    // Puts the action into the one state "State" of a PlayMakerFSM on the owner (a new GameObject
    // unless given); each named event leads to an empty state of that name, so the FSM's active
    // state tells which event the action sent. `set` fills the fields after PlayMaker's Reset.
    protected static PlayMakerFSM Fsm<T>(T action, Action<T> set, params string[] events) where T : FsmStateAction =>
        FsmOn(new GameObject("Owner"), action, set, events);

    protected static PlayMakerFSM FsmOn<T>(GameObject owner, T action, Action<T> set, params string[] events) where T : FsmStateAction
    {
        var fsm = owner.AddComponent<PlayMakerFSM>();
        var state = fsm.Fsm.AddState("State");
        state.AddAction(action);
        foreach (var e in events)
        {
            fsm.Fsm.AddState(e);
            state.AddTransition(e, e);
        }
        set?.Invoke(action);
        return fsm;
    }

    protected static FsmEvent Ev(string name) => FsmEvent.GetFsmEvent(name);
}
