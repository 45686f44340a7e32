/*
 * Checks the UI actions and components that read and write slider values, image fill amounts,
 * colours and alphas, scales, text, buttons and toggles. Builders create RectTransform objects,
 * optionally parented, sliders with a set range and value, and owner settings that point an action
 * at a chosen object. Each test configures actions through Fsm or FsmOn, advances frames with
 * Host.Run, whose second argument is the frame time the expected numbers are traced from, and
 * compares floats with Near to three decimal places. Tests that need a held mouse button or a
 * paused clock set Input or Time.timeScale before running.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Group D1: actions and components that read and write the values of UI components.
public class GroupD1Tests : HostTest
{
    /// <summary>
    /// Creating the object with a RectTransform up front lets UI components such as Image, Text and
    /// Slider be added to it; a parent, when given, nests it for the actions that search by child
    /// name.
    /// </summary>
    static GameObject UI(string name = "UI", Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static T UI<T>(string name = "UI") where T : Component => UI(name).AddComponent<T>();

    /// <summary>
    /// The range is set before the value because Slider clamps value into [minValue, maxValue];
    /// with the default 0..1 range, a value of 4 would become 1.
    /// </summary>
    static Slider NewSlider(float min, float max, float value)
    {
        var s = UI<Slider>("Slider");
        s.minValue = min;
        s.maxValue = max;
        s.value = value;
        return s;
    }

    /// <summary>
    /// Rounds both values to three decimal places before comparing, which absorbs float error from
    /// summed frame times.
    /// </summary>
    static void Near(float expected, float actual) => Assert.Equal(expected, actual, 3);

    /// <summary>
    /// White with the given alpha, so an alpha change can be checked apart from any colour change.
    /// </summary>
    static Color WithAlpha(float a) => new Color(1f, 1f, 1f, a);

    // Slider values

    [Fact]
    public void AddSliderValueForFloatValue_AddsOnceAndClampsToMax()
    {
        var s = NewSlider(0, 10, 4);
        // From 4, adding 3 gives 7 in one step, and the machine moves to FINISHED.
        var fsm = FsmOn(s.gameObject, new AddSliderValueForFloatValue(), a => a.addValue.Value = 3, "FINISHED");
        Host.Run(1);
        Near(7, s.value);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
        // This second action sits on another object and reaches the slider through
        // SpecifyGameObject; 7 + 9 = 16 is clamped to the slider's max of 10.
        FsmOn(UI(), new AddSliderValueForFloatValue(), a => { a.gameObject.OwnerOption = OwnerDefaultOption.SpecifyGameObject; a.gameObject.GameObject.Value = s.gameObject; a.addValue.Value = 9; });
        Host.Run(1);
        Near(10, s.value);
    }

    [Fact]
    public void AddUiSliderValueForAnimation_MovesToValuePlusAdd()
    {
        var s = NewSlider(0, 10, 2);
        // From 2, adding 4 gives a target of 6: the first half-second frame reaches the midpoint 4
        // and the second the target, with Done sent then.
        var fsm = FsmOn(s.gameObject, new AddUiSliderValueForAnimation(), a => { a.addValue.Value = 4; a.finishEvent = Ev("Done"); }, "Done");
        Host.Run(1, 0.5f);
        Near(4, s.value);
        Host.Run(1, 0.5f);
        Near(6, s.value);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void AddUiSliderValueForAnimation_TargetPastMaxHoldsAtMax()
    {
        var s = NewSlider(0, 10, 8);
        // The target 8 + 4 = 12 lies past the max, and the midpoint 10 already equals it; the
        // machine still waits for the second frame before Done, so ending follows elapsed time,
        // not the value.
        var fsm = FsmOn(s.gameObject, new AddUiSliderValueForAnimation(), a => { a.addValue.Value = 4; a.finishEvent = Ev("Done"); }, "Done");
        Host.Run(1, 0.5f);
        Near(10, s.value);
        Assert.Equal("State", fsm.ActiveStateName);
        Host.Run(1, 0.5f);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void SetSliderValueForAnimation_ReachesTargetAndSendsEvent()
    {
        var s = NewSlider(0, 10, 0);
        // From 0 towards 8: 4 after the first half second, 8 with Done after the second.
        var fsm = FsmOn(s.gameObject, new SetSliderValueForAnimation(), a => { a.targetValue.Value = 8; a.finishEvent = Ev("Done"); }, "Done");
        Host.Run(1, 0.5f);
        Near(4, s.value);
        Host.Run(1, 0.5f);
        Near(8, s.value);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void UiSliderAddValueForTime_StepsDownAndSendsEventAtMin()
    {
        var s = NewSlider(0, 1, 1);
        // Every 0.5 seconds the value drops by 0.5; with quarter-second frames it holds at 1,
        // drops to 0.5 at 0.5 s, holds, and reaches 0 at 1 s, where the Empty event is sent with
        // the value at the min.
        var fsm = FsmOn(s.gameObject, new UiSliderAddValueForTime(), a => { a.decrementValue.Value = 0.5f; a.timeInterval.Value = 0.5f; a.everyFrame = true; a.belowMinValueEvent = Ev("Empty"); }, "Empty");
        Host.Run(1, 0.25f);
        Near(1, s.value);
        Host.Run(1, 0.25f);
        Near(0.5f, s.value);
        Host.Run(1, 0.25f);
        Assert.Equal("State", fsm.ActiveStateName);
        Host.Run(1, 0.25f);
        Near(0, s.value);
        Assert.Equal("Empty", fsm.ActiveStateName);
    }

    [Fact]
    public void GetUiSliderValueRatio_StoresPositionInRangeAsPercent()
    {
        // (15 − 10) / (30 − 10) = 0.25 of the range, stored as the percentage 25.
        var s = NewSlider(10, 30, 15);
        var store = new FsmFloat();
        FsmOn(s.gameObject, new GetUiSliderValueRatio(), a => a.storeValue = store);
        Host.Run(1);
        Near(25, store.Value);
    }

    [Fact]
    public void SetFloatSliderValue_MapsOntoDisplayRange()
    {
        var s = NewSlider(0, 10, 2.5f);
        var store = new FsmFloat();
        // 2.5 is 0.25 of the 0..10 range; mapped onto 20..100 that gives 20 + 0.25 × 80 = 40.
        // everyFrame lets the later move to 10 show up as 100.
        FsmOn(s.gameObject, new SetFloatSliderValue(), a => { a.displayMinValue.Value = 20; a.displayMaxValue.Value = 100; a.storeValue = store; a.everyFrame = true; });
        Host.Run(1);
        Near(40, store.Value);
        s.value = 10;
        Host.Run(1);
        Near(100, store.Value);
    }

    [Fact]
    public void SetFloatSliderValue_EmptySliderRangeStoresDisplayMin()
    {
        var s = NewSlider(5, 5, 5);
        var store = new FsmFloat();
        // min and max are both 5, so the range has no width; the test expects the display minimum,
        // 20.
        FsmOn(s.gameObject, new SetFloatSliderValue(), a => { a.displayMinValue.Value = 20; a.storeValue = store; });
        Host.Run(1);
        Near(20, store.Value);
    }

    [Fact]
    public void SetColorForUISlider_ColoursFillImageOrLogsError()
    {
        var s = NewSlider(0, 1, 0);
        // The fill image is a child of the slider and registered as its fillRect, which is where
        // the colour goes.
        var fill = UI("Fill", s.transform).AddComponent<Image>();
        s.fillRect = fill.rectTransform;
        FsmOn(s.gameObject, new SetColorForUISlider(), a => a.color.Value = Color.red);
        var bare = NewSlider(0, 1, 0);
        // This slider has no fillRect, and the logged error names that field.
        FsmOn(bare.gameObject, new SetColorForUISlider(), null);
        Host.Run(1);
        Assert.Equal(Color.red, fill.color);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.Contains("fillRect"));
    }

    // Image fill

    [Fact]
    public void AddUiImageValueFillAmountForAnimation_AnimatesByAmount()
    {
        var img = UI<Image>();
        img.fillAmount = 0.25f;
        // From 0.25, adding 0.5 gives a target of 0.75; each pair of quarter-second frames covers
        // half the way, so 0.5 and then 0.75 with Done.
        var fsm = FsmOn(img.gameObject, new AddUiImageValueFillAmountForAnimation(), a => { a.amount.Value = 0.5f; a.finishEvent = Ev("Done"); }, "Done");
        Host.Run(2, 0.25f);
        Near(0.5f, img.fillAmount);
        Host.Run(2, 0.25f);
        Near(0.75f, img.fillAmount);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void AddUiImageValueFillAmountForAnimation_TargetClampedToOne()
    {
        var img = UI<Image>();
        img.fillAmount = 0.75f;
        // 0.75 + 0.5 = 1.25 is clamped to 1 before animating: the midpoint after one half-second
        // frame is 0.875, halfway from 0.75 to 1, not 1 as it would be on the way to 1.25.
        FsmOn(img.gameObject, new AddUiImageValueFillAmountForAnimation(), a => a.amount.Value = 0.5f);
        Host.Run(1, 0.5f);
        Near(0.875f, img.fillAmount);
        Host.Run(1, 0.5f);
        Near(1f, img.fillAmount);
    }

    [Fact]
    public void AddUiImageValueFillAmountForAnimationExtend_WrapsAndCarriesLeftover()
    {
        var img = UI<Image>();
        img.fillAmount = 0.75f;
        var count = new FsmInt();
        // From 0.75, adding 0.5 overruns the max of 1 by 0.25. The fill first rises to 1 (0.875
        // midway), the wrap is counted in countValue, then the leftover 0.25 is animated from 0:
        // 0.125 midway and 0.25 at the end, with Done. Each leg takes two quarter-second frames.
        var fsm = FsmOn(img.gameObject, new AddUiImageValueFillAmountForAnimationExtend(), a => { a.amount.Value = 0.5f; a.duration.Value = 0.5f; a.countValue = count; a.countStop.Value = 5; a.finishEvent = Ev("Done"); }, "Done");
        Host.Run(1, 0.25f);
        Near(0.875f, img.fillAmount);
        Host.Run(1, 0.25f);
        Assert.Equal(1, count.Value);
        Host.Run(1, 0.25f);
        Near(0.125f, img.fillAmount);
        Host.Run(1, 0.25f);
        Near(0.25f, img.fillAmount);
        Assert.Equal("Done", fsm.ActiveStateName);

        // An amount that ends exactly on the max wraps once, with nothing left over.
        var exact = UI<Image>();
        exact.fillAmount = 0.5f;
        var wraps = new FsmInt();
        // 0.5 + 0.5 ends exactly on 1, so the count goes to 1 and the fill restarts at 0 with no
        // leftover to animate.
        var again = FsmOn(exact.gameObject, new AddUiImageValueFillAmountForAnimationExtend(), a => { a.amount.Value = 0.5f; a.duration.Value = 0.5f; a.countValue = wraps; a.countStop.Value = 3; a.finishEvent = Ev("Done"); }, "Done");
        Host.Run(4, 0.25f);
        Assert.Equal(1, wraps.Value);
        Near(0f, exact.fillAmount);
        Assert.Equal("Done", again.ActiveStateName);
    }

    [Theory]
    [InlineData(0, 1, "FINISHED", 1f)]     // the wrap reaches countStop: no event, fill left at the max
    [InlineData(0, 0, "FINISHED", 0.75f)]  // already at countStop: ends on entry without animating
    public void AddUiImageValueFillAmountForAnimationExtend_StopsAtCountStop(int start, int stop, string state, float fill)
    {
        var img = UI<Image>();
        img.fillAmount = 0.75f;
        // Both Done and FINISHED are wired, so the state name shows which ending was taken; in
        // both rows FINISHED comes instead of Done once the count reaches countStop.
        var fsm = FsmOn(img.gameObject, new AddUiImageValueFillAmountForAnimationExtend(), a => { a.amount.Value = 0.5f; a.duration.Value = 0.5f; a.countValue.Value = start; a.countStop.Value = stop; a.finishEvent = Ev("Done"); }, "Done", "FINISHED");
        Host.Run(4, 0.25f);
        Assert.Equal(state, fsm.ActiveStateName);
        Near(fill, img.fillAmount);
    }

    [Fact]
    public void SetUiImageValueFillAmountForAnimation_ClampsTargetToMax()
    {
        var img = UI<Image>();
        img.fillAmount = 0;
        // The target 1.5 is clamped to maxValue 0.8: two half-second frames bring the fill to the
        // midpoint 0.4 and one more to 0.8 with Done.
        var fsm = FsmOn(img.gameObject, new SetUiImageValueFillAmountForAnimation(), a => { a.targetValue.Value = 1.5f; a.maxValue.Value = 0.8f; a.finishEvent = Ev("Done"); }, "Done");
        Host.Run(2, 0.5f);
        Near(0.4f, img.fillAmount);
        Host.Run(1, 0.5f);
        Near(0.8f, img.fillAmount);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void SetUiImageValueFillAmountAndIntForAnimation_RunsFullCyclesThenRemainder()
    {
        var img = UI<Image>();
        img.fillAmount = 0;
        var cycles = new FsmInt();
        // The target 2.5 splits into 2 whole cycles, counted into cycleCount with the fill at 1,
        // and a remainder of 0.5 that is then animated from 0, reaching 0.25 midway and 0.5 with
        // Done.
        var fsm = FsmOn(img.gameObject, new SetUiImageValueFillAmountAndIntForAnimation(), a => { a.targetValue.Value = 2.5f; a.durationTime.Value = 0.5f; a.cycleCount = cycles; a.finishEvent = Ev("Done"); }, "Done");
        Host.Run(2, 0.25f);
        Assert.Equal(2, cycles.Value);
        Near(1f, img.fillAmount);
        Host.Run(3, 0.25f);
        Near(0.25f, img.fillAmount);
        Assert.Equal("State", fsm.ActiveStateName);
        Host.Run(1, 0.25f);
        Near(0.5f, img.fillAmount);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void CheckUIImageFillAndAddInt_AddsOncePerReachAndRearmsBelow()
    {
        var img = UI<Image>();
        var total = new FsmInt();
        // A new Image starts full, fill 1, so the first frame counts one; the second frame finds
        // it still full and adds nothing.
        FsmOn(img.gameObject, new CheckUIImageFillAndAddInt(), a => { a.targetInt = total; a.everyFrame = true; });
        Host.Run(2);
        Assert.Equal(1, total.Value);
        // Dropping the fill below 1 rearms the check, so reaching 1 again counts a second time.
        img.fillAmount = 0.5f;
        Host.Run(1);
        img.fillAmount = 1f;
        Host.Run(1);
        Assert.Equal(2, total.Value);
    }

    [Fact]
    public void SetUiImageAmountValue_FillsInStepsWhileHeld()
    {
        var img = UI<Image>();
        // While the button is held each quarter-second frame adds 0.25, giving 0.5 after two
        // frames and the max of 1 after four, where Full is sent.
        var fsm = FsmOn(img.gameObject, new SetUiImageAmountValue(), a => { a.increaseAmount.Value = 1; a.maxValue.Value = 1; a.interval.Value = 0.25f; a.maxValueReachedEvent = Ev("Full"); }, "Full");
        Input.PressMouseButton(0);
        Host.Run(2, 0.25f);
        Near(0.5f, img.fillAmount);
        Host.Run(2, 0.25f);
        Near(1f, img.fillAmount);
        Assert.Equal("Full", fsm.ActiveStateName);
    }

    [Fact]
    public void SetUiImageAmountValue_ReleaseSendsEvent()
    {
        var img = UI<Image>();
        var fsm = FsmOn(img.gameObject, new SetUiImageAmountValue(), a => { a.maxValue.Value = 1; a.interval.Value = 0.25f; a.mouseButtonUpEvent = Ev("Up"); }, "Up");
        Input.PressMouseButton(0);
        Host.Run(1, 0.25f);
        // Releasing the button stops the filling at 0.25 and sends the Up event on the next frame.
        Input.ReleaseMouseButton(0);
        Host.Run(1, 0.25f);
        Near(0.25f, img.fillAmount);
        Assert.Equal("Up", fsm.ActiveStateName);
    }

    // Alpha and colour

    [Fact]
    public void SetAlphaForUiImage_KeepsRgb()
    {
        var img = UI<Image>();
        img.color = Color.red;
        // Red stays red; only alpha changes, to 0.25.
        FsmOn(img.gameObject, new SetAlphaForUiImage(), a => a.alpha.Value = 0.25f);
        Host.Run(1);
        Assert.Equal(new Color(1, 0, 0, 0.25f), img.color);
    }

    [Fact]
    public void SetColorForUiImage_FadesToColour()
    {
        var img = UI<Image>();
        // An Image starts white, so green falls from 1 towards red's 0; 0.5 after the first
        // half-second frame is the midpoint, and the colour is exactly red when the machine
        // finishes.
        var fsm = FsmOn(img.gameObject, new SetColorForUiImage(), a => a.color.Value = Color.red, "FINISHED");
        Host.Run(1, 0.5f);
        Near(0.5f, img.color.g);
        Host.Run(1, 0.5f);
        Assert.Equal(Color.red, img.color);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void SetUiPanelColorForMulti_ColoursEachPanel()
    {
        var p1 = UI<Image>("P1");
        var p2 = UI<Image>("P2");
        var fsm = Fsm(new SetUiPanelColorForMulti(), a =>
        {
            // numberOfPanels bounds the loop; panel i takes colour i.
            a.numberOfPanels.Value = 2;
            a.uiPanels = new[] { Spec(p1.gameObject), Spec(p2.gameObject) };
            a.colors = new FsmColor[] { Color.red, Color.blue };
        }, "FINISHED");
        // A count past the arrays' end colours the panels that they hold and finishes.
        var p3 = UI<Image>("P3");
        var over = Fsm(new SetUiPanelColorForMulti(), a => { a.numberOfPanels.Value = 3; a.uiPanels = new[] { Spec(p3.gameObject) }; a.colors = new FsmColor[] { Color.red }; }, "FINISHED");
        Host.Run(1);
        Assert.Equal(Color.red, p1.color);
        Assert.Equal(Color.blue, p2.color);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
        Assert.Equal(Color.red, p3.color);
        Assert.Equal("FINISHED", over.ActiveStateName);
    }

    [Fact]
    public void SetUiPanelColorForMulti_LengthMismatchLogsAndStays()
    {
        var p1 = UI<Image>("P1");
        // One panel against an empty colour array: the action logs an error and, over two frames,
        // never finishes.
        var fsm = Fsm(new SetUiPanelColorForMulti(), a => { a.uiPanels = new[] { Spec(p1.gameObject) }; a.colors = new FsmColor[0]; }, "FINISHED");
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error);
    }

    /// <summary>
    /// Points an action at a chosen object instead of the machine's owner.
    /// </summary>
    static FsmOwnerDefault Spec(GameObject go) =>
        new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };

    [Fact]
    public void SetAlphaMultiGameObject_SetsAlphaOnEachKind()
    {
        var btnGo = UI("Button");
        var btn = btnGo.AddComponent<Button>();
        var btnImg = btnGo.AddComponent<Image>();
        var text = UI<Text>("Text");
        var s = NewSlider(0, 1, 0);
        var bg = UI("Background", s.transform).AddComponent<Image>();
        var fill = UI("Fill", s.transform).AddComponent<Image>();
        s.fillRect = fill.rectTransform;
        // The list mixes a Button with its Image, an empty entry, a Text and a Slider; the empty
        // entry is passed over and the rest each change by their own rule. For the Button only the
        // normal colour's alpha moves while pressed stays 1, and for the Slider both its
        // background and fill images fade.
        FsmOn(UI(), new SetAlphaMultiGameObject(), a => { a.gameObjects = new FsmGameObject[] { btnGo, new FsmGameObject(), text.gameObject, s.gameObject }; a.alpha.Value = 0.5f; });
        Host.Run(1);
        Near(0.5f, btn.colors.normalColor.a);
        Near(1f, btn.colors.pressedColor.a);
        Near(0.5f, btnImg.color.a);
        Near(0.5f, text.color.a);
        Near(0.5f, bg.color.a);
        Near(0.5f, fill.color.a);
    }

    [Fact]
    public void ChangeAlphaForGameObject_FadesActiveChildrenThenSendsEvent()
    {
        var root = UI("Root");
        var img = root.AddComponent<Image>();
        var text = UI("Label", root.transform).AddComponent<Text>();
        var hidden = UI("Hidden", root.transform);
        var hiddenImg = hidden.AddComponent<Image>();
        hiddenImg.color = WithAlpha(0.3f);
        hidden.SetActive(false);
        // Only the finish event is set, so the defaults drive the fade; the root's Image and the
        // active Text child move together, reaching 0.5 after the first half-second frame.
        var fsm = FsmOn(root, new ChangeAlphaForGameObject(), a => a.finishEvent = Ev("Done"), "Done");
        Host.Run(1, 0.5f);
        Near(0.5f, img.color.a);
        Near(0.5f, text.color.a);
        Host.Run(1, 0.5f);
        // After one second the fade is still running; the event comes only on the third frame.
        Assert.Equal("State", fsm.ActiveStateName);
        Host.Run(1, 0.5f);
        Near(1f, text.color.a);
        // The inactive child's image keeps its 0.3 alpha, so only active children are changed.
        Near(0.3f, hiddenImg.color.a);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void ChangeAlphaForUiImage_PulsesBetweenMinAndMax()
    {
        var img = UI<Image>();
        // With defaults the alpha swings: 0.5 after two half-second frames, 1 after three, back to
        // 0.5 after four.
        FsmOn(img.gameObject, new ChangeAlphaForUiImage(), null);
        Host.Run(2, 0.5f);
        Near(0.5f, img.color.a);
        Host.Run(1, 0.5f);
        Near(1f, img.color.a);
        Host.Run(1, 0.5f);
        Near(0.5f, img.color.a);
    }

    [Fact]
    public void ChangeAlphaForUiImage_WithoutEveryFrameSetsMaxAndFinishes()
    {
        var img = UI<Image>();
        // Without everyFrame the action sets the alpha straight to maxAlpha, 0.8, and finishes in
        // the same frame.
        var fsm = FsmOn(img.gameObject, new ChangeAlphaForUiImage(), a => { a.maxAlpha.Value = 0.8f; a.everyFrame.Value = false; }, "FINISHED");
        Host.Run(1);
        Near(0.8f, img.color.a);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void ChangeAlphaForUiImage_WithoutImageFinishes()
    {
        // The object carries no Image, and the action finishes instead of waiting.
        var fsm = FsmOn(UI(), new ChangeAlphaForUiImage(), null, "FINISHED");
        Host.Run(2);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void ChangeAlphaValueForGameObjectAnimation_RisesHoldsFallsThenSendsEvent()
    {
        var root = UI("Root");
        var img = root.AddComponent<Image>();
        var text = UI("Label", root.transform).AddComponent<Text>();
        // With totalTime 3 the alpha rises to 1, holds, then falls: 0.5 at 0.5 s, 1 at 2 s, 0.5 at
        // 2.5 s and 0 with Done at 3.5 s.
        var fsm = FsmOn(root, new ChangeAlphaValueForGameObjectAnimation(), a => { a.totalTime.Value = 3; a.finishEvent = Ev("Done"); }, "Done");
        Host.Run(1, 0.5f);
        Near(0.5f, img.color.a);
        Host.Run(3, 0.5f);
        Near(1f, text.color.a);
        Host.Run(1, 0.5f);
        Near(0.5f, text.color.a);
        Host.Run(2, 0.5f);
        Near(0f, img.color.a);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void ChangeAlphaValueForGameObjectAnimationTime_LoopsZeroOneZero()
    {
        var img = UI<Image>();
        // The target comes from targetGameObject rather than an owner. The alpha climbs 0.5 per
        // half second to 1, falls back to 0 and starts climbing again: 0.5, 1, 0 and 0.5 at 0.5,
        // 1, 2 and 2.5 seconds.
        Fsm(new ChangeAlphaValueForGameObjectAnimationTime(), a => a.targetGameObject.Value = img.gameObject);
        Host.Run(1, 0.5f);
        Near(0.5f, img.color.a);
        Host.Run(1, 0.5f);
        Near(1f, img.color.a);
        Host.Run(2, 0.5f);
        Near(0f, img.color.a);
        Host.Run(1, 0.5f);
        Near(0.5f, img.color.a);
    }

    [Fact]
    public void ChangeAlphaValueForUiImageAnimation_UpThenDownThenEvent()
    {
        var img = UI<Image>();
        // Rises to 1 within two half-second frames, then falls 0.25 per frame, 0.75 after the
        // third, and reaches 0 with Done within four more.
        var fsm = FsmOn(img.gameObject, new ChangeAlphaValueForUiImageAnimation(), a => a.finishEvent = Ev("Done"), "Done");
        Host.Run(2, 0.5f);
        Near(1f, img.color.a);
        Host.Run(1, 0.5f);
        Near(0.75f, img.color.a);
        Host.Run(4, 0.5f);
        Near(0f, img.color.a);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void AnimateUIImage_GrowsAndFadesOut()
    {
        var img = UI<Image>();
        // Scale and alpha move together from 1: after half a second scale 2 and alpha 0.5, both
        // halfway; after one second scale 3, alpha 0 and FINISHED.
        var fsm = FsmOn(img.gameObject, new AnimateUIImage(), a => a.targetScale.Value = new Vector3(3, 3, 3), "FINISHED");
        Host.Run(1, 0.5f);
        Near(2f, img.transform.localScale.x);
        Near(0.5f, img.color.a);
        Host.Run(1, 0.5f);
        Near(3f, img.transform.localScale.y);
        Near(0f, img.color.a);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void SetAlphaUiAndImageAndText_FadesGroupAndChildrenFromGroupAlpha()
    {
        var root = UI("Panel");
        var group = root.AddComponent<CanvasGroup>();
        var img = UI("Icon", root.transform).AddComponent<Image>();
        img.color = WithAlpha(0.2f);
        // Children take their alpha from the CanvasGroup rather than their own: the icon starts at
        // 0.2 but shows the group's 1 after the first frame, then 0.5 and 0 alongside the group.
        var fsm = FsmOn(root, new SetAlphaUiAndImageAndText(), null, "FINISHED");
        Host.Run(1, 0.5f);
        Near(1f, img.color.a);
        Host.Run(1, 0.5f);
        Near(0.5f, group.alpha);
        Near(0.5f, img.color.a);
        Host.Run(1, 0.5f);
        Near(0f, group.alpha);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void SetAlphaUiPanelForTime_PeaksAtVertexAndReturnsToStart()
    {
        var img = UI<Image>();
        // Defaults give a rise from 0 to a peak of 1 at the midpoint and back: 0.5, 1, 0.5 and 0
        // at each quarter second.
        var fsm = FsmOn(img.gameObject, new SetAlphaUiPanelForTime(), null, "FINISHED");
        Host.Run(1, 0.25f);
        Near(0.5f, img.color.a);
        Host.Run(1, 0.25f);
        Near(1f, img.color.a);
        Host.Run(1, 0.25f);
        Near(0.5f, img.color.a);
        Host.Run(1, 0.25f);
        Near(0f, img.color.a);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void SetTextAlphaValue_PeaksAtVertexAndReturnsToStart()
    {
        var text = UI<Text>();
        // The climb from 0.2 peaks at 1 at vertexTime 1 s, so halfway, at 0.5 s, it reads 0.2 +
        // 0.5 × 0.8 = 0.6. The fall mirrors it, giving 0.6 at 1.5 s and 0.2 with FINISHED at 2 s.
        var fsm = FsmOn(text.gameObject, new SetTextAlphaValue(), a => { a.startAlpha.Value = 0.2f; a.totalTime.Value = 2; a.vertexTime.Value = 1; }, "FINISHED");
        Host.Run(1, 0.5f);
        Near(0.6f, text.color.a);
        Host.Run(2, 0.5f);
        Near(0.6f, text.color.a);
        Host.Run(1, 0.5f);
        Near(0.2f, text.color.a);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void SetAlphaUiTextForTime_FadesEveryTextFromFirstAndSendsEvent()
    {
        var root = UI("Root");
        var t1 = UI("A", root.transform).AddComponent<Text>();
        var t2 = UI("B", root.transform).AddComponent<Text>();
        t2.color = WithAlpha(0.1f);
        // Every Text under the root starts from the first text's alpha, 1: B's own 0.1 is ignored,
        // so it reads 0.5 midway and both reach 0 with Done.
        var fsm = FsmOn(root, new SetAlphaUiTextForTime(), a => { a.finalAlpha.Value = 0; a.everyFrame = true; a.finishedEvent = Ev("Done"); }, "Done");
        Host.Run(1, 0.5f);
        Near(0.5f, t2.color.a);
        Host.Run(1, 0.5f);
        Near(0f, t1.color.a);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void SetAlphaUiTextForTime_WithoutEveryFrameFadesOverDurationThenSendsEvent()
    {
        var text = UI<Text>();
        // Without everyFrame the fade still runs over its duration; with both Done and FINISHED
        // wired, the state shows that Done is the event sent.
        var fsm = FsmOn(text.gameObject, new SetAlphaUiTextForTime(), a => { a.finalAlpha.Value = 0; a.finishedEvent = Ev("Done"); }, "Done", "FINISHED");
        Host.Run(1, 0.5f);
        Near(0.5f, text.color.a);
        Assert.Equal("State", fsm.ActiveStateName);
        Host.Run(1, 0.5f);
        Near(0f, text.color.a);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void SetUiPanelAlphaForTime_FadesGroupFromZero()
    {
        var group = UI<CanvasGroup>();
        group.alpha = 0.7f;
        // The fade starts from 0, not from the group's 0.7: the midpoint 0.4 is half of 0.8.
        var fsm = FsmOn(group.gameObject, new SetUiPanelAlphaForTime(), a => a.targetAlpha.Value = 0.8f, "FINISHED");
        Host.Run(1, 0.5f);
        Near(0.4f, group.alpha);
        Host.Run(1, 0.5f);
        Near(0.8f, group.alpha);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    // Scale

    [Fact]
    public void SetScaleForRawImage_ScalesInRealTimeWhilePaused()
    {
        var raw = UI<RawImage>();
        // Time.timeScale is 0, so the scaling must follow unscaled time: 1.5 after two half-second
        // frames and 2 with Done after three.
        Time.timeScale = 0;
        var fsm = FsmOn(raw.gameObject, new SetScaleForRawImage(), a => { a.newScale.Value = new Vector3(2, 2, 2); a.finishedEvent = Ev("Done"); }, "Done");
        Host.Run(2, 0.5f);
        Near(1.5f, raw.rectTransform.localScale.x);
        Host.Run(1, 0.5f);
        Near(2f, raw.rectTransform.localScale.z);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void SetUiTextScaleForTime_ScalesToFinal()
    {
        var text = UI<Text>();
        // Each axis goes to its own target: x reads 1.5, halfway to 2, and y reaches 3 at the end.
        var fsm = FsmOn(text.gameObject, new SetUiTextScaleForTime(), a => a.finalScale.Value = new Vector3(2, 3, 1), "FINISHED");
        Host.Run(1, 0.5f);
        Near(1.5f, text.transform.localScale.x);
        Host.Run(1, 0.5f);
        Near(3f, text.transform.localScale.y);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    // Text

    [Fact]
    public void AnimateUITextValue_CountsToTarget()
    {
        var text = UI<Text>();
        // The number counts up from 0 as a whole number: 25 after a quarter second, 100 with Done
        // after one second.
        var fsm = FsmOn(text.gameObject, new AnimateUITextValue(), a => { a.targetValue.Value = 100; a.finishEvent = Ev("Done"); }, "Done");
        Host.Run(1, 0.25f);
        Assert.Equal("25", text.text);
        Host.Run(3, 0.25f);
        Assert.Equal("100", text.text);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void GetStringValueForGameObject_CopiesText()
    {
        var text = UI<Text>();
        text.text = "hello";
        var store = new FsmString();
        FsmOn(text.gameObject, new GetStringValueForGameObject(), a => a.storeString = store);
        Host.Run(1);
        Assert.Equal("hello", store.Value);
    }

    [Fact]
    public void SetFPSValueForUiText_WritesRateEveryHalfSecond()
    {
        var text = UI<Text>();
        // Frames of 0.125 s give 8 frames per second, written with one decimal as "8.0"; the text
        // stays empty through the first two frames.
        FsmOn(text.gameObject, new SetFPSValueForUiText(), a => a.everyFrame = true);
        Host.Run(2, 0.125f);
        Assert.Equal("", text.text);
        Host.Run(1, 0.125f);
        Assert.Equal("8.0", text.text);
    }

    [Fact]
    public void SetGameObjectForChildObjectToStringText_WritesGrandchildText()
    {
        var root = UI("Root");
        var text = UI("Label", UI("Panel", root.transform).transform).AddComponent<Text>();
        // Panel is a child of the owner and Label a child of Panel; the new text goes onto Label's
        // Text.
        FsmOn(root, new SetGameObjectForChildObjectToStringText(), a => { a.childObjectName.Value = "Panel"; a.textObjectName.Value = "Label"; a.newText.Value = "Hi"; });
        // This owner has no Panel child, so a warning is logged and nothing is written.
        FsmOn(UI(), new SetGameObjectForChildObjectToStringText(), a => { a.childObjectName.Value = "Panel"; a.newText.Value = "x"; });
        Host.Run(1);
        Assert.Equal("Hi", text.text);
        Assert.Contains(Debug.messages, m => m.type == LogType.Warning && m.message.Contains("Child GameObject not found"));
    }

    // Buttons and toggles

    [Fact]
    public void SetButtonInteractable_RestoresOnExit()
    {
        var btn = UI<Button>();
        // With resetOnExit the machine stays in State instead of finishing, and leaving through
        // Leave puts interactable back to its earlier true.
        var fsm = FsmOn(btn.gameObject, new SetButtonInteractable(), a => { a.interactable.Value = false; a.resetOnExit.Value = true; }, "Leave", "FINISHED");
        Host.Run(1);
        Assert.False(btn.interactable);
        Assert.Equal("State", fsm.ActiveStateName);
        fsm.SendEvent("Leave");
        Assert.True(btn.interactable);
    }

    [Fact]
    public void SetButtonInteractable_WithoutResetFinishesAndKeepsValue()
    {
        var btn = UI<Button>();
        // Without resetOnExit the action finishes at once and interactable stays false.
        var fsm = FsmOn(btn.gameObject, new SetButtonInteractable(), a => a.interactable.Value = false, "FINISHED");
        Host.Run(1);
        Assert.False(btn.interactable);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void SetUiButtonTexture2D_PutsSpriteOfWholeTextureOnImage()
    {
        var btn = UI<Button>();
        btn.image = btn.gameObject.AddComponent<Image>();
        var tex = new Texture2D(4, 2);
        // The sprite covers the whole 4 by 2 texture, rect (0, 0, 4, 2).
        FsmOn(btn.gameObject, new SetUiButtonTexture2D(), a => a.image.Value = tex);
        Host.Run(1);
        Assert.Same(tex, btn.image.sprite.texture);
        Assert.Equal(new Rect(0, 0, 4, 2), btn.image.sprite.rect);
    }

    [Fact]
    public void SetUiToggleTrueOrFalse_SetsPairsAndSkipsPastArrays()
    {
        var t1 = UI<Toggle>("T1");
        var t2 = UI<Toggle>("T2");
        t2.isOn = true;
        // boolCount is 3 while both arrays hold two entries: the pairs set t1 on and t2 off, and
        // index 2 is skipped.
        Fsm(new SetUiToggleTrueOrFalse(), a => { a.boolCount.Value = 3; a.boolVariables = new FsmBool[] { true, false }; a.uiToggles = new[] { t1, t2 }; });
        Host.Run(1);
        Assert.True(t1.isOn);
        Assert.False(t2.isOn);
    }

    [Fact]
    public void SetOptionScritableobjectDataForBoolandToggle_SetsToggleFromField()
    {
        var toggle = UI<Toggle>();
        var options = ScriptableObject.CreateInstance<OptionData>();
        options.full = true;
        // variableName picks the OptionData field by name; the bool field full turns the toggle
        // on.
        var fsm = Fsm(new SetOptionScritableobjectDataForBoolandToggle(), a => { a.optionData = options; a.variableName.Value = "full"; a.targetToggle.Value = toggle.gameObject; }, "FINISHED");
        Host.Run(1);
        Assert.True(toggle.isOn);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Theory]
    [InlineData("bgm")]      // a float field
    [InlineData("missing")]  // no such field
    public void SetOptionScritableobjectDataForBoolandToggle_SendsErrorEvent(string name)
    {
        var toggle = UI<Toggle>();
        // A float field and a name with no field both end in errorEvent rather than FINISHED.
        var fsm = Fsm(new SetOptionScritableobjectDataForBoolandToggle(), a => { a.optionData = ScriptableObject.CreateInstance<OptionData>(); a.variableName.Value = name; a.targetToggle.Value = toggle.gameObject; a.errorEvent = Ev("Error"); }, "Error");
        Host.Run(1);
        Assert.Equal("Error", fsm.ActiveStateName);
    }

    // Components

    [Fact]
    public void TypewriterEffect_TypesOneCharacterPerIntervalAndStopShowsAll()
    {
        var go = UI();
        var tw = go.AddComponent<TypewriterEffect>();
        tw.dialogueTextUI = go.AddComponent<Text>();
        tw.typingSpeed = 0.25f;
        // The first character shows at once, before any frame; each 0.25 s adds one more.
        tw.StartTypewriterEffect("abcd");
        Assert.Equal("a", tw.dialogueTextUI.text);
        Host.Run(1, 0.25f);
        Assert.Equal("ab", tw.dialogueTextUI.text);
        Assert.True(tw.IsTyping());
        // Stopping brings up the whole string, and two frames later typing has ended.
        tw.StopTypewriterEffect();
        Host.Run(2, 0.25f);
        Assert.Equal("abcd", tw.dialogueTextUI.text);
        Assert.False(tw.IsTyping());
    }

    [Fact]
    public void TypewriterEffect_PrefersTmpTextAndEndsTyping()
    {
        var go = UI();
        var tw = go.AddComponent<TypewriterEffect>();
        tw.dialogueTextUI = go.AddComponent<Text>();
        tw.dialogueTextTMP = go.AddComponent<TextMeshProUGUI>();
        tw.typingSpeed = 0.25f;
        // With both a Text and a TextMeshProUGUI set, only the TMP one receives characters: "a" at
        // the start, then b and c over two frames. Typing ends only on the frame after the last
        // character, and the Text stays empty.
        tw.StartTypewriterEffect("abc");
        Host.Run(2, 0.25f);
        Assert.Equal("abc", tw.dialogueTextTMP.text);
        Assert.True(tw.IsTyping());
        Host.Run(1, 0.25f);
        Assert.False(tw.IsTyping());
        Assert.Equal("", tw.dialogueTextUI.text);
    }

    [Fact]
    public void UIActiveController_HidesAtStartShowsOnCallHidesOnClick()
    {
        var img = UI<Image>("Popup");
        var go = new GameObject("Controller");
        // The controller object starts inactive so targetImage can be set first; the image is
        // hidden as soon as the object activates, before any frame runs.
        go.SetActive(false);
        var c = go.AddComponent<UIActiveController>();
        c.targetImage = img;
        go.SetActive(true);
        Assert.False(img.gameObject.activeSelf);
        // The call shows the image by the next frame, and a mouse press hides it again.
        c.ActivateImage();
        Host.Run(1);
        Assert.True(img.gameObject.activeSelf);
        Input.PressMouseButton(0);
        Host.Run(1);
        Assert.False(img.gameObject.activeSelf);
    }
}
