/*
 * Exercises the camera, Cinemachine, visibility and screenshot actions and components, each
 * against objects placed at known points in front of or behind a camera. Cam, Put, Vcam and Pov
 * build the cameras, tagged objects, virtual cameras and POV aim stages the tests share. With the
 * stated 60° field of view, the view at depth d reaches d·tan 30° up and down and d·tan 30°·16/9
 * to each side, and the expected values below come from that. The timings assume each frame run by
 * Host.Run lasts 0.02 s.
 */
using Cinemachine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

// Group F: cameras, Cinemachine, visibility and screenshots. Cameras sit at the origin looking
// along +z (60° field of view, 1920 by 1080).
public class GroupFTests : HostTest
{
    /// <summary>
    /// The tag lets a test make this camera the main camera, or leave it untagged so that it is
    /// not.
    /// </summary>
    static Camera Cam(string tag = "Untagged") => new GameObject("Camera") { tag = tag }.AddComponent<Camera>();

    /// <summary>
    /// Each object is named after its tag; the optional box collider makes it something a raycast
    /// can hit.
    /// </summary>
    static GameObject Put(string tag, float x, float y, float z, bool collider = false)
    {
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = new Vector3(x, y, z);
        if (collider) go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>
    /// Virtual cameras start at a 40° field of view unless told otherwise, and the zoom
    /// expectations count from there.
    /// </summary>
    static CinemachineVirtualCamera Vcam(float fov = 40f)
    {
        var vcam = new GameObject("Vcam").AddComponent<CinemachineVirtualCamera>();
        vcam.m_Lens.FieldOfView = fov;
        return vcam;
    }

    /// <summary>
    /// The POV stage holds the horizontal and vertical axes that the aim-speed and invert actions
    /// write to.
    /// </summary>
    static CinemachinePOV Pov(CinemachineVirtualCamera vcam) => vcam.AddCinemachineComponent<CinemachinePOV>();

    // --- Cinemachine zoom (components and actions) ---

    [Fact]
    public void CameraZoomScrollsTheFovWithinItsRange()
    {
        var vcam = Vcam();
        var zoom = new GameObject("Zoom").AddComponent<CameraZoom>();
        zoom.virtualCamera = vcam;
        Input.SetAxis("Mouse ScrollWheel", 1f);
        Host.Run(1);
        // A scroll of 1 narrows the view from 40 to 35, i.e. 5° per unit of scroll.
        Assert.Equal(35f, vcam.m_Lens.FieldOfView);
        Input.SetAxis("Mouse ScrollWheel", -100f);
        Host.Run(1);
        // A scroll of −100 would push far past the range, so the view stops at its upper limit of
        // 50.
        Assert.Equal(50f, vcam.m_Lens.FieldOfView);
    }

    [Fact]
    public void ZoomCameraForLorlanixZoomsWhileAKeyIsHeld()
    {
        var vcam = Vcam();
        var zoom = new GameObject("Zoom").AddComponent<ZoomCameraForLorlanix>();
        zoom.virtualCamera = vcam;
        Input.PressKey(KeyCode.O);
        Host.Run(10);
        // Ten frames are 0.2 s and widened 40 to 41, i.e. 5° per second.
        Assert.Equal(41f, vcam.m_Lens.FieldOfView, 3);
        Input.PressKey(KeyCode.I); // both held: zoom in wins
        Host.Run(1000);
        // With both keys held, 20 s of zooming in would go far below zero, so the view stops at
        // its lower limit of 5.
        Assert.Equal(5f, vcam.m_Lens.FieldOfView);
    }

    [Fact]
    public void CameraZoomForMouseCursorZoomsAndStoresTheNewFov()
    {
        var vcam = Vcam();
        var now = new FsmFloat();
        FsmOn(vcam.gameObject, new CameraZoomForMouseCursor(), a => a.nowFocalLength = now);
        Input.SetAxis("Mouse ScrollWheel", 0.1f);
        Host.Run(1); // OnEnter and the first OnUpdate each zoom
        Assert.Equal(39f, vcam.m_Lens.FieldOfView, 4);
        Assert.Equal(39f, now.Value, 4);
        Input.SetAxis("Mouse ScrollWheel", -100f);
        Host.Run(1);
        // Scrolling out by 100 is clamped to the same upper limit of 50.
        Assert.Equal(50f, vcam.m_Lens.FieldOfView);
    }

    [Fact]
    public void SetZoomCameraForLorlanixZoomsOnUnscaledTime()
    {
        var vcam = Vcam();
        var now = new FsmFloat();
        FsmOn(vcam.gameObject, new SetZoomCameraForLorlanix(), a => { a.everyFrame = true; a.nowFocalLength = now; });
        // With time scale 0, scaled time stands still, so any change here must come from unscaled
        // time.
        Time.timeScale = 0f;
        Input.PressKey(KeyCode.I);
        Host.Run(10);
        // Ten frames moved the view by 1°, i.e. 0.1° per frame.
        Assert.Equal(39f, vcam.m_Lens.FieldOfView, 3);
        // The stored 39.1 matches the view one 0.1° step before the last, so the stored value
        // trails the lens by a frame.
        Assert.Equal(39.1f, now.Value, 3);
    }

    [Fact]
    public void GetCameraZoomValueReadsTheLensFov()
    {
        var vcam = Vcam(33f);
        var store = new FsmFloat();
        FsmOn(vcam.gameObject, new GetCameraZoomValue(), a => a.storeFocalLength = store);
        Host.Run(1);
        Assert.Equal(33f, store.Value);
    }

    [Fact]
    public void SetCameraZoomValueMovesTheFovAtItsSpeedThenFinishes()
    {
        var vcam = Vcam();
        var fsm = FsmOn(vcam.gameObject, new SetCameraZoomValue(), null, "FINISHED");
        Host.Run(1);
        // One frame moves the view by 0.2°, i.e. 10° per second toward the default target.
        Assert.Equal(39.8f, vcam.m_Lens.FieldOfView, 4);
        Host.Run(60);
        // From 40 to 35 at 0.2° a frame takes 25 frames; 61 frames are enough for it to settle and
        // send FINISHED.
        Assert.Equal(35f, vcam.m_Lens.FieldOfView);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    // --- Cinemachine settings ---

    [Fact]
    public void FarClipPlaneActionsSetTheLenses()
    {
        var vcam = Vcam();
        var free = vcam.gameObject.AddComponent<CinemachineFreeLook>();
        // Both actions share one owner, and each writes only its own camera type's lens.
        FsmOn(vcam.gameObject, new SetCinemachineVirtualCameraFarClipPlane(), a => a.farClipPlane.Value = 300f);
        FsmOn(vcam.gameObject, new SetCinemachineFreeLOOKFarClipPlane(), a => a.farClipPlane.Value = 200f);
        Host.Run(1);
        Assert.Equal(300f, vcam.m_Lens.FarClipPlane);
        Assert.Equal(200f, free.m_Lens.FarClipPlane);
    }

    [Fact]
    public void AimSpeedActionsSetTheAxesMaxSpeed()
    {
        var vcam = Vcam();
        var pov = Pov(vcam);
        var free = vcam.gameObject.AddComponent<CinemachineFreeLook>();
        FsmOn(vcam.gameObject, new SetCinemachineVirtualCameraAimSpeed(), a => { a.aimSpeedX.Value = 100f; a.aimSpeedY.Value = 50f; });
        FsmOn(vcam.gameObject, new SetCinemachineFreeLookAimSpeed(), a => { a.aimSpeedX.Value = 200f; a.aimSpeedY.Value = 3f; });
        Host.Run(1);
        // POV axes and FreeLook axes are distinct components, so each action's values must stay on
        // its own camera.
        Assert.Equal((100f, 50f), (pov.m_HorizontalAxis.m_MaxSpeed, pov.m_VerticalAxis.m_MaxSpeed));
        Assert.Equal((200f, 3f), (free.m_XAxis.m_MaxSpeed, free.m_YAxis.m_MaxSpeed));
    }

    [Fact]
    public void VirtualCameraAimSpeedWithoutPovLogsAnError()
    {
        var vcam = Vcam();
        FsmOn(vcam.gameObject, new SetCinemachineVirtualCameraAimSpeed(), null);
        Host.Run(1);
        // The virtual camera has no POV stage, so the action has no axes to set and reports this
        // as an error.
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.Contains("CinemachinePOV"));
    }

    [Fact]
    public void InvertVirtualCameraAxesFlipOnlyTheirOwnAxis()
    {
        var vcam = Vcam();
        var pov = Pov(vcam);
        FsmOn(vcam.gameObject, new InvertVirtualCameraXAxis(), a => a.invertXAxis.Value = true);
        Host.Run(1);
        Assert.True(pov.m_HorizontalAxis.m_InvertInput);
        Assert.False(pov.m_VerticalAxis.m_InvertInput);
        FsmOn(vcam.gameObject, new InvertVirtualCameraYAxis(), a => a.invertYAxis.Value = true);
        Host.Run(1);
        Assert.True(pov.m_VerticalAxis.m_InvertInput);
    }

    [Fact]
    public void InvertFreeLookAxesSetEveryListedCamera()
    {
        var a1 = new GameObject("A").AddComponent<CinemachineFreeLook>();
        var a2 = new GameObject("B").AddComponent<CinemachineFreeLook>();
        // The middle entry has no FreeLook, and the test expects the cameras after it to be set
        // anyway.
        var list = new object[] { a1.gameObject, new GameObject("Plain"), a2.gameObject };
        Fsm(new InvertFreeLookXAxis(), a => { a.gameObjects.Values = list; a.invertXAxis.Value = true; });
        Host.Run(1);
        // Inverting X must leave the Y axis untouched.
        Assert.True(a1.m_XAxis.m_InvertInput && a2.m_XAxis.m_InvertInput);
        Assert.False(a1.m_YAxis.m_InvertInput);
        Fsm(new InvertFreeLookYAxis(), a => { a.gameObjects.Values = list; a.invertYAxis.Value = true; });
        Host.Run(1);
        Assert.True(a1.m_YAxis.m_InvertInput && a2.m_YAxis.m_InvertInput);
    }

    [Fact]
    public void InvertFreeLookWithAnEmptyListLogsAnError()
    {
        // With no configure step, the list of objects is empty.
        Fsm(new InvertFreeLookXAxis(), null);
        Host.Run(1);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error);
    }

