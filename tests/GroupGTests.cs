/*
 * Exercises the physics, collider, trigger, CharacterController and NavMesh actions and
 * components, mostly with boxes placed along the x axis so that overlaps come down to comparing
 * intervals: a box of size s at x spans x − s/2 to x + s/2. Each test builds a scene, attaches an
 * FSM or component, runs frames with Host.Run and checks the events, positions or log messages
 * that result. Box, Agent, Target, Logged and Near are the builders and checks they share. Timings
 * assume 0.02 s per frame.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Group G: physics, colliders, triggers, CharacterController, NavMesh.
public class GroupGTests : HostTest
{
    /// <summary>
    /// Builds a box of edge size on the x axis; trigger makes it a trigger volume rather than a
    /// solid collider.
    /// </summary>
    static GameObject Box(string name, float x, float size = 1f, string tag = "Untagged", bool trigger = false)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, 0f, 0f);
        var box = go.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        return go;
    }

    static NavMeshAgent Agent(float x)
    {
        var go = new GameObject("Npc");
        go.transform.position = new Vector3(x, 0f, 0f);
        return go.AddComponent<NavMeshAgent>();
    }

    static FsmOwnerDefault Target(GameObject go) =>
        new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };

    /// <summary>
    /// Matches the whole logged message text, not just a part of it.
    /// </summary>
    static bool Logged(string message) => Debug.messages.Exists(m => m.message == message);

    /// <summary>
    /// Vectors count as equal within a millimetre, so movement rounding does not fail the test.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");

    [Fact]
    public void CollisionDebuggerLogsEnterStayAndExitButNotTriggers()
    {
        Box("A", 0f).AddComponent<CollisionDebugger>();
        var b = Box("B", 5f);
        // The trigger zone overlaps A from the start, and the empty log below shows that trigger
        // overlaps are not reported.
        Box("Zone", 0f, 3f, trigger: true);
        Host.Run(1);
        Assert.Empty(Debug.messages);
        // B now spans 0.3 to 1.3 against A's −0.5 to 0.5, so they overlap.
        b.transform.position = new Vector3(0.8f, 0f, 0f);
        // Two frames give the enter message and then one stay message.
        Host.Run(2);
        b.transform.position = new Vector3(5f, 0f, 0f);
        Host.Run(1);
        // Exactly these three messages, in order, and nothing from the trigger.
        Assert.Equal(new[] { "Entered collider: B", "Staying in collider: B", "Exited collider: B" },
            Debug.messages.ConvertAll(m => m.message));
    }

    [Fact]
    public void CharacterControllerTrueOrFalseStopsTheControllerMoving()
    {
        var cam = new GameObject("Cam") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        var player = new GameObject("Player");
        var cc = player.AddComponent<CharacterController>();
        var fsm = player.AddComponent<PlayMakerFSM>();
        var state = fsm.Fsm.AddState("State");
        // The disabling action comes first in the state, so the controller is already off when
        // MoveWithWASD runs.
        state.AddAction(new CharacterControllerTrueOrFalse()).enable.Value = false;
        state.AddAction(new MoveWithWASD());
        Input.SetAxis("Vertical", 1f);
        Host.Run(5);
        Assert.False(cc.enabled);
        // The controller is off, so holding forward for five frames leaves the player where it
        // started.
        Near(Vector3.zero, player.transform.position);
    }

    [Fact]
    public void MoveWithWASDMovesAlongTheCameraOnTheGround()
    {
        var cam = new GameObject("Cam") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        // A 90° yaw turns the camera's forward from +z to +x.
        cam.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        var player = new GameObject("Player");
        player.AddComponent<CharacterController>();
        FsmOn(player, new MoveWithWASD(), null);
        Input.SetAxis("Vertical", 1f);
        Host.Run(10);
        // Ten frames are 0.2 s and gave 1 unit, i.e. 5 units per second along the camera's
        // forward, with no change in height.
        Near(new Vector3(1f, 0f, 0f), player.transform.position);
    }

    [Fact]
    public void CheckColliderObjectCountCountsEnabledTaggedOverlaps()
    {
        // The zone spans −2 to 2.
        var zone = Box("Zone", 0f, 4f);
        Box("E1", 1f, tag: "Enemy");
        // E2 spans −2.4 to −1.4, just reaching into the zone.
        Box("E2", -1.9f, tag: "Enemy");
        Box("Far", 6f, tag: "Enemy");
        Box("Friend", 0f);
        // Inside the zone and tagged, but its collider is disabled, so it must not count.
        Box("Off", 0.5f, tag: "Enemy").GetComponent<Collider>().enabled = false;
        var count = new FsmInt();
        Fsm(new CheckColliderObjectCountInGameObject(), a => { a.colliderGameObject = Target(zone); a.tag.Value = "Enemy"; a.storeResult = count; });
        Host.Run(1);
        // E1 and E2 count; Far is outside the zone, Friend is untagged and Off has no active
        // collider.
        Assert.Equal(2, count.Value);
    }

    [Fact]
    public void CheckColliderObjectInGameObjectFindsATaggedOverlap()
    {
        var me = Box("Me", 0f);
        // The wall spans 0.4 to 1.4, overlapping Me's −0.5 to 0.5.
        Box("Wall", 0.9f, tag: "Wall");
        var fsm = Fsm(new CheckColliderObjectInGameObject(), a => { a.colliderGameObject = Target(me); a.tag.Value = "Wall"; a.foundEvent = Ev("Found"); a.notFoundEvent = Ev("NotFound"); }, "Found", "NotFound");
        Host.Run(1);
        Assert.Equal("Found", fsm.ActiveStateName);
    }

    [Fact]
    public void CheckColliderObjectInGameObjectIgnoresApartInactiveAndColliderlessTagged()
    {
        var me = Box("Me", 0f);
        // Spans 0.6 to 1.6 and just misses Me's edge at 0.5.
        Box("Apart", 1.1f, tag: "Wall");
        Box("Hidden", 0f, tag: "Wall").SetActive(false);
        new GameObject("Bare") { tag = "Wall" };
        var fsm = Fsm(new CheckColliderObjectInGameObject(), a => { a.colliderGameObject = Target(me); a.tag.Value = "Wall"; a.foundEvent = Ev("Found"); a.notFoundEvent = Ev("NotFound"); }, "Found", "NotFound");
        // Without a collider of its own, the target has nothing to test overlaps with.
        var colliderless = Fsm(new CheckColliderObjectInGameObject(), a => { a.colliderGameObject = Target(new GameObject("NoCollider")); a.tag.Value = "Wall"; a.foundEvent = Ev("Found"); a.notFoundEvent = Ev("NotFound"); }, "Found", "NotFound");
        Host.Run(1);
        Assert.Equal("NotFound", fsm.ActiveStateName);
        Assert.Equal("NotFound", colliderless.ActiveStateName);
    }

    [Fact]
    public void CheckColliderWithinTaggedColliderTestsTheCentreOnly()
    {
        // The room spans −2 to 2.
        Box("Room", 0f, 4f, "Room");
        var inside = Box("In", 1.5f);
        // The box reaches into the room from 1.7 to 2.0, but its centre at 2.2 lies outside, and
        // the expected FINISHED follows the centre.
        var straddling = Box("Edge", 2.2f);
        var a = Fsm(new CheckColliderWithinTaggedCollider(), x => { x.gameObject = Target(inside); x.tag.Value = "Room"; x.withinColliderEvent = Ev("Within"); }, "Within", "FINISHED");
        var b = Fsm(new CheckColliderWithinTaggedCollider(), x => { x.gameObject = Target(straddling); x.tag.Value = "Room"; x.withinColliderEvent = Ev("Within"); }, "Within", "FINISHED");
        // A target with no collider falls through to FINISHED without sending Within.
        var c = Fsm(new CheckColliderWithinTaggedCollider(), x => { x.gameObject = Target(new GameObject("NoCollider")); x.tag.Value = "Room"; x.withinColliderEvent = Ev("Within"); }, "Within", "FINISHED");
        Host.Run(1);
        Assert.Equal("Within", a.ActiveStateName);
        Assert.Equal("FINISHED", b.ActiveStateName);
        Assert.Equal("FINISHED", c.ActiveStateName);
    }

    [Fact]
    public void CheckColliderWithinTaggedColliderTestReportsNoTaggedColliders()
    {
        var me = Box("Me", 0f);
        // A Room-tagged object exists but has no collider, which counts as no tagged colliders.
        new GameObject("Bare") { tag = "Room" };
        var fsm = Fsm(new CheckColliderWithinTaggedColliderTest(), x => { x.gameObject = Target(me); x.tag.Value = "Room"; x.withinColliderEvent = Ev("Within"); x.noTaggedObjectsEvent = Ev("None"); }, "Within", "None");
        Box("Hall", 0f, 4f, "Hall");
        // A Hall collider does exist, so a target without a collider ends in FINISHED instead of
        // None.
        var colliderless = Fsm(new CheckColliderWithinTaggedColliderTest(), x => { x.gameObject = Target(new GameObject("NoCollider")); x.tag.Value = "Hall"; x.withinColliderEvent = Ev("Within"); x.noTaggedObjectsEvent = Ev("None"); }, "Within", "None", "FINISHED");
        Host.Run(1);
        Assert.Equal("None", fsm.ActiveStateName);
        Assert.Equal("FINISHED", colliderless.ActiveStateName);
    }

    [Fact]
    public void CheckIfGameObjectWithinTaggedObjectsTestsThePivot()
    {
        // A Room-tagged object with no collider sits alongside the real room and must not break
        // the check.
        new GameObject("Bare") { tag = "Room" };
        Box("Room", 0f, 4f, "Room");
        var inside = new GameObject("In");
        inside.transform.position = new Vector3(1.9f, 0f, 0f);
        // Its box overlaps the room from 1.9 to 2.0, but its pivot at 2.4 is outside, so it counts
        // as not within.
        var outside = Box("Out", 2.4f);
        var a = Fsm(new CheckIfGameObjectWithinTaggedObjects(), x => { x.gameObject = Target(inside); x.tag.Value = "Room"; x.isWithinTagEvent = Ev("In"); x.isNotWithinTagEvent = Ev("Out"); }, "In", "Out");
        var b = Fsm(new CheckIfGameObjectWithinTaggedObjects(), x => { x.gameObject = Target(outside); x.tag.Value = "Room"; x.isWithinTagEvent = Ev("In"); x.isNotWithinTagEvent = Ev("Out"); }, "In", "Out");
        Host.Run(1);
        Assert.Equal("In", a.ActiveStateName);
        Assert.Equal("Out", b.ActiveStateName);
    }

    [Fact]
    public void CheckTagInColliderSkipsItsOwnColliderAndWatchesEveryFrame()
    {
        // The owner is itself tagged Enemy and spans −1 to 1, so it must not be found in its own
        // collider.
        var me = Box("Me", 0f, 2f, "Enemy");
        var enemy = Box("Enemy", 5f, tag: "Enemy");
        var fsm = FsmOn(me, new CheckTagInCollider(), x => { x.tag.Value = "Enemy"; x.tagFoundEvent = Ev("Found"); x.everyFrame = true; }, "Found");
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        // The enemy now spans 0.9 to 1.9, overlapping the owner, and everyFrame catches it on the
        // next frame.
        enemy.transform.position = new Vector3(1.4f, 0f, 0f);
        Host.Run(1);
        Assert.Equal("Found", fsm.ActiveStateName);
    }

    [Fact]
    public void PatrolToDestinationStopsWithinStoppingDistanceAndSendsArrived()
    {
        var agent = Agent(0f);
        var fsm = FsmOn(agent.gameObject, new PatrolToDestination(), x => { x.destination.Value = new Vector3(5f, 0f, 0f); x.speed.Value = 5f; x.arrivedEvent = Ev("Arrived"); }, "Arrived");
        // Twenty frames at 5 units per second cover 2 of the 5 units, so the agent has not
        // arrived.
        Host.Run(20);
        Assert.Equal("State", fsm.ActiveStateName);
        Host.Run(40);
        Assert.Equal("Arrived", fsm.ActiveStateName);
        Assert.True(agent.isStopped);
        Assert.Equal(0f, agent.speed);
        // The agent stops about half a unit short of x = 5, within its stopping distance, and does
        // not overshoot.
        Assert.InRange(agent.transform.position.x, 4.5f, 4.61f);
    }

    [Fact]
    public void PatrolToDestinationGivesUpOffTheNavMesh()
    {
        var agent = Agent(0f);
        // A disabled agent is treated as being off the NavMesh.
        agent.enabled = false;
        var fsm = FsmOn(agent.gameObject, new PatrolToDestination(), x => x.destination.Value = new Vector3(5f, 0f, 0f), "FINISHED");
        Host.Run(5);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
        // The action logs this message, finishes, and moves nothing.
        Assert.True(Logged("The character is not on a NavMesh."));
        Near(Vector3.zero, agent.transform.position);
    }

    [Fact]
    public void SetAgentPathForLorlanixFinishesWhileTheAgentWalksOn()
    {
        var agent = Agent(0f);
        var fsm = FsmOn(agent.gameObject, new SetAgentPathForLorlanix(), x => x.destination.Value = new Vector3(0f, 0f, 2f), "FINISHED");
        // The action finishes on its first frame, after setting the path.
        Host.Run(1);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
        Host.Run(40);
        Near(new Vector3(0f, 0f, 2f), agent.transform.position);
        // The agent kept walking after the action finished and cleared its path once it reached
        // the goal.
        Assert.False(agent.hasPath);
    }

    [Fact]
    public void SetGameObjectColliderSwitchTakesTheColliderOutOfPhysics()
    {
        Box("A", 0f).AddComponent<CollisionDebugger>();
        // B spans 0 to 1 and overlaps A, so the first frame produces an enter message.
        var b = Box("B", 0.5f);
        Host.Run(1);
        Fsm(new SetGameObjectColliderSwitch(), x => { x.gameObject.Value = b; x.enableCollider.Value = false; });
        Host.Run(1);
        Assert.False(b.GetComponent<Collider>().enabled);
        // Disabling the collider ends the contact, so the last message is the exit.
        Assert.Equal("Exited collider: B", Debug.messages[^1].message);
    }

    [Fact]
    public void SetNavmeshAreaMaskAllowsTheOneAreaByIndex()
    {
        var agent = Agent(0f);
        FsmOn(agent.gameObject, new SetNavmeshAreaMask(), x => x.newAreaMask.Value = 3);
        Host.Run(1);
        // The value is used as an area index: 1 << 3 = 8.
        Assert.Equal(8, agent.areaMask);
    }

    [Fact]
    public void SetNavmeshTrueOrFalseDisablingStopsTheAgent()
    {
        var agent = Agent(0f);
        // The agent has somewhere to go, so staying put shows that disabling it stops the move.
        agent.SetDestination(new Vector3(5f, 0f, 0f));
        FsmOn(agent.gameObject, new SetNavmeshTrueOrFalse(), x => x.enableNavMesh.Value = false);
        Host.Run(5);
        Assert.False(agent.enabled);
        Near(Vector3.zero, agent.transform.position);
    }

    [Fact]
    public void SetRunAwayRunsAwayFromThePointAndCompletes()
    {
        var agent = Agent(2f);
        var fsm = FsmOn(agent.gameObject, new SetRunAway(), x => { x.runDistance.Value = 3f; x.onComplete = Ev("Done"); }, "Done");
        Host.Run(3);
        // Standing 2 units from the origin, the agent runs 3 more units directly away from it, to
        // x = 5.
        Near(new Vector3(5f, 0f, 0f), agent.destination);
        Assert.Equal("State", fsm.ActiveStateName);
        Host.Run(60);
        Assert.Equal("Done", fsm.ActiveStateName);
        // Reaching that destination sends Done.
        Near(new Vector3(5f, 0f, 0f), agent.transform.position);
    }

    [Fact]
    public void SetRunAwayStandingOnThePointStaysAndCompletes()
    {
        var agent = Agent(0f);
        // On the point itself there is no direction to flee in, so the agent stays put and still
        // completes.
        var fsm = FsmOn(agent.gameObject, new SetRunAway(), x => x.onComplete = Ev("Done"), "Done");
        Host.Run(3);
        Assert.Equal("Done", fsm.ActiveStateName);
        Near(Vector3.zero, agent.transform.position);
    }

    [Fact]
    public void TriggerEventForMultipleStoresTheWatchedObjectForTaggedCollidersUntilExit()
    {
        var a = Box("A", 0f, trigger: true);
        var b = Box("B", 10f, trigger: true);
        var stranger = Box("Stranger", 20f);
        var player = Box("Player", 30f, tag: "Player");
        var stored = new FsmGameObject();
        // The list starts with a null entry, which is skipped while a and b are watched.
        var fsm = Fsm(new TriggerEventForMultiple(), x => { x.gameObjects.Values = new object[] { null, a, b }; x.collideTag.Value = "Player"; x.sendEvent = Ev("Hit"); x.storeCollider = stored; }, "Hit");
        Host.Run(1);
        // An untagged collider entering a sends nothing.
        stranger.transform.position = a.transform.position;
        Host.Run(1);
        Assert.Equal("State", fsm.ActiveStateName);
        player.transform.position = b.transform.position;
        Host.Run(1);
        Assert.Equal("Hit", fsm.ActiveStateName);
        // The stored object is the watched trigger that was entered, not the player.
        Assert.Same(b, stored.Value);
        player.transform.position = a.transform.position;
        Host.Run(1);
        // After the state has moved on to "Hit", entering a no longer changes the stored object.
        Assert.Same(b, stored.Value);
    }

    [Fact]
    public void TriggerEventForMultipleOnExitFiresAsTheOverlapEnds()
    {
        var zone = Box("Zone", 0f, 2f, trigger: true);
        // The player overlaps the zone from the start, so no exit can fire until it moves.
        var player = Box("Player", 0f);
        var fsm = Fsm(new TriggerEventForMultiple(), x => { x.gameObjects.Values = new object[] { zone }; x.trigger = TriggerType.OnTriggerExit; x.sendEvent = Ev("Left"); }, "Left");
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        // At x = 3 the player's box, from 2.5 to 3.5, is clear of the zone's −1 to 1, so the
        // overlap ends.
        player.transform.position = new Vector3(3f, 0f, 0f);
        Host.Run(1);
        Assert.Equal("Left", fsm.ActiveStateName);
    }
}
