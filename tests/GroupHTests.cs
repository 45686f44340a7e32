/*
 * Tests for PlayMaker animator actions, Timeline tracks and clips, and a click-driven cutscene
 * pause controller. Each test builds GameObjects and components, attaches one action through FsmOn
 * or binds a track through a PlayableDirector, then advances the host with Host.Run and checks
 * animator states, colours, positions, sprites or director time. Timeline tests pass 0.1 s as
 * Host.Run's second argument, so each run's frame count maps straight to a playhead time.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;

public class AnimatorActionTests : HostTest
{
    /// <summary>
    /// Adds an Animator and creates each named Bool parameter already set to true, so a test can
    /// see which ones an action clears.
    /// </summary>
    static Animator Animator(GameObject go, params string[] bools)
    {
        var animator = go.AddComponent<Animator>();
        foreach (var name in bools)
        {
            animator.AddParameter(name, AnimatorControllerParameterType.Bool);
            animator.SetBool(name, true);
        }
        return animator;
    }

    [Fact]
    public void PlayRandomAnimCanPickEveryNameAndNothingWithoutCount()
    {
        // A fixed seed makes the random picks of the twenty dancers repeat from run to run, so
        // both names showing up is reproducible.
        Random.InitState(7);
        var animators = new List<Animator>();
        for (int i = 0; i < 20; i++)
        {
            var go = new GameObject("Dancer");
            animators.Add(Animator(go));
            FsmOn(go, new PlayRandomAnim(), a => a.animationNames = new FsmString[] { "Idle", "Wave" });
        }
        var idle = new GameObject("Idle");
        var still = Animator(idle);
        // With numAnimations set to 0, the action is expected to play nothing even though a name
        // is available.
        FsmOn(idle, new PlayRandomAnim(), a => { a.animationNames = new FsmString[] { "Wave" }; a.numAnimations.Value = 0; });
        Host.Run(1);
        Assert.All(animators, a => Assert.True(a.GetCurrentAnimatorStateInfo(0).IsName("Idle") || a.GetCurrentAnimatorStateInfo(0).IsName("Wave")));
        Assert.Contains(animators, a => a.GetCurrentAnimatorStateInfo(0).IsName("Wave"));
        Assert.Contains(animators, a => a.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        // The animator that had numAnimations at 0 must not have entered the only listed state.
        Assert.False(still.GetCurrentAnimatorStateInfo(0).IsName("Wave"));
    }

    [Fact]
    public void SetAnimatorParametersToFalseKeepsTheNamedBoolOnly()
    {
        var go = new GameObject("Owner");
        var animator = Animator(go, "Walk", "Run", "Sit");
        // A Float parameter among the Bools checks that the action skips other parameter types
        // without logging a warning.
        animator.AddParameter("Speed", AnimatorControllerParameterType.Float);
        var fsm = FsmOn(go, new SetAnimatorParametersToFalse(), a => a.parameterName.Value = "Sit", "FINISHED");
        Host.Run(1);
        // Every Bool except the named one ends false, and the action then finishes.
        Assert.False(animator.GetBool("Walk") || animator.GetBool("Run"));
        Assert.True(animator.GetBool("Sit"));
        Assert.Equal("FINISHED", fsm.ActiveStateName);
        Assert.DoesNotContain(Debug.messages, m => m.type == LogType.Warning);
    }

    [Fact]
    public void SetRandomAnimatorBoolSetsOneEnabledTrueAndLeavesDisabledAlone()
    {
        var go = new GameObject("Owner");
        var animator = Animator(go, "Walk", "Run", "Sit");
        FsmOn(go, new SetRandomAnimatorBool(), a =>
        {
            a.boolParameters = new FsmString[] { "Walk", "Run", "Sit" };
            a.isEnabled = new FsmBool[] { true, true, false };
        });
        Host.Run(1);
        // The XOR holds only when exactly one of the two enabled Bools is true, so the action
        // cleared the other.
        Assert.True(animator.GetBool("Walk") ^ animator.GetBool("Run"));
        // Sit is disabled, so it keeps the true it was seeded with.
        Assert.True(animator.GetBool("Sit"));
    }
}

public class TimelineTests : HostTest
{
    /// <summary>
    /// Creates a clip on the track with the given start and duration and returns its asset, whose
    /// template the tests then edit.
    /// </summary>
    static T Clip<T>(TrackAsset track, double start, double duration) where T : PlayableAsset
    {
        var clip = track.CreateClip<T>();
        clip.start = start;
        clip.duration = duration;
        return (T)clip.asset;
    }

    static PlayableDirector Director(TimelineAsset timeline)
    {
        var director = new GameObject("Director").AddComponent<PlayableDirector>();
        director.playableAsset = timeline;
        return director;
    }

    [Fact]
    public void UITransparencyChangerFadesEveryGraphicUnderTheBinding()
    {
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        var track = timeline.CreateTrack<UITransparencyChangerTrack>("Fade");
        var fade = Clip<UITransparencyChangerClip>(track, 1, 2);
        fade.template.endAlpha = 0f;
        var panel = new GameObject("Panel");
        var image = panel.AddComponent<Image>();
        var director = Director(timeline);
        director.SetGenericBinding(track, panel);
        director.Play();
        Host.Run(5, 0.1f); // before the clip: the mixer takes the Graphics under the panel, the image alone
        var label = new GameObject("Label").AddComponent<Text>();
        label.transform.SetParent(panel.transform);
        Host.Run(10, 0.1f);
        // Five and then ten steps of 0.1 s put the playhead at 1.5 s, a quarter of the way into
        // the 1 to 3 s clip, so alpha = 1 + 0.25 × (0 − 1) = 0.75.
        Assert.Equal(0.75f, image.color.a, 3);
        Assert.Equal(0.75f, label.color.a, 3); // faded by the clip's behaviour alone
        // Playing the clip leaves the template's startAlpha at 1.
        Assert.Equal(1f, fade.template.startAlpha);
    }

    [Fact]
    public void UITransparencyMixerAveragesOverlappingClipsByWeight()
    {
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        var track = timeline.CreateTrack<UITransparencyChangerTrack>("Fade");
        Clip<UITransparencyChangerClip>(track, 0, 2).template.endAlpha = 1f;
        var clear = Clip<UITransparencyChangerClip>(track, 1, 2).template;
        clear.startAlpha = 0f;
        var image = new GameObject("Panel").AddComponent<Image>();
        var director = Director(timeline);
        director.SetGenericBinding(track, image.gameObject);
        director.Play();
        var alphas = new List<float>();
        for (int i = 0; i < 3; i++)
        {
            // Five frames, then ten more twice, sample the playhead at 0.5, 1.5 and 2.5 s. That is
            // before the overlap, in the middle of it, and after the first clip ends.
            Host.Run(i == 0 ? 5 : 10, 0.1f);
            alphas.Add(image.color.a);
        }
        Assert.Equal(new[] { 1f, 0.5f, 0f }, alphas.ToArray());
    }

    [Fact]
    public void TransformTweenMovesTheBoundTransformAlongItsClip()
    {
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        var track = timeline.CreateTrack<TransformTweenTrack>("Move");
        var tween = Clip<TransformTweenClip>(track, 1, 2).template;
        tween.startPosition = new Vector3(0, 2, 0);
        tween.endPosition = new Vector3(10, 2, 0);
        var cube = new GameObject("Cube");
        var director = Director(timeline);
        director.SetGenericBinding(track, cube.transform);
        director.Play();
        Host.Run(5, 0.1f);
        // At 0.5 s the clip has not started, so the cube is still at the origin.
        Assert.Equal(Vector3.zero, cube.transform.position);
        Host.Run(10, 0.1f);
        // At 1.5 s the playhead is a quarter into the 1 to 3 s clip: x = 0 + 0.25 × 10 = 2.5, and
        // y stays 2.
        Assert.Equal(new Vector3(2.5f, 2, 0), cube.transform.position);
    }

    [Fact]
    public void UIImageSwitcherSwapsWhileItsClipPlaysAndGivesTheFirstBack()
    {
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        var track = timeline.CreateTrack<UIImageSwitcherTrack>("Portrait");
        var swap = Clip<UIImageSwitcherPlayableAsset>(track, 0.5, 1);
        swap.sprite = new Sprite();
        // The Image is reached through this exposed name, which the director resolves once
        // SetReferenceValue is called below.
        swap.image.exposedName = "portrait";
        var first = new Sprite();
        var image = new GameObject("Portrait").AddComponent<Image>();
        image.sprite = first;
        var director = Director(timeline);
        director.SetReferenceValue("portrait", image);
        director.Play();
        // At 0.3 s the 0.5 to 1.5 s clip has not begun, so the original sprite remains.
        Host.Run(3, 0.1f);
        Assert.Same(first, image.sprite);
        Host.Run(4, 0.1f);
        Assert.Same(swap.sprite, image.sprite);
        // Pausing the director restores the original sprite at once, with no extra frame.
        director.Pause();
        Assert.Same(first, image.sprite);
        director.Play();
        Host.Run(1, 0.1f);
        Assert.Same(swap.sprite, image.sprite);
        // At 1.6 s the clip is over and the first sprite is back.
        Host.Run(8, 0.1f);
        Assert.Same(first, image.sprite);
    }

    [Fact]
    public void SetTimelineSpeedChangesHowFastTheDirectorPlays()
    {
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        // The marker at 10 s gives the timeline a length, so these few frames never reach its end.
        timeline.CreateTrack<MarkerTrack>("Signals").CreateMarker<SignalEmitter>(10);
        var director = Director(timeline);
        director.Play();
        var fsm = FsmOn(director.gameObject, new SetTimelineSpeed(), a => a.playbackSpeed.Value = 2f, "FINISHED");
        Host.Run(10);
        // Ten frames of 0.02 s at double speed move the playhead to 10 × 0.02 × 2 = 0.4 s.
        Assert.Equal(0.4, director.time, 4);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
        var idle = Director(timeline); // not played yet: the speed holds once it plays
        FsmOn(idle.gameObject, new SetTimelineSpeed(), a => a.playbackSpeed.Value = 2f);
        Host.Run(1);
        idle.Play();
        Host.Run(5);
        // The speed set before Play still applies: 5 × 0.02 × 2 = 0.2 s.
        Assert.Equal(0.2, idle.time, 4);
    }
}

public class TimelinePauseControllerTests : HostTest
{
    PlayableDirector director;
    TextMeshProUGUI text;
    TimelinePauseController controller;

    // A 5 s cutscene (an unbound tween clip) with signals at 1 and 3, and its typed dialogue line.
    void Cutscene()
    {
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        timeline.CreateTrack<TransformTweenTrack>("Pad").CreateClip<TransformTweenClip>();
        var signals = timeline.CreateTrack<MarkerTrack>("Signals");
        // The signals are added out of time order, so the controller must find the next one by
        // time and not by marker order.
        signals.CreateMarker<SignalEmitter>(3);
        signals.CreateMarker<SignalEmitter>(1);
        director = new GameObject("Cutscene").AddComponent<PlayableDirector>();
        director.playableAsset = timeline;
        text = new GameObject("Dialogue").AddComponent<TextMeshProUGUI>();
        text.text = "Hello";
        var typewriter = text.gameObject.AddComponent<TypewriterEffect>();
        typewriter.dialogueTextTMP = text;
        controller = director.gameObject.AddComponent<TimelinePauseController>();
        controller.typewriterEffect = typewriter;
        controller.dialogueText = text;
        director.Play();
    }

    /// <summary>
    /// The press lasts one frame, which also advances the director by 0.02 s after the controller
    /// reacts.
    /// </summary>
    static void Click()
    {
        Input.PressMouseButton(0);
        Host.Run(1);
        Input.ReleaseMouseButton(0);
    }

    [Fact]
    public void ClickWhilePlayingJumpsToTheNextSignalAndRetypesTheLine()
    {
        Cutscene();
        Host.Run(1);
        Click();
        // From 0.02 s the click jumps to the signal at 1 s, and the click's frame adds 0.02. The
        // line then restarts typing from its first letter.
        Assert.Equal(1.02, director.time, 4);
        Assert.Equal("H", text.text);
        Host.Run(15);
        Assert.Equal("Hello", text.text);
    }

    [Fact]
    public void NextSignalIsStrictlyAfterNowAndNoneLeavesTheTime()
    {
        Cutscene();
        director.time = 1;
        Click();
        // At exactly 1 s the signal at 1 is not "next", so the jump goes to 3, plus one frame.
        Assert.Equal(3.02, director.time, 4);
        director.time = 3;
        Click();
        // No signal lies after 3 s, so the time is left alone and only the frame's 0.02 is added.
        Assert.Equal(3.02, director.time, 4);
    }

    [Fact]
    public void TypewriterRestartedMidLineTypesTheNewLineAloneAtItsSpeed()
    {
        var line = new GameObject("Dialogue").AddComponent<TextMeshProUGUI>();
        var typewriter = line.gameObject.AddComponent<TypewriterEffect>();
        typewriter.dialogueTextTMP = line;
        typewriter.StartTypewriterEffect("Hello");
        Host.Run(4);
        // Restarting mid-line drops the partly typed "Hello", and the new line starts typing from
        // its first character.
        typewriter.StartTypewriterEffect("World");
        Host.Run(6);
        Assert.Equal("Wor", line.text);
    }

    [Fact]
    public void TogglePausePausesAndAClickWhilePausedOnlyResumes()
    {
        Cutscene();
        Host.Run(1);
        controller.TogglePause();
        Host.Run(5);
        Assert.Equal(PlayState.Paused, director.state);
        // While paused, five frames leave the time at the 0.02 s reached before the pause.
        Assert.Equal(0.02, director.time, 4);
        Click();
        Assert.Equal(PlayState.Playing, director.state);
        // The click only resumes playback: one frame moves time to 0.04 s, with no jump to a
        // signal and no retyping.
        Assert.Equal(0.04, director.time, 4);
        Assert.Equal("Hello", text.text);
        controller.TogglePause();
        Assert.Equal(PlayState.Paused, director.state);
    }
}