    [Fact]
    public void CinemachinePauseControlSwitchesTheMainCamerasBrain()
    {
        // The brain sits on the camera tagged MainCamera, which is how the pause action finds it.
        var brain = Cam("MainCamera").gameObject.AddComponent<CinemachineBrain>();
        var vcam = Vcam();
        FsmOn(vcam.gameObject, new CinemachinePauseControl(), a => a.pauseControl.Value = true);
        Host.Run(1);
        Assert.False(brain.enabled);
        // This FSM's owner has no virtual camera; the brain staying disabled shows the action
        // leaves it alone in that case.
        Fsm(new CinemachinePauseControl(), a => a.pauseControl.Value = false); // owner has no virtual camera
        Host.Run(1);
        Assert.False(brain.enabled);
        // The brain stays disabled because no main camera can be found for the action to re-enable
        // it.
        brain.gameObject.tag = "Untagged"; // no main camera: no brain to switch, and no throw
        FsmOn(vcam.gameObject, new CinemachinePauseControl(), a => a.pauseControl.Value = false);
        Host.Run(1);
        Assert.False(brain.enabled);
    }

    [Fact]
    public void SetCinemachineMouseControlSwitchesTheInputProvider()
    {
        var vcam = Vcam();
        var input = vcam.gameObject.AddComponent<CinemachineInputProvider>();
        Fsm(new SetCinemachineMouseControl(), a => { a.cinemachineCamera.Value = vcam.gameObject; a.enableMouseControl.Value = false; });
        Host.Run(1);
        // Turning mouse control off disables the provider on the virtual camera.
        Assert.False(input.enabled);
        var plain = new GameObject("Plain").AddComponent<CinemachineInputProvider>();
        Fsm(new SetCinemachineMouseControl(), a => { a.cinemachineCamera.Value = plain.gameObject; a.enableMouseControl.Value = false; });
        Host.Run(1);
        // The provider on an object without a virtual camera is left enabled, and a warning is
        // logged instead.
        Assert.True(plain.enabled);
        Assert.Contains(Debug.messages, m => m.type == LogType.Warning);
    }

