/*
 * Fades the owner's AudioSource from silence up to a target volume over a set time. On entry the
 * volume drops to 0 and playback starts if needed. Each update adds the frame time to a timer and
 * sets the volume by linear interpolation. When the timer reaches the duration, the target volume
 * is written exactly and the action finishes, unless everyFrame keeps it running.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Audio")]
    [Tooltip("Fade in the AudioSource attached to this GameObject over a specified duration.")]
    public class FadeInForAudio : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Fade-in duration in seconds.")]
        public FsmFloat fadeTime;

        [Tooltip("Target volume after fade-in.")]
        public FsmFloat targetVolume;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private AudioSource audioSource;
        private float timer;
        private float startVolume;

        public override void Reset()
        {
            fadeTime = 1f;
            targetVolume = 1f;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            audioSource = Owner.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                Finish();
                return;
            }

            startVolume = audioSource.volume; // Remember original volume
            audioSource.volume = 0f;

            // A source that is already playing is not restarted; it is only silenced and then
            // ramped up again.
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }

            timer = 0f;
        }

        public override void OnUpdate()
        {
            if (audioSource == null)
            {
                Finish();
                return;
            }

            timer += Time.deltaTime;
            // Example: fadeTime 2 and timer 0.5 give 0.25, so a target of 1 sets the volume to
            // 0.25. The clamp holds the value at 1 once the timer passes the duration.
            float normalizedTime = Mathf.Clamp01(timer / fadeTime.Value);
            audioSource.volume = Mathf.Lerp(0f, targetVolume.Value, normalizedTime);

            if (normalizedTime >= 1f)
            {
                audioSource.volume = targetVolume.Value;

                // With everyFrame set, the action stays active and keeps writing the target volume
                // each frame.
                if (!everyFrame)
                {
                    Finish();
                }
            }
        }
    }
}
