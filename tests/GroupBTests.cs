/*
 * Tests PlayMaker actions and a panel component that activate, move, rotate, name, tag and look up
 * GameObjects. Each test builds an FSM around one action through the inherited helpers, steps the
 * host, then checks transforms, active flags, stored variables, the active state name or logged
 * messages. Local helpers create positioned objects, target specifiers, vector arrays and listener
 * FSMs whose state shows whether an event arrived. Many tests change the scene or an action's
 * fields between host steps to check per-frame behaviour, so the order of Run calls and edits
 * carries meaning.
 */
using BrataVex.SciFi;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// Group B: GameObjects, Transforms, hierarchy, tags, vectors and rotations.
public class GroupBTests : HostTest
{
    static GameObject Go(string name, float x = 0f, float y = 0f, float z = 0f)
    {
        // Creates a named object and places it at a world position, defaulting to the origin.
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Wraps an object as an explicit target rather than the owner, so an action acts on that
    /// object; Target(null) gives an explicit but empty target.
    /// </summary>
    static FsmOwnerDefault Target(GameObject go) =>
        new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };

    /// <summary>
    /// Converts each Vector3 to an FsmVector3 through the implicit conversion, keeping order so
    /// tests can expect array indices.
    /// </summary>
    static FsmVector3[] Vecs(params Vector3[] vs) => System.Array.ConvertAll(vs, v => (FsmVector3)v);

    // An FSM named fsmName that leaves its state "Idle" for the state evt when it gets evt.
    static PlayMakerFSM Listener(GameObject go, string fsmName, string evt)
    {
        // The FSM stays in "Idle" until it receives evt, then moves to a state named evt.
        // Asserting "Idle" therefore means the event never arrived.
        var fsm = go.AddComponent<PlayMakerFSM>();
        fsm.FsmName = fsmName;
        fsm.Fsm.AddState("Idle").AddTransition(evt, evt);
        fsm.Fsm.AddState(evt);
        return fsm;
    }

    /// <summary>
    /// Compares vectors by distance with a 0.001 tolerance, so small float error from rotations
    /// doesn't fail the test.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");

    /// <summary>
    /// True if any captured log entry has the given type. Tests use it to check that a warning or
    /// error was logged.
    /// </summary>
    static bool Warned(LogType type) => Debug.messages.Exists(m => m.type == type);

    [Fact]
    public void PanelSciFiCompanionsFollowThePanel()
    {
        // The panel starts inactive so the private field can be filled before the first
        // activation.
        var panel = new GameObject("Panel");
        panel.SetActive(false);
        var a = new GameObject("A");
        var b = new GameObject("B");
        b.SetActive(false);
        var sci = panel.AddComponent<PanelSciFi>();
        // The companion list is private, so reflection sets it to A and B.
        typeof(PanelSciFi).GetField("otherPanels", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(sci, new[] { a, b });
        // Activating the panel turns on both companions, including B, which started inactive.
        panel.SetActive(true);
        Assert.True(a.activeSelf && b.activeSelf);
        panel.SetActive(false);
        Assert.False(a.activeSelf || b.activeSelf);
    }

    [Fact]
    public void ActivateGameObjectForMultiSetsAllAndFinishes()
    {
        var a = new GameObject("A");
        var b = new GameObject("B");
        // The null in the middle shows the action skips empty entries. With activate set to false,
        // A and B are both switched off before the action finishes.
        var fsm = Fsm(new ActivateGameObjectForMulti(), x => { x.gameObjects = new[] { a, null, b }; x.activate.Value = false; }, "FINISHED");
        Host.Run(1);
        Assert.False(a.activeSelf || b.activeSelf);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void ActivateOneDeactivateOthersKeepsTheFirstActive()
    {
        var gos = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        // An entry left unset is passed over.
        Fsm(new ActivateOneDeactivateOthers(), x => x.gameObjects = new FsmGameObject[] { gos[0], new FsmGameObject(), gos[1], gos[2] });
        // A is the first active entry, so it stays on and B and C are switched off. The unset
        // second entry doesn't count as the first.
        Host.Run(1);
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(gos, g => g.activeSelf));
    }

    [Fact]
    public void ActivateOneDeactivateOthersLetsANewlyActivatedObjectTakeOver()
    {
        var gos = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        // With everyFrame on, the action runs again on each step, so a later change in the scene
        // is seen.
        Fsm(new ActivateOneDeactivateOthers(), x => { x.gameObjects = System.Array.ConvertAll(gos, g => (FsmGameObject)g); x.everyFrame = true; });
        Host.Run(2);
        // After two steps only A is active. Turning C back on makes C the newcomer.
        gos[2].SetActive(true);
        Host.Run(1);
        // C takes over: A is switched off even though it was active earlier. The two further steps
        // show C stays on.
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(gos, g => g.activeSelf));
        Host.Run(2);
        Assert.True(gos[2].activeSelf);
    }