    // --- Camera movement and FOV ---

    [Fact]
    public void CameraLookAtTargetEasesTowardTheTargetOnce()
    {
        var cam = Cam();
        var target = Put("Target", 10f, 0f, 0f);
        Fsm(new CameraLookAtTarget(), a => { a.mainCamera.Value = cam.gameObject; a.targetObject.Value = target; a.speed.Value = 25f; });
        Host.Run(5); // 25 × 0.02 = half of the way, and only on entry
        // The target sits 90° to the right; one eased step covers half of that, so further frames
        // would have turned the camera further.
        Assert.Equal(45f, Vector3.Angle(cam.transform.forward, Vector3.forward), 2);
    }

    [Fact]
    public void CameraLookZoomAtTargetStopsAtTheRatioAndNeverFinishes()
    {
        var cam = Cam();
        var target = Put("Target", 0f, 0f, 10f);
        var fsm = FsmOn(cam.gameObject, new CameraLookZoomAtTarget(), a => { a.targetObject.Value = target; a.distanceRatio.Value = 0.4f; }, "FINISHED");
        Host.Run(100); // 1 unit/s: two seconds' worth
        // Two seconds at 1 unit per second give 2; the extra 0.02 is the step taken on entry.
        Assert.Equal(2.02f, cam.transform.position.z, 3); // entry and the first update both move
        target.transform.position = new Vector3(0f, 0f, 100f);
        Host.Run(300);
        // 4 is 0.4 of the target's original 10-unit distance, not of its new 100, and the state
        // never sends FINISHED.
        Assert.Equal(4f, cam.transform.position.z, 4);
        Assert.Equal("State", fsm.ActiveStateName);
    }

