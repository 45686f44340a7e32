/*
 * Fades the owner's AudioSource from its volume at entry down to 0 over a set time, and can stop
 * it at the end. Entry captures the starting volume and resets the timer. Each update advances the
 * timer by the frame time and interpolates the volume. At the end the volume is forced to 0, and
 * the action finishes unless everyFrame is set.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Audio")]
    [Tooltip("Fade out the AudioSource attached to this GameObject over a specified duration.")]
    public class FadeOutForAudio : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Fade-out duration in seconds.")]
        public FsmFloat fadeTime;

        [Tooltip("Stop AudioSource when fade-out finishes.")]
        public FsmBool stopAfterFadeOut;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private AudioSource audioSource;
        private float timer;
        private float startVolume;

        public override void Reset()
        {
            fadeTime = 1f;
            stopAfterFadeOut = true;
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

            // The fade starts from the volume the source has now, so a source at 0.6 ramps from
            // 0.6 down to 0.
            startVolume = audioSource.volume;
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
            float normalizedTime = Mathf.Clamp01(timer / fadeTime.Value);
            // Example: a start of 0.8, fadeTime 1 and timer 0.25 give a volume of 0.6.
            audioSource.volume = Mathf.Lerp(startVolume, 0f, normalizedTime);

            if (normalizedTime >= 1f)
            {
                audioSource.volume = 0f;

                if (stopAfterFadeOut.Value)
                {
                    audioSource.Stop();
                }

                // With everyFrame set, the action keeps running after the fade. It writes 0 each
                // frame and, if stopAfterFadeOut is true, calls Stop each frame as well.
                if (!everyFrame)
                {
                    Finish();
                }
            }
        }
    }
}