    [Fact]
    public void ChangeHeightMapsTheValueOntoWorldY()
    {
        var go = Go("Lift", 3f, 7f, 4f);
        // The object starts at y 7. A value of 25 puts it at world y 2.5 while x and z stay 3 and
        // 4.
        Fsm(new ChangeHeight(), x => { x.gameObject = Target(go); x.floatValue.Value = 25f; });
        Host.Run(1);
        Near(new Vector3(3f, 2.5f, 4f), go.transform.position);
    }

    [Fact]
    public void ChangeHeightClampsAndCanSetLocalY()
    {
        // The parent at y 10 lets world y show the local y that Space.Self sets.
        var parent = Go("Parent", 0f, 10f, 0f);
        var go = Go("Lift");
        go.transform.SetParent(parent.transform);
        var action = new ChangeHeight();
        Fsm(action, x => { x.gameObject = Target(go); x.floatValue.Value = 150f; x.space = Space.Self; x.everyFrame = true; });
        Host.Run(1);
        // A value of 150 is clamped to local y 10, which is world y 20 under the parent.
        Assert.Equal(20f, go.transform.position.y, 0.001f);
        // Changing the value between steps works because everyFrame is on. A value of -5 is
        // clamped to local y 0, which is world y 10.
        action.floatValue.Value = -5f;
        Host.Run(1);
        Assert.Equal(10f, go.transform.position.y, 0.001f);
    }

    [Fact]
    public void CompareGameObjectActiveSendsTheInactiveEvent()
    {
        var go = new GameObject("Door");
        go.SetActive(false);
        // The door is inactive, so the action sends the inactive event and the FSM moves to "Off".
        var fsm = Fsm(new CompareGameObjectActive(), x => { x.gameObject.Value = go; x.gameObjectActiveEvent = Ev("On"); x.gameObjectInactiveEvent = Ev("Off"); }, "On", "Off");
        Host.Run(1);
        Assert.Equal("Off", fsm.ActiveStateName);
    }

    [Fact]
    public void CompareGameObjectActiveReadsActiveSelfUnderAnInactiveParent()
    {
        var parent = new GameObject("Parent");
        var child = new GameObject("Child");
        child.transform.SetParent(parent.transform);
        // Only the parent is deactivated. The child's own active flag stays true while it is
        // inactive in the hierarchy.
        parent.SetActive(false);
        var fsm = Fsm(new CompareGameObjectActive(), x => { x.gameObject.Value = child; x.gameObjectActiveEvent = Ev("On"); x.gameObjectInactiveEvent = Ev("Off"); }, "On", "Off");
        Host.Run(1);
        // "On" shows the action reads the child's own flag, not whether it is active in the
        // hierarchy.
        Assert.Equal("On", fsm.ActiveStateName);
    }

    [Fact]
    public void ConvertGameObjectToStringStoresTheName()
    {
        var action = new ConvertGameObjectToString();
        Fsm(action, x => x.gameObjectVariable.Value = new GameObject("Crate"));
        // This second action has no object set and starts with "Old" in its string, to show the
        // string is cleared.
        var none = new ConvertGameObjectToString();
        Fsm(none, x => x.stringVariable.Value = "Old");
        Host.Run(1);
        Assert.Equal("Crate", action.stringVariable.Value);
        // Without an object the stored string becomes empty rather than keeping "Old".
        Assert.Equal("", none.stringVariable.Value);
    }