    [Fact]
    public void ChangeCameraFOVOverTimeLerpsThenFinishes()
    {
        var cam = Cam();
        var fsm = Fsm(new ChangeCameraFOVOverTime(), a => { a.mainCamera.Value = cam.gameObject; a.targetFOV.Value = 30f; }, "FINISHED");
        // Halfway through a 1 s move from 60° to 30°, the view is near 45°.
        Host.Run(25); // about half of the one second
        Assert.InRange(cam.fieldOfView, 44f, 46f);
        Host.Run(30);
        // Fifty-five frames are 1.1 s, past the second, so the view is exactly 30 and FINISHED is
        // sent.
        Assert.Equal(30f, cam.fieldOfView);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void MainCameraForTPSFollowsTheTargetAndLocksTheCursor()
    {
        var target = Put("Player", 0f, 0f, 0f);
        var tps = Cam().gameObject.AddComponent<MainCameraForTPS>();
        tps.target = target.transform;
        // A negative Mouse Y of 2 raises the orbit by 10° in one frame, and Mouse X of 2 then
        // turns the target by 10°.
        Input.SetAxis("Mouse Y", -2f);
        Host.Run(1);
        Input.SetAxis("Mouse Y", 0f);
        Input.SetAxis("Mouse X", 2f);
        Host.Run(1);
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        Assert.Equal(10f, target.transform.eulerAngles.y, 3);
        var p = tps.transform.position; // orbited 10° up, 5 units back, looking at the target
        // At 5 units from the target and 10° up, the height is 5·sin 10°.
        Assert.Equal(5f * Mathf.Sin(10f * Mathf.Deg2Rad), p.y, 4);
        Assert.Equal(5f, p.magnitude, 4);
        Assert.Equal(0f, Vector3.Angle(tps.transform.forward, -p), 1);
    }

    [Fact]
    public void MainCameraForTPSStopsShortOfThePole()
    {
        var target = Put("Player", 0f, 0f, 0f);
        var tps = Cam().gameObject.AddComponent<MainCameraForTPS>();
        tps.target = target.transform;
        // 200° of climb would pass over the top; the expected height shows it is held at 89°.
        Input.SetAxis("Mouse Y", -2f); // 10° up a frame: 200° in all
        Host.Run(20);
        var p = tps.transform.position; // held at 89° up, still behind the target and upright
        Assert.Equal(5f * Mathf.Sin(89f * Mathf.Deg2Rad), p.y, 3);
        // Behind the target with up still pointing up: the camera has not flipped over the pole.
        Assert.True(p.z < 0f && tps.transform.up.y > 0f);
    }

    [Fact]
    public void MainCameraForTPSIsPulledInFrontOfAnObstacle()
    {
        var target = Put("Player", 0f, 0f, 0f);
        // The wall's centre is at z = −3 and its near face is at −2.5.
        Put("Wall", 0f, 0f, -3f, collider: true);
        var tps = Cam().gameObject.AddComponent<MainCameraForTPS>();
        tps.target = target.transform;
        Host.Run(1);
        // With an empty collision mask the wall is ignored, so the camera keeps its full 5-unit
        // distance.
        Assert.Equal(new Vector3(0f, 0f, -5f), tps.transform.position); // the mask has no layer yet
        // Mask 1 selects layer 0, which the wall's collider is on, so the wall now blocks the
        // orbit.
        tps.collisionLayer = 1;
        Host.Run(1);
        Assert.Equal(new Vector3(0f, 1f, -2.5f), tps.transform.position);
    }

    // --- Visibility ---

    [Fact]
    public void CheckTagInCameraViewNeedsThePivotInViewAndNearEnough()
    {
        var cam = Cam();
        Put("Enemy", 0f, 0f, 10f);
        var fsm = Fsm(new CheckTagInCameraView(), a =>
        {
            a.mainCamera.Value = cam.gameObject; a.tagToCheck.Value = "Enemy";
            a.objectsFoundEvent = Ev("Found"); a.objectsNotFoundEvent = Ev("NotFound");
        }, "Found", "NotFound");
        Host.Run(1);
        Assert.Equal("Found", fsm.ActiveStateName);
        // This object is behind the camera, under a tag of its own.
        Put("Behind", 0f, 0f, -5f).tag = "Enemy3";
        foreach (var (tag, max) in new[] { ("Enemy", 5f), ("Enemy3", 100f) })
        {
            var f = Fsm(new CheckTagInCameraView(), a =>
            {
                // A 5-unit limit makes the Enemy at 10 units too far; the one behind stays unseen
                // even with a 100-unit limit.
                a.mainCamera.Value = cam.gameObject; a.tagToCheck.Value = tag; a.maxDistance.Value = max;
                a.objectsFoundEvent = Ev("Found"); a.objectsNotFoundEvent = Ev("NotFound");
            }, "Found", "NotFound");
            Host.Run(1);
            Assert.Equal("NotFound", f.ActiveStateName);
        }
    }

    [Fact]
    public void RenderedForGameObjectTellsInViewFromBehindAndOutside()
    {
        var cam = Cam();
        Put("Seen", 0f, 0f, 10f);
        Put("Behind", 0f, 0f, -10f);
        // At depth 10 the view reaches about 10.26 to each side, so x = 20 lies outside it.
        Put("Beside", 20f, 0f, 10f);
        foreach (var (tag, expected) in new[] { ("Seen", "Visible"), ("Behind", "Hidden"), ("Beside", "Hidden") })
        {
            var fsm = Fsm(new RenderedForGameObject(), a =>
            {
                a.cameraObject.Value = cam.gameObject; a.targetTag.Value = tag;
                a.objectVisibleEvent = Ev("Visible"); a.objectNotVisibleEvent = Ev("Hidden");
            }, "Visible", "Hidden");
            Host.Run(1);
            Assert.Equal(expected, fsm.ActiveStateName);
        }
    }

    [Fact]
    public void ObjectVisibilityCheckerListsTaggedObjectsInView()
    {
        var checker = new GameObject("Checker").AddComponent<ObjectVisibilityChecker>();
        checker.targetTag = "Enemy";
        Host.Run(1);
        // Without a camera nothing is checked, and this exact error text is logged.
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message == "Camera is not assigned.");
        checker.cameraToCheck = Cam();
        var seen = Put("Enemy", 1f, 1f, 10f);
        Put("Enemy", 0f, 0f, -10f);
        // At depth 10 the view reaches only about 5.77 up, so a height of 30 is out of view.
        Put("Enemy", 0f, 30f, 10f);
        Host.Run(1);
        Assert.Same(seen, Assert.Single(checker.visibleObjects));
        seen.transform.position = new Vector3(0f, 0f, -1f);
        Host.Run(1);
        // Moving the only visible object behind the camera empties the list on the next frame.
        Assert.Empty(checker.visibleObjects);
    }

