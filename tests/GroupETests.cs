/*
 * Exercises the audio actions and components: each test builds a state machine around one action
 * with Fsm or FsmOn, sets the action's fields in the lambda, runs frames with Host.Run, then
 * checks the AudioSource's clip, volume and playback and the FSM's active state. Clip, Target and
 * Source build the clips, owner references and pre-made sources the tests share. The expected
 * volumes and timings assume each frame run by Host.Run advances time by 0.02 s. Fades are linear,
 * so after t seconds of a fade lasting T the volume is the target times t / T, or one minus that
 * for a fade-out.
 */
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;
using Xunit;

// Group E: audio.
public class GroupETests : HostTest
{
    // A clip of that many milliseconds.
    static AudioClip Clip(string name, int ms) => AudioClip.Create(name, ms, 1, 1000, false);

    /// <summary>
    /// Wraps a GameObject so the action drives that object instead of the FSM's own owner.
    /// </summary>
    static FsmOwnerDefault Target(GameObject go) =>
        new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };

    /// <summary>
    /// Adds a source with a preset clip and volume; passing a null clip leaves the action under
    /// test to assign the clip itself.
    /// </summary>
    static AudioSource Source(GameObject go, AudioClip clip, float volume = 1f)
    {
        var s = go.AddComponent<AudioSource>();
        s.clip = clip;
        s.volume = volume;
        return s;
    }

    [Fact]
    public void AudioPlayAdvanceFadesOutFromEntryThenStopsAndSends()
    {
        // The trailing argument names the event that the test detects through ActiveStateName once
        // the action sends it.
        var fsm = Fsm(new AudioPlayAdvance(), a =>
        {
            a.audioClip.Value = Clip("a", 1000);
            a.volume = 0.8f; a.everyFrame = true;
            a.fadeOut = true; a.fadeOutTime = 0.09f;
            a.sendEvent = true; a.eventToSend = Ev("STOPPED");
        }, "STOPPED");
        Host.Run(2);
        var src = fsm.GetComponent<AudioSource>();
        Assert.True(src.isPlaying);
        // After two frames, 0.04 s of the 0.09 s fade have passed: 0.8 × (1 − 0.444) ≈ 0.444,
        // compared to three decimals.
        Assert.Equal(0.8f * (1f - 0.04f / 0.09f), src.volume, 3);
        // Five frames in all are 0.10 s, past the 0.09 s fade, so the source stops and STOPPED is
        // sent.
        Host.Run(3);
        Assert.Equal("STOPPED", fsm.ActiveStateName);
        Assert.False(src.isPlaying);
    }

    [Fact]
    public void AudioPlayAdvanceFadesOutWithoutEveryFrameThenFinishes()
    {
        var fsm = Fsm(new AudioPlayAdvance(), a =>
        {
            a.audioClip.Value = Clip("a", 1000);
            a.volume = 0.8f; a.fadeOut = true; a.fadeOutTime = 0.09f;
        }, "FINISHED");
        Host.Run(2);
        var src = fsm.GetComponent<AudioSource>();
        // Without everyFrame the state is still held while the fade runs, so FINISHED must not
        // arrive early.
        Assert.Equal("State", fsm.ActiveStateName);
        Assert.Equal(0.8f * (1f - 0.04f / 0.09f), src.volume, 3);
        // Six frames in all are 0.12 s, well past the fade, so playback ends and FINISHED follows.
        Host.Run(4);
        Assert.False(src.isPlaying);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void AudioPlayAdvanceEveryFrameStaysStoppedAfterTheFade()
    {
        var fsm = Fsm(new AudioPlayAdvance(), a =>
        {
            a.audioClip.Value = Clip("a", 1000);
            a.everyFrame = true; a.fadeOut = true; a.fadeOutTime = 0.09f;
        });
        // Five frames (0.10 s) complete the fade; the loop then checks that everyFrame does not
        // restart the clip on later frames.
        Host.Run(5);
        var src = fsm.GetComponent<AudioSource>();
        for (int i = 0; i < 3; i++)
        {
            Assert.False(src.isPlaying);
            Host.Run(1);
        }
    }

    [Fact]
    public void AudioPlayForFadeInAndOutFadesInThenOutAfterTheClipEnds()
    {
        var target = new GameObject("Speaker");
        // The speaker starts without a clip; the action supplies its own 90 ms clip.
        var src = Source(target, null);
        var fsm = Fsm(new AudioPlayForFadeInAndOut(), a =>
        {
            a.gameObject = Target(target); a.audioClip = Clip("a", 90);
            a.volume = 0.5f; a.fadeInTime = 0.04f; a.fadeOutTime = 0.04f;
            a.onPlayEvent = Ev("PLAYING"); a.onFinishedEvent = Ev("DONE");
        }, "DONE");
        Host.Run(1);
        // One frame of a 0.04 s fade-in to 0.5 gives 0.5 × 0.02 / 0.04 = 0.25.
        Assert.Equal(0.25f, src.volume, 3);
        Host.Run(1);
        Assert.Equal(0.5f, src.volume, 3);
        Host.Run(4); // the clip ends after 0.09 s; the fade-out starts the frame after
        Assert.False(src.isPlaying);
        Assert.Equal("State", fsm.ActiveStateName);
        // The clip has ended but the fade-out has not begun, so the volume is still the full 0.5
        // and DONE has not been sent.
        Assert.Equal(0.5f, src.volume, 3);
        Host.Run(1);
        // One frame into the 0.04 s fade-out: 0.5 × (1 − 0.5) = 0.25.
        Assert.Equal(0.25f, src.volume, 3);
        Host.Run(1);
        Assert.Equal(0f, src.volume, 3);
        Assert.Equal("DONE", fsm.ActiveStateName);
    }

    [Fact]
    public void AudioPlayForFadeInAndOutStopsOnLeavingAndStartsAfreshOnReentry()
    {
        var target = new GameObject("Speaker");
        var src = Source(target, null);
        var fsm = Fsm(new AudioPlayForFadeInAndOut(), a =>
        {
            a.gameObject = Target(target); a.audioClip = Clip("a", 90);
            a.volume = 0.5f; a.fadeInTime = 0.04f; a.fadeOutTime = 1f;
        }, "LEAVE");
        // Gives the LEAVE state a route back to "State", so the action can be entered a second
        // time.
        fsm.Fsm.GetState("LEAVE").AddTransition("BACK", "State");
        // Three frames are 0.06 s, so the 0.09 s clip is still playing when the state is left.
        Host.Run(3);
        fsm.SendEvent("LEAVE");
        Host.Run(1);
        Assert.False(src.isPlaying);
        // Left again during the fade-out after the clip's end: the next entry fades in and holds.
        fsm.SendEvent("BACK");
        // Seven frames are 0.14 s, past the clip's 0.09 s end, so the 1 s fade-out is under way
        // when the state is left again.
        Host.Run(7);
        fsm.SendEvent("LEAVE");
        fsm.SendEvent("BACK");
        // Four frames are 0.08 s: the 0.04 s fade-in is complete and the 0.09 s clip has not yet
        // ended, so the source plays at full volume.
        Host.Run(4);
        Assert.True(src.isPlaying);
        Assert.Equal(0.5f, src.volume, 3);
    }

    [Fact]
    public void AudioPlayForSelectRandomWaitsForTheWeightedClip()
    {
        AudioClip a = Clip("a", 100), b = Clip("b", 100);
        var fsm = Fsm(new AudioPlayForSelectRandom(), x =>
        {
            // With weights of 1 and 0, only clip a can be drawn.
            x.audioClips = new[] { a, b }; x.weights = new FsmFloat[] { 1f, 0f };
            x.volume = 0.7f; x.waitForEndOfClip = true;
        }, "FINISHED");
        // Three frames are 0.06 s of the 0.1 s clip, so waitForEndOfClip still holds the state.
        Host.Run(3);
        var src = fsm.GetComponent<AudioSource>();
        Assert.Same(a, src.clip);
        Assert.Equal(0.7f, src.volume);
        Assert.Equal("State", fsm.ActiveStateName);
        // Seven frames are 0.14 s, past the clip's end, so FINISHED is sent.
        Host.Run(4);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void AudioPlayForSelectRandomPlaysNothingForAWeightPastTheClips()
    {
        var fsm = Fsm(new AudioPlayForSelectRandom(), x =>
        {
            x.audioClips = new[] { Clip("a", 100), Clip("b", 100) };
            // Three weights for two clips, with the only non-zero weight on the third, so the draw
            // lands past the end of the clip array.
            x.weights = new FsmFloat[] { 0f, 0f, 1f };
        }, "FINISHED");
        Host.Run(1);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
        Assert.False(fsm.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AudioPlayLoopAddsASourceAndLoopsTheClip()
    {
        var fsm = Fsm(new AudioPlayLoop(), a => { a.audioClip.Value = Clip("a", 50); a.volume = 0.3f; a.loop = true; }, "FINISHED");
        // Ten frames are 0.2 s, four times the 0.05 s clip, so the clip must have looped back
        // rather than stopped.
        Host.Run(10);
        var src = fsm.GetComponent<AudioSource>();
        Assert.Equal("FINISHED", fsm.ActiveStateName);
        Assert.True(src.isPlaying && src.loop);
        Assert.Equal(0.3f, src.volume);
        // A looping source's playback time wraps, so it stays within the 0.05 s clip length.
        Assert.InRange(src.time, 0f, 0.05f);
    }

    [Fact]
    public void AudioPlayLoopForSelectPlaysOneOfTheArray()
    {
        // A fixed seed makes the random picks repeatable from run to run.
        Random.InitState(7);
        AudioClip a = Clip("a", 100), b = Clip("b", 100);
        var fsms = new List<PlayMakerFSM>();
        // Twenty owners give enough draws that both clips are expected to turn up.
        for (int i = 0; i < 20; i++)
            fsms.Add(Fsm(new AudioPlayLoopForSelect(), x => { x.audioClips.Values = new object[] { a, b }; x.loop = true; }, "FINISHED"));
        Host.Run(1);
        var sources = fsms.Select(f => f.GetComponent<AudioSource>()).ToList();
        Assert.All(sources, src => Assert.True((src.clip == a || src.clip == b) && src.isPlaying && src.loop));
        // Over several owners each clip of the array is picked.
        Assert.Contains(sources, src => src.clip == a);
        Assert.Contains(sources, src => src.clip == b);
    }

    [Fact]
    public void AudioPlayLoopForSelectEveryFrameKeepsThePlayingClip()
    {
        Random.InitState(7);
        AudioClip a = Clip("a", 1000), b = Clip("b", 1000);
        var fsm = Fsm(new AudioPlayLoopForSelect(), x => { x.audioClips.Values = new object[] { a, b }; x.everyFrame = true; });
        Host.Run(1);
        var src = fsm.GetComponent<AudioSource>();
        // The clip chosen on entry is remembered, and later frames compare against it to show that
        // everyFrame does not draw again.
        var first = src.clip;
        for (int i = 0; i < 5; i++)
        {
            Host.Run(1);
            Assert.Same(first, src.clip);
        }
        Assert.True(src.isPlaying);
    }

    [Fact]
    public void FadeInForAudioStartsTheSourceAndReachesTheTarget()
    {
        var owner = new GameObject("Owner");
        var src = Source(owner, Clip("a", 1000), 0.9f);
        // The source starts at 0.9, but the expected volume below shows the fade begins from
        // silence rather than from that preset level.
        var fsm = FsmOn(owner, new FadeInForAudio(), a => { a.fadeTime = 0.09f; a.targetVolume = 0.6f; }, "FINISHED");
        Host.Run(1);
        Assert.True(src.isPlaying);
        // One frame of a 0.09 s fade toward 0.6 gives 0.6 × 0.02 / 0.09 ≈ 0.133.
        Assert.Equal(0.6f * 0.02f / 0.09f, src.volume, 3);
        Host.Run(4);
        // Five frames are 0.10 s, past the fade time, so the volume sits exactly at the target and
        // FINISHED is sent.
        Assert.Equal(0.6f, src.volume);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void FadeOutForAudioReachesSilenceAndStops()
    {
        var owner = new GameObject("Owner");
        var src = Source(owner, Clip("a", 1000), 0.8f);
        // The source must already be playing for a fade-out to have something to silence.
        src.Play();
        var fsm = FsmOn(owner, new FadeOutForAudio(), a => a.fadeTime = 0.09f, "FINISHED");
        Host.Run(2);
        // After 0.04 s of a 0.09 s fade from 0.8, the volume is about 0.444 and the source is
        // still playing.
        Assert.Equal(0.8f * (1f - 0.04f / 0.09f), src.volume, 3);
        Assert.True(src.isPlaying);
        Host.Run(3);
        // After five frames (0.10 s), the volume is exactly zero and playback has stopped.
        Assert.Equal(0f, src.volume);
        Assert.False(src.isPlaying);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void PlayBgmAudioPlayerSkipsToTheNextTrackAndWraps()
    {
        var button = new GameObject("Button").AddComponent<Button>();
        var text = new GameObject("Text").AddComponent<Text>();
        var fsm = Fsm(new PlayBgmAudioPlayer(), a =>
        {
            a.uiButton = Target(button.gameObject); a.uiText = Target(text.gameObject);
            // Three tracks starting at index 1, so the first title shown is "B".
            a.numBgms = 3; a.initialBgmIndex = 1; a.fadeOutTime = 0.1f;
            a.bgms = new FsmObject[] { Clip("A", 1000), Clip("B", 1000), Clip("C", 1000) };
        }, "LEAVE");
        fsm.Fsm.GetState("LEAVE").AddTransition("BACK", "State");
        Host.Run(1);
        var src = fsm.GetComponent<AudioSource>();
        Assert.Equal("B", text.text);
        Assert.True(src.isPlaying && src.loop);
        button.onClick.Invoke();
        // A click advances from index 1 to 2.
        Assert.Equal("C", src.clip.name);
        button.onClick.Invoke();
        // A further click from the last index, 2, wraps around to 0.
        Assert.Equal("A", src.clip.name);
        Assert.Equal("A", text.text);
        Assert.True(src.isPlaying);
        // The name fades out over fadeOutTime after the click, then is cleared.
        Host.Run(6);
        Assert.Equal("", text.text);
        // Entering the state again hooks the button once: one click skips one track.
        fsm.SendEvent("LEAVE");
        fsm.SendEvent("BACK");
        button.onClick.Invoke();
        // Expecting "C" after one click assumes re-entry starts again at initialBgmIndex 1 ("B");
        // if the button were hooked twice, that click would skip two tracks and land on "A".
        Assert.Equal("C", src.clip.name);
    }

    [Fact]
    public void PlayBgmAudioPlayerIntIndexSwitchesWithTheInt()
    {
        var fsm = Fsm(new PlayBgmAudioPlayerIntIndex(), a => { a.numBgms = 2; a.bgms = new[] { Clip("A", 1000), Clip("B", 1000) }; }, "FINISHED");
        // The action is fetched from the state so the test can change its index while it runs.
        var action = (PlayBgmAudioPlayerIntIndex)fsm.Fsm.GetState("State").Actions[0];
        Host.Run(1);
        Assert.Equal("A", action.currentBgmTitle.Value);
        // Changing the index while the action runs switches the track on the next frame.
        action.initialBgmIndex.Value = 1;
        Host.Run(1);
        Assert.Equal("B", action.currentBgmTitle.Value);
        Assert.True(fsm.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void SmokeParticlesPlaysAnExtinguishSoundOnStart()
    {
        // Seeding fixes the twenty random picks, so the test can count on both clips appearing.
        Random.InitState(7);
        AudioClip a = Clip("a", 1000), b = Clip("b", 1000);
        var sources = new List<AudioSource>();
        for (int i = 0; i < 20; i++)
        {
            var go = new GameObject("Smoke");
            sources.Add(Source(go, null));
            // SmokeParticles picks and plays its sound on its first frame, so only one frame is
            // run below.
            go.AddComponent<SmokeParticles>().extinguishSounds = new[] { a, b };
        }
        Host.Run(1);
        Assert.All(sources, src => Assert.True((src.clip == a || src.clip == b) && src.isPlaying));
        // Over several smokes each clip of the array is picked.
        Assert.Contains(sources, src => src.clip == a);
        Assert.Contains(sources, src => src.clip == b);
    }
}