    [Fact]
    public void DeleteTagGameObjectDestroysActiveTaggedObjectsOnly()
    {
        // A is an active object with the tag, so it should be destroyed.
        var a = new GameObject("A") { tag = "Enemy" };
        // This tagged object is inactive, and the test expects it to survive.
        var hidden = new GameObject("Hidden") { tag = "Enemy" };
        hidden.SetActive(false);
        var player = new GameObject("P") { tag = "Player" };
        var fsm = Fsm(new DeleteTagGameObject(), x => x.tag.Value = "Enemy", "FINISHED");
        Host.Run(1);
        // After Destroy, Unity's overloaded == reports a destroyed object as equal to null.
        Assert.True(a == null);
        Assert.False(hidden == null || player == null);
        // FindGameObjectsWithTag returns only active objects, so it finds nothing even though the
        // inactive tagged object still exists.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void DeleteTagGameObjectWithoutATagOnlyWarns()
    {
        var a = new GameObject("A");
        // An empty tag makes the action log a warning and destroy nothing.
        Fsm(new DeleteTagGameObject(), x => x.tag.Value = "");
        Host.Run(1);
        Assert.False(a == null);
        Assert.True(Warned(LogType.Warning));
    }

    [Fact]
    public void EyeMovementJittersWithinTheRange()
    {
        // A fixed seed makes the random eye offsets repeat on every run.
        Random.InitState(7);
        var right = new GameObject("R");
        var left = new GameObject("L");
        Fsm(new EyeMovement(), x => { x.rightEye.Value = right; x.leftEye.Value = left; });
        Host.Run(10);
        foreach (var eye in new[] { right, left })
        {
            // Each eye must have turned a little from identity, by more than 0.001 and at most 15
            // degrees, after ten steps.
            float angle = Quaternion.Angle(Quaternion.identity, eye.transform.localRotation);
            Assert.InRange(angle, 0.001f, 15f);
        }
    }

    [Fact]
    public void EyeMovementReturnsBothEyesToTheRightEyesBase()
    {
        var right = new GameObject("R");
        // The right eye sits at yaw 30 and the left at identity, so their first gap is 30 degrees.
        right.transform.localRotation = Quaternion.Euler(0f, 30f, 0f);
        var left = new GameObject("L");
        // With isEnabled false the eyes are eased back toward a base rotation instead of
        // jittering.
        Fsm(new EyeMovement(), x => { x.rightEye.Value = right; x.leftEye.Value = left; x.isEnabled.Value = false; });
        Host.Run(1);
        float first = Quaternion.Angle(right.transform.localRotation, left.transform.localRotation);
        // After one step the gap has shrunk only partway, to between 20 and 29.9 degrees, so the
        // return is gradual.
        Assert.InRange(first, 20f, 29.9f);
        Host.Run(100);
        // After 100 more steps the eyes match, and the right eye is still at 30. So the base is
        // the right eye's rotation and the left eye moves to it.
        Assert.True(Quaternion.Angle(right.transform.localRotation, left.transform.localRotation) < 0.1f);
        Assert.Equal(30f, right.transform.localEulerAngles.y, 0.01f);
    }

    [Fact]
    public void LookAtGameObjectFacesTheTarget()
    {
        // The target sits on +x from the owner, so facing it means a forward vector of (1, 0, 0).
        var target = Go("T", 10f, 0f, 0f);
        var fsm = Fsm(new LookAtGameObject(), x => x.targetGameObject.Value = target);
        Host.Run(1);
        Near(Vector3.right, fsm.transform.forward);
    }

    [Fact]
    public void LookAtGameObjectKeepsLockedAxes()
    {
        // The target is up and ahead. With lockX on, the owner doesn't pitch up and keeps facing
        // +z.
        var target = Go("T", 0f, 10f, 10f);
        var fsm = Fsm(new LookAtGameObject(), x => { x.targetGameObject.Value = target; x.lockX.Value = true; });
        Host.Run(1);
        Near(Vector3.forward, fsm.transform.forward);
    }

    [Fact]
    public void QuaternionInverseUndoesTheRotation()
    {
        var action = new QuaternionInverse();
        Fsm(action, x => x.rotation.Value = Quaternion.Euler(20f, 90f, 0f));
        Host.Run(1);
        // Unity's Quaternion == compares approximately, so rounding in the product still counts as
        // identity.
        Assert.True(action.rotation.Value * action.result.Value == Quaternion.identity);
        // A new rotation before the next step shows the result is computed again on each step.
        action.rotation.Value = Quaternion.Euler(0f, 0f, 45f);
        Host.Run(1);
        Assert.True(action.rotation.Value * action.result.Value == Quaternion.identity);
    }

    [Theory]
    [InlineData(QuaternionBaseAction.everyFrameOptions.FixedUpdate)]
    [InlineData(QuaternionBaseAction.everyFrameOptions.LateUpdate)]
    public void QuaternionInverseRunsInTheChosenLoop(QuaternionBaseAction.everyFrameOptions option)
    {
        var action = new QuaternionInverse();
        // Only the update loop changes between cases. Each case checks that the action keeps
        // running in that loop.
        Fsm(action, x => { x.rotation.Value = Quaternion.Euler(0f, 90f, 0f); x.everyFrameOption = option; });
        Host.Run(1);
        var q = Quaternion.Euler(10f, 0f, 0f);
        // Changing the input after the first step checks that the second step's result matches the
        // new rotation.
        action.rotation.Value = q;
        Host.Run(1);
        Assert.True(q * action.result.Value == Quaternion.identity);
    }

    RotateGameObjectTowardsTarget Rotator(GameObject measure, out PlayMakerFSM fsm)
    {
        // The target is 11 units ahead of the origin, where the measuring object starts.
        var target = Go("Target", 0f, 0f, 11f);
        var action = new RotateGameObjectTowardsTarget();
        fsm = Fsm(action, x =>
        {
            x.targetGameObject.Value = target;
            x.distanceCalculationGameObject.Value = measure;
            // The goal is yaw 90. The far limit of 20 units lets the far event fire when the
            // measuring object is more than 20 units away, as at 21.
            x.targetRotation.Value = new Vector3(0f, 90f, 0f);
            x.farDistance.Value = 20f;
            x.everyFrame = true;
            x.reachedTargetEvent = Ev("Reached");
            x.movedFarEvent = Ev("Far");
        }, "Reached", "Far");
        return action;
    }

    [Fact]
    public void RotateGameObjectTowardsTargetBlendsWithDistanceThenArrives()
    {
        var measure = Go("Measure");
        // The first step records the starting distance of 11 before the measuring object moves.
        Rotator(measure, out var fsm);
        Host.Run(1);
        // At a distance of 6 the owner is expected halfway, at yaw 45, so the turn scales with how
        // far the measuring object has come.
        measure.transform.position = new Vector3(0f, 0f, 5f);
        Host.Run(1);
        Assert.Equal(45f, fsm.transform.eulerAngles.y, 0.01f);
        // At a distance of 0.05 the full 90 degrees is reached and the reached event fires.
        measure.transform.position = new Vector3(0f, 0f, 10.95f);
        Host.Run(1);
        Assert.Equal(90f, fsm.transform.eulerAngles.y, 0.01f);
        Assert.Equal("Reached", fsm.ActiveStateName);
    }

    [Fact]
    public void RotateGameObjectTowardsTargetSendsFarWhenBeyondFarDistance()
    {
        var measure = Go("Measure");
        Rotator(measure, out var fsm);
        Host.Run(1);
        // At the starting distance of 11 no event has fired yet.
        Assert.Equal("State", fsm.ActiveStateName);
        // At z -10 the distance is 21, beyond the 20-unit far limit. The far event fires and the
        // yaw stays 0.
        measure.transform.position = new Vector3(0f, 0f, -10f);
        Host.Run(1);
        Assert.Equal("Far", fsm.ActiveStateName);
        Assert.Equal(0f, fsm.transform.eulerAngles.y, 0.01f);
    }

    [Fact]
    public void RotateGameObjectTowardsTargetTurnsFullyWhenStartingWithinExactDistance()
    {
        // The measuring object starts only 0.5 from the target. The first step turns fully to 90
        // without sending the reached event.
        Rotator(Go("Measure", 0f, 0f, 10.5f), out var fsm);
        Host.Run(1);
        Assert.Equal(90f, fsm.transform.eulerAngles.y, 0.01f);
        Assert.Equal("State", fsm.ActiveStateName);
    }

    [Fact]
    public void SelectIntActiveGameObjectActivatesTheMatchOnly()
    {
        var gos = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        gos[1].SetActive(false);
        // The value 2 matches the second entry, so only B ends up active, even though it started
        // inactive.
        Fsm(new SelectIntActiveGameObject(), x => { x.intVariable.Value = 2; x.intValues = new FsmInt[] { 1, 2, 3 }; x.gameObjects = gos; });
        Host.Run(1);
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(gos, g => g.activeSelf));
    }