    [Fact]
    public void ObjectVisibilityPercentageIsTheScreenShareOfTheBounds()
    {
        var cam = Cam();
        var target = Put("Target", 0f, 0f, 10f);
        var box = target.AddComponent<MeshRenderer>();
        // A 2 × 2 box facing the camera; its depth plays no part in the screen area.
        box.localSize = new Vector3(2f, 2f, 0f);
        var share = new FsmFloat();
        Fsm(new ObjectVisibilityPercentage(), a => { a.cameraObject.Value = cam.gameObject; a.targetObject.Value = target; a.visibilityPercentage = share; a.everyFrame = true; });
        Host.Run(1);
        // (2 / (20·tan 30°·16/9)) × (2 / (20·tan 30°)) of the screen
        Assert.Equal(0.016875f, share.Value, 4);
        // x = 10·tan 30°·16/9 ≈ 10.26 puts the box's centre on the right edge of the view.
        target.transform.position = new Vector3(10f * Mathf.Tan(30f * Mathf.Deg2Rad) * 16f / 9f, 0f, 10f);
        Host.Run(1);
        Assert.Equal(0.0084375f, share.Value, 4); // centred on the right edge: half on screen
        target.transform.position = new Vector3(30f, 0f, 10f);
        Host.Run(1);
        Assert.Equal(0f, share.Value); // wholly off screen
        box.localSize = new Vector3(100f, 100f, 0f);
        Host.Run(1);
        // A 100-unit box would cover the screen many times over; the share is capped at the whole
        // screen.
        Assert.Equal(1f, share.Value); // each extent is clamped to the screen
    }

