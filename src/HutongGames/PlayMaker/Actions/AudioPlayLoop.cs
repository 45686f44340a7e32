/*
 * Plays one clip on the owner's AudioSource, finding or adding that component on first use and
 * caching it. Without everyFrame the settings are applied once and the action finishes. With it
 * they are reapplied each frame and Play is called whenever the source is silent, so even a
 * non-looping clip starts again after it ends.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Audio)]
    [Tooltip("Play an audio clip with options for volume, loop, and event sending.")]
    public class AudioPlayLoop : FsmStateAction
    {
        [RequiredField]
        [ObjectType(typeof(AudioClip))]
        [Tooltip("The audio clip to play.")]
        public FsmObject audioClip;

        [RequiredField]
        [Tooltip("The volume of the audio clip.")]
        public FsmFloat volume;

        [RequiredField]
        [Tooltip("Should the audio clip be played in a loop?")]
        public FsmBool loop;

        [Tooltip("Should this action be executed every frame?")]
        public FsmBool everyFrame;

        /// <summary>
        /// Kept across entries once found or added, so later plays skip the component lookup.
        /// </summary>
        private AudioSource audioSource;

        public override void Reset()
        {
            audioClip = null;
            volume = 1f;
            loop = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            PlayAudio();

            if (!everyFrame.Value)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame.Value)
            {
                PlayAudio();
            }
        }

        private void PlayAudio()
        {
            if (!audioClip.IsNone && audioClip.Value != null)
            {
                if (audioSource == null)
                {
                    audioSource = Owner.GetComponent<AudioSource>();
                    if (audioSource == null)
                    {
                        audioSource = Owner.AddComponent<AudioSource>();
                    }
                }

                // A non-clip object in the variable becomes a null clip through the cast.
                audioSource.clip = audioClip.Value as AudioClip;
                audioSource.volume = volume.Value;
                audioSource.loop = loop.Value;

                // Skipping Play while sounding keeps every-frame updates from restarting the clip.
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
        }
    }
}