    [Fact]
    public void SelectIntActiveGameObjectLeavesAllWithoutAMatchOrPairing()
    {
        var gos = new[] { new GameObject("A"), new GameObject("B") };
        var action = new SelectIntActiveGameObject();
        // 7 matches none of 1 and 2. Every object keeps its state and nothing is logged.
        Fsm(action, x => { x.intVariable.Value = 7; x.intValues = new FsmInt[] { 1, 2 }; x.gameObjects = gos; x.everyFrame = true; });
        Host.Run(1);
        Assert.True(gos[0].activeSelf && gos[1].activeSelf);
        Assert.False(Warned(LogType.Error));
        // One int for two objects is an unpaired setup. On the next step the action logs an error
        // and still changes nothing, even though 7 now matches.
        action.intValues = new FsmInt[] { 7 };
        Host.Run(1);
        Assert.True(gos[0].activeSelf && gos[1].activeSelf);
        Assert.True(Warned(LogType.Error));
    }

    [Fact]
    public void SelectRandomVector3andNumberIntFollowsTheWeights()
    {
        var action = new SelectRandomVector3andNumberInt();
        Fsm(action, x =>
        {
            x.vector3Array = Vecs(Vector3.left, Vector3.up, Vector3.right);
            // Only the middle weight is above zero, so the pick always lands on index 1.
            x.weights = new FsmFloat[] { 0f, 1f, 0f };
        });
        Host.Run(1);
        Assert.Equal(1, action.storeIndex.Value);
        Assert.Equal(Vector3.up, action.storeVector3.Value);
    }