    // In view: "Enemy" at (0,0,10) with a collider; one hidden behind a wall; one without a
    // collider before a wall beyond it; one without a collider alone; one out of view. All but
    // the hidden one and the one out of view count for CountVisibleTaggedObjects.
    [Fact]
    public void CountVisibleTaggedObjectsSkipsHiddenObjectsOnly()
    {
        var cam = Cam();
        Put("Enemy", 0f, 0f, 10f, collider: true);
        Put("Enemy", 2f, 0f, 10f, collider: true);
        // The ray from the camera to the Enemy at (2, 0, 10) crosses z = 5 at x = 1, right through
        // this wall.
        Put("Wall", 1f, 0f, 5f, collider: true);
        Put("Enemy", -2f, 0f, 10f);
        // This wall lies beyond the collider-less Enemy at (−2, 0, 10) and does not hide it.
        Put("Wall", -3f, 0f, 15f, collider: true);
        Put("Enemy", 0f, 2f, 10f);
        // At depth 10 the view reaches about 10.26 to the side, so x = 100 is out of view.
        Put("Enemy", 100f, 0f, 10f, collider: true);
        var count = new FsmInt();
        Fsm(new CountVisibleTaggedObjects(), a => { a.cameraObject.Value = cam.gameObject; a.targetTag.Value = "Enemy"; a.obstacleTag.Value = "Wall"; a.storeResult = count; });
        Host.Run(1);
        Assert.Equal(3, count.Value);
    }

    [Fact]
    public void GetVisibleObjectsCountSkipsObjectsBehindObstacles()
    {
        var cam = Cam();
        Put("Enemy", 3f, 0f, 8f);
        // This Enemy is hidden by the obstacle at z = 3, and the one at z = −5 is behind the
        // camera.
        Put("Enemy", 0f, 0f, 5f);
        Put("Enemy", 0f, 0f, -5f);
        Put("Obstacle", 0f, 0f, 3f, collider: true);
        Put("Obstacle", 4.5f, 0f, 12f, collider: true); // beyond (3, 0, 8) on its ray: no block
        var count = new FsmInt();
        Fsm(new GetVisibleObjectsCount(), a => { a.cameraObject.Value = cam.gameObject; a.targetTag.Value = "Enemy"; a.visibleObjectsCount = count; });
        Host.Run(1);
        // Only the Enemy at (3, 0, 8) is both in view and unblocked.
        Assert.Equal(1, count.Value);
    }

