/*
 * Steps a Timeline cutscene forward on left click. If the timeline is paused, the click resumes
 * it; otherwise the PlayableDirector jumps to the next SignalEmitter marker and the typewriter
 * effect starts on the dialogue text. TogglePause and the click handler share the isPaused flag,
 * so both agree on the current state. Awake expects a PlayableDirector on this object whose asset
 * is a TimelineAsset.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using TMPro;

public class TimelinePauseController : MonoBehaviour
{
    private PlayableDirector playableDirector;
    private TimelineAsset timelineAsset;
    private bool isPaused; // 一時停止状態を管理するフラグ
    public TypewriterEffect typewriterEffect;
    public TextMeshProUGUI dialogueText; // TextMeshProをInspectorで設定する

    private void Awake()
    {
        playableDirector = GetComponent<PlayableDirector>();
        timelineAsset = (TimelineAsset)playableDirector.playableAsset;
    }

    public void TogglePause()
    {
        if (playableDirector != null)
        {
            if (isPaused)
            {
                playableDirector.Play(); // タイムラインを再生
            }
            else
            {
                playableDirector.Pause(); // タイムラインを一時停止
            }
            isPaused = !isPaused; // 一時停止状態をトグル
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && playableDirector != null) // 左クリックが押されたとき
        {
            if (isPaused)
            {
                playableDirector.Play(); // タイムラインを再生
                isPaused = false; // 一時停止状態を解除
            }
            else
            {
                MoveToNextSignalEmitter(); // 次のSignalEmitterに移動
            }
        }
    }

    private void MoveToNextSignalEmitter()
    {
        double currentTime = playableDirector.time;
        // MaxValue means no marker has been found yet, and the loop keeps the smallest marker time
        // later than now.
        double nextMarkerTime = double.MaxValue;

        // タイムラインのマーカーを確認
        foreach (var track in timelineAsset.GetOutputTracks())
        {
            if (track is MarkerTrack markerTrack) // MarkerTrackを確認
            {
                foreach (var marker in markerTrack.GetMarkers())
                {
                    // The marker time must be strictly later than now, so a director already
                    // sitting on a marker moves on to the following one.
                    if (marker is SignalEmitter signalEmitter && signalEmitter.time > currentTime && signalEmitter.time < nextMarkerTime)
                    {
                        nextMarkerTime = signalEmitter.time;
                    }
                }
            }
        }

        // 次のSignalEmitterが見つかった場合、そこに移動
        if (nextMarkerTime != double.MaxValue)
        {
            // If no later marker exists, the click does nothing.
            playableDirector.time = nextMarkerTime;
            // Evaluate applies the new time at once, even while playback is paused.
            playableDirector.Evaluate(); // タイムラインのプレビューを更新
            typewriterEffect.StartTypewriterEffect(dialogueText.text);
        }
    }
}
