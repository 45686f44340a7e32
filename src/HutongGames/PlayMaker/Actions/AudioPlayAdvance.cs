/*
 * Plays a clip through the owner's AudioSource, reusing one already on the object or adding one.
 * When fade-out is on, OnUpdate counts seconds from entry and lowers the volume linearly from the
 * set volume towards zero. Once fadeOutTime has passed it stops the source and can send
 * eventToSend. With everyFrame the clip, volume and loop settings are pushed to the source every
 * frame until that stop. With neither everyFrame nor fade-out the action finishes in OnEnter; with
 * fade-out alone it finishes on the first update where the source is no longer playing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Audio)]
    [Tooltip("Advanced audio play action with volume, loop, fade-out, and event sending options.")]
    public class AudioPlayAdvance : FsmStateAction
    {
        [Title("Audio Clip")]
        [ObjectType(typeof(AudioClip))]
        public FsmObject audioClip;

        [Title("Volume")]
        public FsmFloat volume = 1f;

        [Title("Loop")]
        public FsmBool loop = false;

        [Title("Fade Out")]
        [Tooltip("Enable fade-out stop.")]
        public FsmBool fadeOut = false;
        [Tooltip("Time to fade out before stopping the audio (in seconds).")]
        public FsmFloat fadeOutTime = 1f;

        [Title("Send Event")]
        [Tooltip("Enable sending an event when audio stops.")]
        public FsmBool sendEvent = false;
        [UIHint(UIHint.FsmEvent)]
        [Tooltip("Event to send when audio stops.")]
        public FsmEvent eventToSend;

        [Tooltip("Execute this action every frame.")]
        public bool everyFrame;
        /// <summary>
        /// Cached on first play and kept for later entries; it is looked up or added on the owner
        /// only while null.
        /// </summary>
        private AudioSource audioSource;
        /// <summary>
        /// Set once the fade's stop has happened; it blocks both further fading and the every-frame
        /// reapplication until the next entry clears it.
        /// </summary>
        private bool isFadingOut;
        /// <summary>
        /// Seconds of fade elapsed since entry, grown only while the source plays and the fade has
        /// not yet stopped it.
        /// </summary>
        private float fadeOutTimer;
        public override void Reset()
        {
            audioClip = null;
            volume = 1f;
            loop = false;
            fadeOut = false;
            fadeOutTime = 1f;
            sendEvent = false;
            eventToSend = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            // Both fade fields are cleared before playing, so each entry fades from the full set
            // volume over the full fadeOutTime.
            isFadingOut = false;
            fadeOutTimer = 0f;

            DoPlayAudio();

            // A fade-out runs in OnUpdate, so the action finishes at once only without one.
            if (!everyFrame && !fadeOut.Value)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // Once the fade has stopped the source, the settings are no longer applied, so it stays
            // stopped.
            if (everyFrame && !isFadingOut)
            {
                DoPlayAudio();
            }

            // The fade runs only while the source is still playing. It runs at most once per entry
            // because isFadingOut latches after the stop. Without every-frame, the action finishes
            // once the source has stopped.
            if (fadeOut.Value && audioSource != null && audioSource.isPlaying)
            {
                if (!isFadingOut)
                {
                    fadeOutTimer += Time.deltaTime;

                    if (fadeOutTimer >= fadeOutTime.Value)
                    {
                        isFadingOut = true;
                        // The stop ends playback even for a looping clip; the next frame finds the
                        // source silent, which lets an action without everyFrame finish.
                        audioSource.Stop();

                        if (sendEvent.Value && eventToSend != null)
                        {
                            Fsm.Event(eventToSend);
                        }
                    }
                    else
                    {
                        // Linear ramp from the set volume to zero: with volume 1, fadeOutTime 2
                        // and 0.5 s elapsed, the source volume becomes 1 × (1 − 0.25) = 0.75.
                        float newVolume = volume.Value * (1f - (fadeOutTimer / fadeOutTime.Value));
                        audioSource.volume = newVolume;
                    }
                }
            }
            else if (!everyFrame)
            {
                Finish();
            }
        }

        private void DoPlayAudio()
        {
            // Nothing happens when the clip variable is None or holds no object, so no AudioSource
            // is found or added in that case.
            if (!audioClip.IsNone)
            {
                if (audioClip.Value != null)
                {
                    if (audioSource == null)
                    {
                        audioSource = Owner.GetComponent<AudioSource>();
                        if (audioSource == null)
                        {
                            audioSource = Owner.AddComponent<AudioSource>();
                        }
                    }

                    // The cast yields null when the object is not an AudioClip.
                    audioSource.clip = audioClip.Value as AudioClip;
                    audioSource.volume = volume.Value;
                    audioSource.loop = loop.Value;

                    // Play is skipped while the source is already sounding, so the every-frame
                    // path updates volume and loop without restarting the clip each frame.
                    if (!audioSource.isPlaying)
                    {
                        audioSource.Play();
                    }

                    if (fadeOut.Value && isFadingOut)
                    {
                        isFadingOut = false;
                        fadeOutTimer = 0f;
                        audioSource.Stop();

                        if (sendEvent.Value && eventToSend != null)
                        {
                            Fsm.Event(eventToSend);
                        }
                    }
                }
            }
        }
    }
}