    [Fact]
    public void GetVisibleObjectsPicksTheNearestUnblockedAndScoresItsCentring()
    {
        var cam = Cam();
        var side = Put("Enemy", 3f, 0f, 8f);
        Put("Enemy", 0f, 0f, 5f);
        // Unblocked and in view, but at about 12.4 units it is farther than the side Enemy's 8.5.
        Put("Enemy", -3f, 0f, 12f);
        Put("Obstacle", 0f, 0f, 3f, collider: true);
        Put("Obstacle", 4.5f, 0f, 12f, collider: true); // beyond (3, 0, 8) on its ray: no block
        var best = new FsmGameObject();
        var score = new FsmFloat();
        Fsm(new GetVisibleObjects(), a => { a.cameraObject.Value = cam.gameObject; a.targetTag.Value = "Enemy"; a.closestVisibleObject = best; a.normalizedDistanceFromCenter = score; });
        Host.Run(1);
        // The Enemy at (0, 0, 5) is nearer but blocked by the obstacle, so the side one is chosen.
        Assert.Same(side, best.Value);
        // 3 units off centre at depth 8: that fraction of the half-width, 8·tan 30°·16/9.
        Assert.Equal(1f - 3f / (8f * Mathf.Tan(30f * Mathf.Deg2Rad) * 16f / 9f), score.Value, 3);
    }

    // --- Screenshots ---

    static Camera CaptureScene(out GameObject shown, out GameObject hidden)
    {
        var cam = Cam();
        // A zero alpha in the background colour lets the check show that the texture stores no
        // alpha.
        cam.backgroundColor = new Color(1f, 0.5f, 0f, 0f);
        shown = Put("HUD", 0f, 0f, 5f);
        hidden = Put("HUD", 0f, 0f, 6f);
        // An inactive HUD object must still be inactive after the capture.
        hidden.SetActive(false);
        return cam;
    }

    static void AssertCaptured(Camera cam, FsmTexture texture, GameObject shown, GameObject hidden)
    {
        var tex = Assert.IsType<Texture2D>(texture.Value);
        Assert.Equal((64, 32), (tex.width, tex.height));
        // The top-right pixel of the 64 × 32 texture is background; with RGB24 holding no alpha
        // channel, alpha reads back as 1.
        Assert.Equal(new Color(1f, 0.5f, 0f, 1f), tex.GetPixel(63, 31)); // the background, opaque in RGB24
        Assert.True(shown.activeSelf); // the objects hidden for the capture are shown again
        // Restoring the hidden objects must not activate one that was inactive before the capture.
        Assert.False(hidden.activeSelf);
        // The camera and the active render texture are left as they were before the capture.
        Assert.Null(cam.targetTexture);
        Assert.Null(RenderTexture.active);
    }

    [Fact]
    public void ScreenCaptureRendersIntoATextureAndShowsTheIgnoredObjectsAgain()
    {
        var cam = CaptureScene(out var shown, out var hidden);
        var texture = new FsmTexture();
        Fsm(new ScreenCapture(), a => { a.cameraObject.Value = cam.gameObject; a.screenshotSize.Value = new Vector2(64, 32); a.screenshotTexture = texture; a.ignoreTag.Value = "HUD"; });
        Host.Run(1);
        AssertCaptured(cam, texture, shown, hidden);
    }

    [Fact]
    public void ScreenCaptureForJPGRendersIntoATextureAndShowsTheIgnoredObjectsAgain()
    {
        var cam = CaptureScene(out var shown, out var hidden);
        var texture = new FsmTexture();
        Fsm(new ScreenCaptureForJPG(), a => { a.cameraObject.Value = cam.gameObject; a.screenshotSize.Value = new Vector2(64, 32); a.screenshotTexture = texture; a.ignoreTag.Value = "HUD"; });
        Host.Run(1);
        AssertCaptured(cam, texture, shown, hidden);
    }
}
