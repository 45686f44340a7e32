/*
 * Exercises PlayMaker mouse and UI actions against a simulated Input device. A test sets the
 * pointer and buttons, lets `Host.Run` advance a given number of frames, then checks which state
 * the machine is in. Each machine starts in "State" and moves to the state named after its event
 * only when the action sends that event. The pointer, button and axis values are static on
 * `Input`, so each test sets them before the frames it runs. Each test builds its own UI objects,
 * and the constructor adds an EventSystem before any of them.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Group D2: the pointer over UI objects (100 by 100 pixels around their position on an overlay
// canvas), clicks and the wheel, given through the Input device; an EventSystem is in the scene.
public class GroupD2Tests : HostTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own EventSystem before any
    /// UI object exists.
    /// </summary>
    public GroupD2Tests() => new GameObject("EventSystem").AddComponent<EventSystem>();

    /// <summary>
    /// A rect of 100 by 100 centred on (x, y) spans x-50 to x+50 and y-50 to y+50. For example,
    /// (100, 100) covers 50 to 150 on each axis. The Button is optional so that tests can check
    /// objects without one.
    /// </summary>
    static GameObject Ui(string name, float x, float y, bool button = false)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.AddComponent<Image>();
        if (button) go.AddComponent<Button>();
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// Sets the simulated pointer in screen pixels, with z kept at 0.
    /// </summary>
    static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0f);

    [Fact]
    public void ClickUiButtonForEvent_OnlyLeftPressOverInteractableButton()
    {
        var go = Ui("Button", 100, 100, true);
        var fsm = FsmOn(go, new ClickUiButtonForEvent(), a => a.eventToSend = Ev("Clicked"), "Clicked");
        // The pointer at (130, 140) lies inside the button's rect of 50 to 150, but this first
        // press uses the right button.
        Mouse(130, 140);
        Input.PressMouseButton(1);
        Host.Run(1);
        // (300, 100) lies outside the rect, so this left press must not count either.
        Mouse(300, 100);
        Input.PressMouseButton(0);
        Host.Run(1);
        Input.ReleaseMouseButton(0);
        Mouse(130, 140);
        // The pointer is back over the button, so only `interactable` being false stops this
        // press.
        go.GetComponent<Button>().interactable = false;
        Input.PressMouseButton(0);
        Host.Run(1);
        Assert.Equal("State", fsm.ActiveStateName);
        Input.ReleaseMouseButton(0);
        // The button is released first, so that the next press is a fresh one, this time on an
        // interactable button.
        go.GetComponent<Button>().interactable = true;
        Input.PressMouseButton(0);
        Host.Run(1);
        Assert.Equal("Clicked", fsm.ActiveStateName);
    }

    // On a Screen Space Camera canvas a UI rect is where its camera shows it (here 1 by 1 at 10 in
    // front: the screen's centre), not at its position taken as pixels.
    [Theory]
    [InlineData(nameof(ClickUiButtonForEvent))]
    [InlineData(nameof(SendEventOnMouseUiButton))]
    [InlineData(nameof(UiPanelClickEvent))]
    public void UiRectTests_OnACameraCanvasLookThroughItsCamera(string action)
    {
        var go = Ui("Button", 0, 0, true);
        var canvas = new GameObject("Canvas").AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = new GameObject("Camera").AddComponent<Camera>();
        go.transform.SetParent(canvas.transform);
        // The rect sits 10 units in front of the camera. Scaling its 100 units by 0.01 makes it 1
        // by 1, and the camera shows it at the screen's centre.
        go.transform.position = new Vector3(0, 0, 10);
        go.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        var fsm = action == nameof(ClickUiButtonForEvent) ? FsmOn(go, new ClickUiButtonForEvent(), a => a.eventToSend = Ev("Hit"), "Hit")
            : action == nameof(SendEventOnMouseUiButton) ? FsmOn(go, new SendEventOnMouseUiButton(), a => a.sendEvent = Ev("Hit"), "Hit")
            : Fsm(new UiPanelClickEvent(), a => { a.uiPanel = go; a.sendEvent = Ev("Hit"); a.everyFrame = true; }, "Hit");
        // (0, 0) is the screen corner and misses the rect, while (960, 540) is the centre and hits
        // it. The button is released before each press, so every pass makes a new click.
        foreach (var (x, y, state) in new[] { (0f, 0f, "State"), (960f, 540f, "Hit") })
        {
            Input.ReleaseMouseButton(0);
            Mouse(x, y);
            Input.PressMouseButton(0);
            Host.Run(1);
            Assert.Equal(state, fsm.ActiveStateName);
        }
    }

    [Fact]
    public void GetMousePointerPosition_FollowsTheMouseEveryFrame()
    {
        var pos = new FsmVector3();
        Mouse(300, 200);
        // With everyFrame set, the stored vector is written again on each frame, not only on
        // entry.
        Fsm(new GetMousePointerPosition(), a => { a.storePosition = pos; a.everyFrame = true; });
        Host.Run(1);
        Assert.Equal(new Vector3(300, 200, 0), pos.Value);
        Mouse(5, 6);
        Host.Run(1);
        Assert.Equal(new Vector3(5, 6, 0), pos.Value);
    }

    [Theory]
    [InlineData(0.1f, "Up")]
    [InlineData(-0.1f, "Down")]
    public void GetMouseWheelInput_SendsTheScrollDirection(float scroll, string expected)
    {
        var fsm = Fsm(new GetMouseWheelInput(), a => { a.upEvent = Ev("Up"); a.downEvent = Ev("Down"); a.everyFrame = true; }, "Up", "Down");
        // Two frames with no scroll show that a zero axis sends neither event.
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        // A positive scroll sends Up and a negative one sends Down.
        Input.SetAxis("Mouse ScrollWheel", scroll);
        Host.Run(1);
        Assert.Equal(expected, fsm.ActiveStateName);
    }

    [Fact]
    public void GetMouseWheelInput_WithoutEveryFrameReadsTheWheelOnEntry()
    {
        // The axis is set before the machine exists, so the single read made when the state is
        // entered already sees -0.1.
        Input.SetAxis("Mouse ScrollWheel", -0.1f);
        var fsm = Fsm(new GetMouseWheelInput(), a => { a.upEvent = Ev("Up"); a.downEvent = Ev("Down"); }, "Up", "Down");
        Host.Run(1);
        Assert.Equal("Down", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventForMouseEnter_FiresWhenThePointerMovesOn()
    {
        var go = Ui("Target", 500, 500);
        var fsm = FsmOn(go, new SendEventForMouseEnter(), a => a.sendEvent = Ev("Entered"), "Entered");
        Mouse(100, 100);
        // The pointer at (100, 100) is outside the target's 450 to 550 rect for two frames, so
        // nothing is sent.
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        Mouse(540, 460);
        Host.Run(1);
        Assert.Equal("Entered", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventForMouseEnterInUiImage_CoveredImageCountsButItsChildDoesNot()
    {
        var image = Ui("Image", 500, 500);
        var child = Ui("Child", 0, 0);
        child.transform.SetParent(image.transform);
        // The child's world x becomes 580, so it covers 530 to 630, while the image covers 450 to
        // 550.
        child.transform.localPosition = new Vector3(80, 0, 0);
        var fsm = FsmOn(image, new SendEventForMouseEnterInUiImage(), a => a.sendEvent = Ev("Entered"), "Entered");
        // x = 620 is over the child only, and the child does not count as the image.
        Mouse(620, 500);
        Host.Run(1);
        Assert.Equal("State", fsm.ActiveStateName);
        // x = 540 is over both rects. The image still counts even though its child covers this
        // point.
        Mouse(540, 500);
        Host.Run(1);
        Assert.Equal("Entered", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventForMouseEnterMultiButton_StoresTheButtonEntered()
    {
        var buttons = new[] { Ui("B0", 100, 100, true), Ui("B1", 300, 100, true), Ui("B2", 500, 100, true) };
        var name = new FsmString();
        var entered = new FsmGameObject();
        var fsm = Fsm(new SendEventForMouseEnterMultiButton(), a =>
        {
            a.buttonCount = 3;
            a.gameObjects = new FsmGameObject[] { buttons[0], buttons[1], buttons[2] };
            a.sendEvent = Ev("Entered");
            a.enteredButtonName = name;
            a.enteredButton = entered;
        }, "Entered");
        // (300, 700) is above every button, since each one spans y 50 to 150.
        Mouse(300, 700);
        Host.Run(1);
        // (300, 120) is inside B1 only (250 to 350 on x), so its name and object are stored.
        Mouse(300, 120);
        Host.Run(1);
        Assert.Equal("Entered", fsm.ActiveStateName);
        Assert.Equal("B1", name.Value);
        Assert.Same(buttons[1], entered.Value);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SendEventForMouseExit_FiresOnlyOnLeavingAfterBeingOver(bool everyFrame)
    {
        var go = Ui("Button", 500, 500, true);
        var fsm = FsmOn(go, new SendEventForMouseExit(), a => { a.sendEvent = Ev("Exited"); a.everyFrame = everyFrame; }, "Exited");
        // The pointer stays away for two frames, then stays over the button for two frames.
        // Neither sends the event, because exit needs the pointer to have been over first.
        Mouse(100, 100);
        Host.Run(2);
        Mouse(500, 500);
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        // Leaving after having been over sends Exited, both with and without everyFrame.
        Mouse(100, 100);
        Host.Run(1);
        Assert.Equal("Exited", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventForMouseNotExist_ChecksOnEntryOnly()
    {
        var go = Ui("Button", 500, 500, true);
        Mouse(500, 500);
        // The pointer is already over this button when the state is entered, so the action
        // finishes instead of sending Away.
        var over = FsmOn(go, new SendEventForMouseNotExist(), a => a.sendEvent = Ev("Away"), "Away", "FINISHED");
        Host.Run(1);
        Assert.Equal("FINISHED", over.ActiveStateName);
        // The first machine has already finished. A second one is built on a new object after the
        // pointer moves away from 500, 500, so its single check on entry sends Away.
        Mouse(100, 100);
        var away = FsmOn(Ui("Other", 500, 500), new SendEventForMouseNotExist(), a => a.sendEvent = Ev("Away"), "Away", "FINISHED");
        Host.Run(1);
        Assert.Equal("Away", away.ActiveStateName);
    }

    [Fact]
    public void SendEventForMouseOff_FiresWhenThePointerLeaves()
    {
        var go = Ui("Button", 500, 500, true);
        var fsm = FsmOn(go, new SendEventForMouseOff(), a => a.sendEvent = Ev("Off"), "Off");
        Mouse(500, 500);
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        Mouse(500, 100);
        Host.Run(1);
        Assert.Equal("Off", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventForMouseOn_FiresOverTargetAndOtherwiseFinishes()
    {
        Mouse(500, 500);
        // The pointer at (500, 500) is inside A's rect but far from B's 850 to 950 rect. In one
        // frame A sends On and B finishes.
        var on = FsmOn(Ui("A", 500, 500, true), new SendEventForMouseOn(), a => a.sendEvent = Ev("On"), "On", "FINISHED");
        var away = FsmOn(Ui("B", 900, 900, true), new SendEventForMouseOn(), a => a.sendEvent = Ev("On"), "On", "FINISHED");
        Host.Run(1);
        Assert.Equal("On", on.ActiveStateName);
        Assert.Equal("FINISHED", away.ActiveStateName);
    }

    [Fact]
    public void SendEventForSliderClick_SendsOnChangeAndStopsListeningOnExit()
    {
        var go = new GameObject("Slider", typeof(RectTransform));
        var slider = go.AddComponent<Slider>();
        var fsm = FsmOn(go, new SendEventForSliderClick(), a => a.sendEvent = Ev("Changed"), "Changed");
        // A "Changed" event received while in Changed would now lead back to State. The second
        // assert stays on Changed only if the listener stopped when State was left.
        fsm.Fsm.GetState("Changed").AddTransition("Changed", "State");
        Host.Run(2);
        // The value change sends the event at once, with no frame run in between.
        slider.value = 0.5f;
        Assert.Equal("Changed", fsm.ActiveStateName);
        slider.value = 0.8f;
        Assert.Equal("Changed", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventForUiButtonMulti_IgnoresObjectsWithoutButton()
    {
        // Plain has no Button, so the pointer over it for two frames sends nothing.
        var plain = Ui("Plain", 100, 100);
        var button = Ui("Button", 500, 100, true);
        var fsm = Fsm(new SendEventForUiButtonMulti(), a =>
        {
            a.uiButtons = new FsmGameObject[] { plain, button };
            a.sendEvent = Ev("Over");
            a.everyFrame = true;
        }, "Over");
        Mouse(100, 100);
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        // Moving over the object that does have a Button sends Over.
        Mouse(500, 100);
        Host.Run(1);
        Assert.Equal("Over", fsm.ActiveStateName);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SendEventForUiButtonMultiForLeft_FiresOnLeavingNotOnEntering(bool everyFrame)
    {
        var b0 = Ui("B0", 100, 100, true);
        var b1 = Ui("B1", 300, 100, true);
        var fsm = Fsm(new SendEventForUiButtonMultiForLeft(), a =>
        {
            a.uiButtons = new FsmGameObject[] { b0, b1 };
            a.sendEvent = Ev("Left");
            a.everyFrame = everyFrame;
        }, "Left");
        // The pointer starts off both buttons, then rests on B0 for two frames, and entering alone
        // sends nothing.
        Mouse(100, 500);
        Host.Run(1);
        Mouse(100, 100);
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        // Moving from B0 onto B1 leaves B0, and that leaving sends Left.
        Mouse(300, 100);
        Host.Run(1);
        Assert.Equal("Left", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventOnMouseExitUIButton_TriggerSendsOnLeavingAndOnlyItsEntryGoesOnExit()
    {
        var go = Ui("Button", 500, 500, true);
        var other = new EventTrigger.Entry();
        // This entry is added before the action runs, to show that the action leaves other entries
        // alone.
        go.AddComponent<EventTrigger>().triggers.Add(other);
        var fsm = FsmOn(go, new SendEventOnMouseExitUIButton(), a => a.sendEvent = Ev("Exit"), "Exit");
        Mouse(100, 100);
        Host.Run(2);
        Mouse(500, 500);
        Host.Run(2);
        var trigger = go.GetComponent<EventTrigger>();
        // While the state is active, the action's own entry sits next to the one added earlier.
        Assert.Equal(2, trigger.triggers.Count);
        Assert.Equal("State", fsm.ActiveStateName);
        Mouse(100, 100);
        Host.Run(1);
        Assert.Equal("Exit", fsm.ActiveStateName);
        // After the exit only the earlier entry remains, so the action removed just its own entry.
        Assert.Same(other, Assert.Single(trigger.triggers));
    }

    [Fact]
    public void SendEventOnMouseUiButton_UsesThePivotAndScaleOfTheRect()
    {
        var go = Ui("Button", 100, 100, true);
        var rt = (RectTransform)go.transform;
        // With the pivot at the corner and a scale of 2, the rect runs from 100 to 300 on both
        // axes instead of 50 to 150.
        rt.pivot = Vector2.zero;
        rt.localScale = new Vector3(2, 2, 1);
        var fsm = FsmOn(go, new SendEventOnMouseUiButton(), a => a.sendEvent = Ev("Hover"), "Hover");
        // x = 90 falls left of 100, so the pointer is outside even though it would be inside an
        // unscaled, centred rect.
        Mouse(90, 150);
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        // (290, 290) lies inside 100 to 300 only because the rect is scaled and anchored at its
        // corner.
        Mouse(290, 290);
        Host.Run(1);
        Assert.Equal("Hover", fsm.ActiveStateName);
    }

    [Fact]
    public void UIDropdownOnClickEvent_SendsWhenTheSelectionChanges()
    {
        var go = new GameObject("Dropdown", typeof(RectTransform));
        var dropdown = go.AddComponent<Dropdown>();
        var fsm = FsmOn(go, new UIDropdownOnClickEvent(), a => { a.sendEvent = Ev("Changed"); a.everyFrame = true; }, "Changed");
        Host.Run(1);
        // Setting the value to 0 leaves the state unchanged, while setting 2 sends Changed at
        // once, with no frame run.
        dropdown.value = 0;
        Assert.Equal("State", fsm.ActiveStateName);
        dropdown.value = 2;
        Assert.Equal("Changed", fsm.ActiveStateName);
    }
    [Fact]
    public void UiPanelClickEvent_OnlyLeftPressInsideThePanel()
    {
        var panel = Ui("Panel", 500, 500);
        var fsm = Fsm(new UiPanelClickEvent(), a => { a.uiPanel = panel; a.sendEvent = Ev("Clicked"); a.everyFrame = true; }, "Clicked");
        Mouse(520, 520);
        // A right press inside the panel's 450 to 550 rect is ignored.
        Input.PressMouseButton(1);
        Host.Run(1);
        // x = 600 is outside the panel, so a left press there is ignored too.
        Mouse(600, 520);
        Input.PressMouseButton(0);
        Host.Run(1);
        Assert.Equal("State", fsm.ActiveStateName);
        // The button is released so that the next left press, inside the panel, is a new press.
        Input.ReleaseMouseButton(0);
        Mouse(520, 520);
        Input.PressMouseButton(0);
        Host.Run(1);
        Assert.Equal("Clicked", fsm.ActiveStateName);
    }

    [Fact]
    public void GetClickedObjectDebug_PrefersTopmostUiThenColliderThenNothing()
    {
        var cam = new GameObject("Camera").AddComponent<Camera>();
        cam.tag = "MainCamera";
        // The camera is tagged as main and has a collider 10 units ahead of it, at the centre of
        // the screen.
        new GameObject("Cube").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 10);
        var back = Ui("Back", 940, 540);
        // Back spans 890 to 990 and Front spans 950 to 1050, so both cover x = 960. Front was
        // created later, and it is the one expected.
        var front = Ui("Front", 1000, 540);
        var stored = new FsmGameObject();
        Fsm(new GetClickedObjectDebug(), a => a.storeObject = stored);
        // Nothing is stored while no button is pressed.
        Mouse(960, 540);
        Host.Run(1);
        Assert.Null(stored.Value);
        Input.PressMouseButton(0);
        Host.Run(1);
        Assert.Same(front, stored.Value);
        // With both UI objects gone, a new press at the screen centre falls through to the cube's
        // collider.
        Object.Destroy(back);
        Object.Destroy(front);
        Input.ReleaseMouseButton(0);
        Host.Run(1);
        Input.PressMouseButton(0);
        Host.Run(1);
        Assert.Equal("Cube", stored.Value.name);
        Input.ReleaseMouseButton(0);
        // (10, 10) misses both UI and the cube, so the stored object is cleared. A debug message
        // records the empty result.
        Mouse(10, 10);
        Input.PressMouseButton(0);
        Host.Run(1);
        Assert.Null(stored.Value);
        Assert.Equal("Clicked: Nothing", Debug.messages[^1].message);
    }
}
