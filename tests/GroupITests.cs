/*
 * Tests for PlayMaker actions that touch the application, scenes, screen, quality settings, files,
 * input, Easy Save 3 and DOTween-style UI scaling. Each test builds one or more FSMs with Fsm,
 * runs frames with Host.Run, and checks the effect through Unity statics, the file system, state
 * names or Debug.messages. File tests work inside a temporary directory that is created per test
 * instance and deleted in Dispose.
 */
using System;
using System.IO;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Group I: application, scenes, screen, quality, files, processes, Easy Save 3, DOTween.
public class GroupITests : HostTest, IDisposable
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so every test gets its own empty temp
    /// directory.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory().FullName;

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// Builds an owner reference that points the action at the given object instead of the FSM's
    /// own GameObject.
    /// </summary>
    static FsmOwnerDefault Target(GameObject go) =>
        new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = go };

    /// <summary>
    /// True when any logged message has the given type and contains the text.
    /// </summary>
    static bool Logged(LogType type, string text) => Debug.messages.Exists(m => m.type == type && m.message.Contains(text));

    [Fact]
    public void ChangeUISizeForTimePulsesBetweenTheSizes()
    {
        var go = new GameObject("Icon");
        Fsm(new ChangeUISizeForTime(), a => { a.gameObject = Target(go); a.targetSize = 2f; a.duration = 0.09f; });
        Host.Run(2);
        // After 2 of the 0.09 s leg's frames, the scale is already past the linear midpoint of
        // 1.5.
        Assert.InRange(go.transform.localScale.x, 1.5f, 1.9f); // eased out: past the middle early
        Host.Run(3);
        Assert.Equal(Vector3.one * 2f, go.transform.localScale);
        Host.Run(5);
        // After the full leg out and the leg back, the scale returns to 1.
        Assert.Equal(Vector3.one, go.transform.localScale);
    }

    [Fact]
    public void ChangeUISizeForTimeStopsAfterTheLegWhenToldOrAtOnceOnExit()
    {
        GameObject told = new GameObject("Told"), left = new GameObject("Left");
        var stop = new ChangeUISizeForTime();
        Fsm(stop, a => { a.gameObject = Target(told); a.targetSize = 2f; a.duration = 0.09f; });
        var fsm = Fsm(new ChangeUISizeForTime(), a => { a.gameObject = Target(left); a.targetSize = 2f; a.duration = 0.09f; }, "LEAVE");
        Host.Run(2);
        // Setting stopTween partway through lets the current leg finish at 2 and then stop there.
        // Leaving the state stops the other tween on the spot.
        stop.stopTween.Value = true;
        fsm.SendEvent("LEAVE");
        var held = left.transform.localScale;
        Host.Run(13);
        Assert.Equal(Vector3.one * 2f, told.transform.localScale);
        Assert.Equal(held, left.transform.localScale);
    }

    [Fact]
    public void EasySave3SavesAndLoadsAScriptableObjectThroughTheFile()
    {
        // Redirecting the persistent data path puts SaveFile.es3 inside the test's temp directory.
        Application.persistentDataPath = dir;
        var score = ScriptableObject.CreateInstance<ScoreData>();
        score.saidai = 7;
        score.clea = 1.5f;
        Fsm(new EasySave3SaveScriptableObject(), a => { a.scriptableObject.Value = score; a.saveKey = "score"; });
        Host.Run(1);
        Assert.True(File.Exists(Path.Combine(dir, "SaveFile.es3")));

        var load = new EasySave3LoadScriptableObject();
        var missing = new EasySave3LoadScriptableObject();
        Fsm(load, a => a.saveKey = "score");
        Fsm(missing, a => a.saveKey = "other");
        Host.Run(1);
        var loaded = Assert.IsType<ScoreData>(load.storeResult.Value);
        // Loading returns a new instance whose fields come from the file, not the saved object
        // itself.
        Assert.NotSame(score, loaded);
        Assert.Equal(7, loaded.saidai);
        Assert.Equal(1.5f, loaded.clea);
        // An unknown key leaves the result null.
        Assert.Null(missing.storeResult.Value);
    }

    [Fact]
    public void GetQuitGameSendEventSendsOnTheFrameAfterQuit()
    {
        var fsm = Fsm(new GetQuitGameSendEvent(), a => { a.quitEvent = Ev("QUIT"); a.everyFrame = true; }, "QUIT");
        Host.Run(2);
        // Before the quit, the action sends nothing, even with everyFrame on.
        Assert.Equal("State", fsm.ActiveStateName);
        Application.Quit();
        Assert.False(Application.isPlaying);
        Host.Run(1);
        // The quit is seen on the next frame, not during the Quit call.
        Assert.Equal("QUIT", fsm.ActiveStateName);
    }

    [Fact]
    public void GetQuitGameSendEventHearsTheQuitAfterReentryAndWithEveryFrameOff()
    {
        var again = Fsm(new GetQuitGameSendEvent(), a => { a.quitEvent = Ev("QUIT"); a.everyFrame = true; }, "QUIT", "AWAY");
        again.Fsm.GetState("AWAY").AddTransition("BACK", "State");
        var once = Fsm(new GetQuitGameSendEvent(), a => a.quitEvent = Ev("QUIT"), "QUIT");
        Host.Run(1);
        again.SendEvent("AWAY");
        // Leaving and re-entering the state must not lose the quit listener.
        again.SendEvent("BACK");
        Application.Quit();
        Host.Run(1);
        Assert.Equal("QUIT", again.ActiveStateName);
        // With everyFrame off, the action still reacts to a quit that comes after its first frame.
        Assert.Equal("QUIT", once.ActiveStateName);
    }

    [Fact]
    public void KeyStopClearsHeldInput()
    {
        Input.PressKey(KeyCode.W);
        Input.PressMouseButton(0);
        Input.SetAxis("Horizontal", 1f);
        var fsm = Fsm(new KeyStop(), null, "FINISHED");
        Host.Run(1);
        // Held keys, mouse buttons and axes are all cleared in one frame, and the action then
        // finishes.
        Assert.False(Input.GetKey(KeyCode.W) || Input.GetMouseButton(0));
        Assert.Equal(0f, Input.GetAxis("Horizontal"));
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void LoadSceneAsyncWithProgressSliderFillsTheBarAndActivates()
    {
        var slider = new GameObject("Bar").AddComponent<Slider>();
        var fsm = Fsm(new LoadSceneAsyncWithProgressSlider(), a =>
        {
            a.sceneName = "Game"; a.progressSlider = slider.gameObject; a.finishedEvent = Ev("LOADED");
        }, "LOADED");
        Host.Run(5); // the bar shows progress 0.4 of 0.9
        // Load progress is shown relative to 0.9, so 0.4 fills the bar to 0.4 / 0.9 ≈ 0.444.
        Assert.Equal(0.4f / 0.9f, slider.value, 4);
        Host.Run(5);
        Assert.Equal(1f, slider.value);
        Assert.Equal("LOADED", fsm.ActiveStateName);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LoadSceneAsyncWithProgressSliderHoldsTheSceneUntilActivationIsAllowed()
    {
        var allow = new FsmBool { Value = false };
        var fsm = Fsm(new LoadSceneAsyncWithProgressSlider(), a => { a.sceneName = "Game"; a.allowSceneActivation = allow; a.finishedEvent = Ev("LOADED"); }, "LOADED");
        Host.Run(15);
        // With activation disallowed, fifteen frames pass without the finished event.
        Assert.Equal("State", fsm.ActiveStateName);
        allow.Value = true;
        Host.Run(2);
        Assert.Equal("LOADED", fsm.ActiveStateName);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LoadingSceneHoldsActivationAndSendsAtAFullBar()
    {
        var slider = new GameObject("Bar").AddComponent<Slider>();
        var fsm = Fsm(new LoadingScene(), a => { a.gameSceneName = "Game"; a.slider = Target(slider.gameObject); a.loadedEvent = Ev("LOADED"); }, "LOADED");
        Host.Run(9);
        // After nine frames the bar reads 8/9. The loaded event waits until the bar is full one
        // frame later.
        Assert.Equal(8f / 9f, slider.value, 4);
        Assert.Equal("State", fsm.ActiveStateName);
        Host.Run(1);
        Assert.Equal("LOADED", fsm.ActiveStateName);
        Host.Run(20);
        // The new scene becomes active only some frames after the event.
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OpenFolderInExplorerStartsExplorerOrSendsItsEvents()
    {
        PlayMakerFSM Open(string path) => Fsm(new OpenFolderInExplorer(),
            a => { a.folderPath = path; a.folderNotFoundEvent = Ev("NOTFOUND"); a.errorEvent = Ev("ERROR"); },
            "FINISHED", "NOTFOUND", "ERROR");
        PlayMakerFSM found = Open(dir), missing = Open(Path.Combine(dir, "none")), empty = Open("");
        Host.Run(1);
        Assert.Equal("FINISHED", found.ActiveStateName);
        Assert.Equal("NOTFOUND", missing.ActiveStateName);
        // An existing folder finishes, a missing one sends NOTFOUND, and an empty path sends
        // ERROR.
        Assert.Equal("ERROR", empty.ActiveStateName);
    }

    [Fact]
    public void QualitySettingsChangerSetsTheLevelWithinTheNames()
    {
        Fsm(new QualitySettingsChanger(), a => a.qualityLevel = 2);
        Host.Run(1);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.True(Logged(LogType.Log, "Quality level set to: " + QualitySettings.names[2]));
        // names.Length is one past the last index; it and −1 are both rejected, and the level
        // stays at 2.
        Fsm(new QualitySettingsChanger(), a => a.qualityLevel = QualitySettings.names.Length);
        Fsm(new QualitySettingsChanger(), a => a.qualityLevel = -1);
        Host.Run(1);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.True(Logged(LogType.Warning, "Invalid quality level index: -1"));
    }

    [Fact]
    public void ReadTextFileForTimelineStoresTheLine()
    {
        var text = new TextAsset("first\nsecond\nthird");
        var read = new ReadTextFileForTimeline();
        var past = new ReadTextFileForTimeline();
        Fsm(read, a => { a.textFile = text; a.lineNumber = 1; });
        Fsm(past, a => { a.textFile = text; a.lineNumber = 3; a.storeString.Value = "kept"; });
        Host.Run(1);
        // Line numbers count from zero, so 1 selects "second".
        Assert.Equal("second", read.storeString.Value);
        Assert.Equal("kept", past.storeString.Value);
        Assert.True(Logged(LogType.Error, "Line number out of range."));
    }

    [Fact]
    public void SaveForScreenshotWritesAPngIntoANewFolder()
    {
        var folder = Path.Combine(dir, "shots");
        // The target folder does not exist yet, so the action must create it before writing.
        Fsm(new SaveForScreenshot(), a => { a.screenshotTexture.Value = new Texture2D(4, 2); a.folderPath = folder; a.fileName = "shot"; });
        Host.Run(1);
        var bytes = File.ReadAllBytes(Path.Combine(folder, "shot.png"));
        // The first four bytes match the PNG file signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, bytes[..4]);
    }

    [Fact]
    public void ScaleTimeIgnoreUILayerScalesTimeAndFlagsTheActiveUILayer()
    {
        GameObject ui = new GameObject("UI") { layer = 5 }, hidden = new GameObject("Hidden") { layer = 5 }, world = new GameObject("World");
        hidden.SetActive(false);
        Fsm(new ScaleTimeIgnoreUILayer(), a => a.timeScale = 0.5f);
        Host.Run(1);
        Assert.Equal(0.5f, Time.timeScale);
        // fixedDeltaTime is scaled along with timeScale: 0.02 × 0.5 = 0.01.
        Assert.Equal(0.01f, Time.fixedDeltaTime);
        Host.Run(1);
        Assert.Equal(0.01f, Time.deltaTime);
        // Only the active object on layer 5 gets exactly one flag. The inactive UI object and the
        // object on the default layer get none.
        Assert.Single(ui.GetComponents<IgnoreTimeScaleFlag>());
        Assert.Null(hidden.GetComponent<IgnoreTimeScaleFlag>());
        Assert.Null(world.GetComponent<IgnoreTimeScaleFlag>());
    }

    [Fact]
    public void SendEventForQualityLevelSendsTheLevelsEventOrTheFallback()
    {
        string[] events = { "LOW", "MEDIUM", "OUT" };
        PlayMakerFSM Send() => Fsm(new SendEventForQualityLevel(), a =>
        {
            a.qualityLevelEvents = new[] { Ev("LOW"), null, Ev("MEDIUM") }; a.outOfRangeEvent = Ev("OUT");
        }, events);
        QualitySettings.SetQualityLevel(2);
        // A fresh FSM is built after each level change, so each one reads its own level on entry.
        var level2 = Send();
        Host.Run(1);
        QualitySettings.SetQualityLevel(1);
        var nullSlot = Send();
        Host.Run(1);
        QualitySettings.SetQualityLevel(3);
        var past = Send();
        Host.Run(1);
        Assert.Equal("MEDIUM", level2.ActiveStateName);
        // Level 1 has a null slot, so it falls back to the out-of-range event, just like level 3,
        // which is past the array.
        Assert.Equal("OUT", nullSlot.ActiveStateName);
        Assert.Equal("OUT", past.ActiveStateName);
    }

    [Fact]
    public void SetFullScreenModeSwitchesToWindowed()
    {
        // The host starts in full screen, so the assertion after the run shows the action changed
        // it.
        Assert.True(Screen.fullScreen);
        Fsm(new SetFullScreenMode(), a => a.isFullScreen = false);
        Host.Run(1);
        Assert.False(Screen.fullScreen);
    }
}