    [Fact]
    public void SelectVector3ForLongDistanceStoresTheFarthest()
    {
        var action = new SelectVector3ForLongDistance();
        // From the owner at the origin the distances are 1, 5 and 3, so (0, 5, 0) is farthest.
        Fsm(action, x => x.positions = Vecs(new Vector3(1f, 0f, 0f), new Vector3(0f, 5f, 0f), new Vector3(-3f, 0f, 0f)));
        Host.Run(1);
        Assert.Equal(new Vector3(0f, 5f, 0f), action.storeResult.Value);
    }

    [Fact]
    public void SelectVector3ForLongDistanceFollowsTheMovingObject()
    {
        var action = new SelectVector3ForLongDistance();
        var fsm = Fsm(action, x => { x.positions = Vecs(new Vector3(1f, 0f, 0f), new Vector3(0f, 5f, 0f), new Vector3(-3f, 0f, 0f)); x.everyFrame = true; });
        Host.Run(1);
        // From (0, 6, 0) the distances become about 6.08, 1 and 6.71. So (-3, 0, 0) is now
        // farthest, which shows each step measures from the owner's current position.
        fsm.transform.position = new Vector3(0f, 6f, 0f);
        Host.Run(1);
        Assert.Equal(new Vector3(-3f, 0f, 0f), action.storeResult.Value);
    }

    [Fact]
    public void SelectVector3ForPositionStoresTheNearestEarliestOnTies()
    {
        var action = new SelectVector3ForPosition();
        // From the origin the distances are 5, 2 and 2. The tie goes to the earlier entry, (0, 2,
        // 0).
        Fsm(action, x => x.vector3Positions = Vecs(new Vector3(5f, 0f, 0f), new Vector3(0f, 2f, 0f), new Vector3(-2f, 0f, 0f)));
        Host.Run(1);
        Assert.Equal(new Vector3(0f, 2f, 0f), action.closestVector3.Value);
    }

    [Fact]
    public void SendEventForActiveGameObjectFiresOnDeactivation()
    {
        var watched = new GameObject("W");
        var fsm = Fsm(new SendEventForActiveGameObject(), x => { x.gameObject.Value = watched; x.sendEvent = Ev("Off"); }, "Off");
        // Two steps with the object active send nothing. The event is tied to a change to
        // inactive, not to being active.
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        watched.SetActive(false);
        Host.Run(1);
        Assert.Equal("Off", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventForActiveGameObjectIgnoresAnObjectInactiveAtEntry()
    {
        var watched = new GameObject("W");
        watched.SetActive(false);
        // The object is already inactive when the state starts, so that inactivity alone doesn't
        // send the event.
        var fsm = Fsm(new SendEventForActiveGameObject(), x => { x.gameObject.Value = watched; x.sendEvent = Ev("Off"); }, "Off");
        Host.Run(2);
        // It has to become active and then inactive again before the event is sent.
        watched.SetActive(true);
        Host.Run(1);
        Assert.Equal("State", fsm.ActiveStateName);
        watched.SetActive(false);
        Host.Run(1);
        Assert.Equal("Off", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventForMultiEventReachesEveryFsmOfThatName()
    {
        var a = new GameObject("A");
        var b = new GameObject("B");
        var a1 = Listener(a, "Door", "OPEN");
        // A second FSM on the same object with another name, which should stay untouched.
        var other = Listener(a, "Lamp", "OPEN");
        var a2 = Listener(a, "Door", "OPEN");
        var b1 = Listener(b, "Door", "OPEN");
        var fsm = Fsm(new SendEventForMultiEvent(), x =>
        {
            // The null entry shows empty targets are skipped. Both "Door" FSMs on A are reached,
            // not only the first.
            x.targetObjects = new FsmGameObject[] { a, null, b };
            x.fsmName.Value = "Door";
            x.sendEvent = Ev("OPEN");
            x.finishedEvent = Ev("Done");
        }, "Done");
        Host.Run(1);
        Assert.Equal(new[] { "OPEN", "Idle", "OPEN", "OPEN" }, new[] { a1.ActiveStateName, other.ActiveStateName, a2.ActiveStateName, b1.ActiveStateName });
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventForMultiEventWithoutAnFsmNameSendsNothing()
    {
        var a = new GameObject("A");
        var door = Listener(a, "Door", "OPEN");
        // No FSM name is set. The action warns, sends nothing and ends with FINISHED rather than
        // the "Done" event.
        var fsm = Fsm(new SendEventForMultiEvent(), x => { x.targetObjects = new FsmGameObject[] { a }; x.sendEvent = Ev("OPEN"); x.finishedEvent = Ev("Done"); }, "Done", "FINISHED");
        Host.Run(1);
        Assert.Equal("Idle", door.ActiveStateName);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
        Assert.True(Warned(LogType.Warning));
    }

    [Fact]
    public void SendEventToChildFsmReachesTheNamedFsmOnAPath()
    {
        var arm = new GameObject("Arm");
        var hand = new GameObject("Hand");
        var grip = Listener(hand, "Grip", "GRAB");
        var owner = new GameObject("Owner");
        arm.transform.SetParent(owner.transform);
        hand.transform.SetParent(arm.transform);
        // The child name is a path relative to the owner, so "Arm/Hand" reaches the hand through
        // the arm.
        FsmOn(owner, new SendEventToChildFSM(), x => { x.childObjectName.Value = "Arm/Hand"; x.fsmName.Value = "Grip"; x.sendEvent = Ev("GRAB"); });
        Host.Run(1);
        Assert.Equal("GRAB", grip.ActiveStateName);
    }

    [Fact]
    public void SendEventToChildFsmChecksOnlyTheFirstFsm()
    {
        var hand = new GameObject("Hand");
        // Wave is added before Grip, so it is the first FSM on the hand.
        var first = Listener(hand, "Wave", "GRAB");
        var grip = Listener(hand, "Grip", "GRAB");
        var owner = new GameObject("Owner");
        hand.transform.SetParent(owner.transform);
        // The action looks only at the hand's first FSM. That is Wave, not Grip, so nothing is
        // sent and a warning is logged.
        FsmOn(owner, new SendEventToChildFSM(), x => { x.childObjectName.Value = "Hand"; x.fsmName.Value = "Grip"; x.sendEvent = Ev("GRAB"); });
        Host.Run(1);
        Assert.Equal("Idle", first.ActiveStateName);
        Assert.Equal("Idle", grip.ActiveStateName);
        Assert.True(Warned(LogType.Warning));
    }

    PlayMakerFSM Timer(GameObject[] gos) => Fsm(new SetActiveGameObjectForTimerMulti(), x =>
    {
        // The string and null entries show that values which aren't GameObjects are skipped.
        x.gameObjects = new FsmArray { Values = new object[] { gos[0], "not an object", null, gos[1] } };
        // Equal minimum and maximum make the random delay a fixed 0.1 seconds.
        x.minDelay.Value = 0.1f;
        x.maxDelay.Value = 0.1f;
    });

    [Fact]
    public void SetActiveGameObjectForTimerMultiActivatesAfterTheDelay()
    {
        var gos = new[] { new GameObject("A"), new GameObject("B") };
        foreach (var g in gos) g.SetActive(false);
        Timer(gos);
        // Two steps of 0.04 total 0.08, still short of the 0.1 delay.
        Host.Run(2, 0.04f);
        Assert.False(gos[0].activeSelf || gos[1].activeSelf);
        // The third step brings the total to 0.12, past the delay, so both objects are activated.
        Host.Run(1, 0.04f);
        Assert.True(gos[0].activeSelf && gos[1].activeSelf);
    }

    [Fact]
    public void SetActiveGameObjectForTimerMultiRepeatsEachDelayPlusAFrame()
    {
        var gos = new[] { new GameObject("A"), new GameObject("B") };
        foreach (var g in gos) g.SetActive(false);
        Timer(gos);
        // The first activation happens on the third step. A is then switched off to see when the
        // timer fires again.
        Host.Run(3, 0.04f);
        gos[0].SetActive(false);
        // Three more steps, the sixth in all, still leave A off, because the timer spends a step
        // restarting before counting down again.
        Host.Run(3, 0.04f);
        Assert.False(gos[0].activeSelf);
        // The seventh step activates A again, four steps after the first firing.
        Host.Run(1, 0.04f);
        Assert.True(gos[0].activeSelf);
    }

    [Fact]
    public void SetGameObjectForChildObjectFindsAnInactiveChildByPath()
    {
        var owner = new GameObject("Owner");
        var arm = new GameObject("Arm");
        var hand = new GameObject("Hand");
        arm.transform.SetParent(owner.transform);
        hand.transform.SetParent(arm.transform);
        // The hand is inactive, yet the path lookup still finds it.
        hand.SetActive(false);
        var action = new SetGameObjectForChildObject();
        FsmOn(owner, action, x => x.childObjectName.Value = "Arm/Hand");
        Host.Run(1);
        Assert.Same(hand, action.storeGameObject.Value);
    }

    [Fact]
    public void SetGameObjectForChildObjectWarnsWhenMissingAndFinishes()
    {
        var action = new SetGameObjectForChildObject();
        // No child named "Hand" exists under the owner. The store stays null, a warning is logged
        // and the action finishes.
        var fsm = Fsm(action, x => x.childObjectName.Value = "Hand", "FINISHED");
        Host.Run(1);
        Assert.Null(action.storeGameObject.Value);
        Assert.True(Warned(LogType.Warning));
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void SetGameObjectNameForStringStoresTheOwnersName()
    {
        var action = new SetGameObjectNameForString();
        // With no settings the action targets its owner, whose name the test expects to be
        // "Owner".
        Fsm(action, null);
        Host.Run(1);
        Assert.Equal("Owner", action.storeResult.Value);
    }

    [Fact]
    public void SetGameObjectNameForStringClearsWithoutAnObject()
    {
        var action = new SetGameObjectNameForString();
        // An explicit but empty target makes the action warn and clear the stale string.
        Fsm(action, x => { x.gameObject = Target(null); x.storeResult.Value = "stale"; });
        Host.Run(1);
        Assert.Equal("", action.storeResult.Value);
        Assert.True(Warned(LogType.Warning));
    }

    [Fact]
    public void SetIntIfGameObjectActiveStoresTheLastActiveWithinTheCount()
    {
        var gos = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        gos[1].SetActive(false);
        var action = new SetIntIfGameObjectActive();
        Fsm(action, x =>
        {
            // Only the first two objects count. C is active but outside the count and is ignored.
            x.numberOfGameObjects.Value = 2;
            x.gameObjects = System.Array.ConvertAll(gos, g => (FsmGameObject)g);
            x.intValues = new FsmInt[] { 1, 2, 3 };
        });
        Host.Run(1);
        // B is inactive, so A is the last active object within the count, and its paired value 1
        // is stored.
        Assert.Equal(1, action.storeInt.Value);
    }

    [Fact]
    public void SetIntIfGameObjectActiveRejectsUnpairedArrays()
    {
        var action = new SetIntIfGameObjectActive();
        Fsm(action, x =>
        {
            x.numberOfGameObjects.Value = 1;
            x.gameObjects = new FsmGameObject[] { new GameObject("A") };
            // One object against two ints is unpaired. The action logs an error and keeps the old
            // value 9.
            x.intValues = new FsmInt[] { 1, 2 };
            x.storeInt.Value = 9;
        });
        Host.Run(1);
        Assert.Equal(9, action.storeInt.Value);
        Assert.True(Warned(LogType.Error));
    }

    [Fact]
    public void SetPlaymakerFsmTrueOrFalseTogglesTheFirstFsmOfThatName()
    {
        var go = new GameObject("Machine");
        var a = Listener(go, "A", "E");
        var b1 = Listener(go, "B", "E");
        var b2 = Listener(go, "B", "E");
        // Two FSMs are named "B", but only the first one, b1, is disabled. A and the second "B"
        // stay enabled.
        Fsm(new SetPlaymakerFsmTrueOrFalse(), x => { x.gameObject = Target(go); x.fsmName.Value = "B"; x.state.Value = false; });
        Host.Run(1);
        Assert.Equal(new[] { true, false, true }, new[] { a.enabled, b1.enabled, b2.enabled });
    }

    [Fact]
    public void SetPositionForMultiGameObjectStoresTheNearestPosition()
    {
        var near = Go("Near", 0f, 0f, 2f);
        var far = Go("Far", 0f, 0f, 9f);
        var action = new SetPositionForMultiGameObject();
        // From the owner the distances are 9 and 2, and the unset middle entry is skipped, so the
        // near position is stored.
        Fsm(action, x => x.gameObjects = new FsmGameObject[] { far, new FsmGameObject(), near });
        Host.Run(1);
        Assert.Equal(new Vector3(0f, 0f, 2f), action.closestPosition.Value);
    }

    [Fact]
    public void SetPositionForMultiGameObjectStoresZeroWhenNoneAreSet()
    {
        var action = new SetPositionForMultiGameObject();
        // With only unset entries the result is overwritten with zero rather than left at the
        // starting Vector3.one.
        Fsm(action, x => { x.gameObjects = new[] { new FsmGameObject() }; x.closestPosition.Value = Vector3.one; });
        Host.Run(1);
        Assert.Equal(Vector3.zero, action.closestPosition.Value);
    }

    [Fact]
    public void SetStringGameObjectNameForIntClampsTheIndex()
    {
        var action = new SetStringGameObjectNameForInt();
        Fsm(action, x =>
        {
            x.gameObjects = new FsmArray { Values = new object[] { new GameObject("A"), new GameObject("B"), new GameObject("C") } };
            // Index 9 is past the end of three names, so it is clamped to the last index, 2, which
            // gives "C".
            x.intValue.Value = 9;
        });
        // An empty array leaves the string as it was.
        var empty = new SetStringGameObjectNameForInt();
        Fsm(empty, x => x.storeString.Value = "Old");
        Host.Run(1);
        Assert.Equal("C", action.storeString.Value);
        Assert.Equal("Old", empty.storeString.Value);
    }

    [Fact]
    public void SmoothLookAtGameObjectEasesTowardTheTarget()
    {
        var target = Go("T", 10f, 0f, 0f);
        // The target is 90 degrees to the right of the owner's starting facing.
        var fsm = Fsm(new SmoothLookAtGameObject(), x => x.targetObject.Value = target);
        Host.Run(1);
        // The first step covers 9 of the 90 degrees, so the turn eases over many steps.
        Assert.Equal(9f, fsm.transform.eulerAngles.y, 0.01f);
        Host.Run(200);
        // After 200 more steps the owner faces the target.
        Near(Vector3.right, fsm.transform.forward);
    }

    [Fact]
    public void Vector3CompareForMultiStoresTheClosestAndItsIndex()
    {
        var action = new Vector3CompareForMulti();
        Fsm(action, x =>
        {
            x.baseVector3.Value = new Vector3(1f, 1f, 0f);
            // From (1, 1, 0) the distances are about 4.24, 1 and 1. The tie goes to the earlier
            // entry, so index 1 and (1, 2, 0) are stored.
            x.targetVectors = Vecs(new Vector3(4f, 4f, 0f), new Vector3(1f, 2f, 0f), new Vector3(0f, 1f, 0f));
        });
        Host.Run(1);
        Assert.Equal(1, action.closestIndex.Value);
        Assert.Equal(new Vector3(1f, 2f, 0f), action.closestVector3.Value);
    }
}
