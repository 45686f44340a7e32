/*
 * Plays a clip drawn uniformly from an FsmArray on the owner's AudioSource, which is found or
 * added on first use. Without everyFrame one clip is chosen and the action finishes. With it,
 * OnUpdate draws and plays a fresh clip each time the source falls silent, so a non-looping setup
 * plays a random sequence, one clip after another.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Audio)]
    [Tooltip("Play a random audio clip from a list with options for volume, loop, and event sending.")]
    public class AudioPlayLoopForSelect : FsmStateAction
    {
        [RequiredField]
        [ArrayEditor(VariableType.Object)]
        [Tooltip("List of audio clips to choose from.")]
        public FsmArray audioClips;

        [RequiredField]
        [Tooltip("The volume of the audio clip.")]
        public FsmFloat volume;

        [RequiredField]
        [Tooltip("Should the audio clip be played in a loop?")]
        public FsmBool loop;

        [Tooltip("Should this action be executed every frame?")]
        public FsmBool everyFrame;

        /// <summary>
        /// Cached after the first lookup or addition and reused on later entries.
        /// </summary>
        private AudioSource audioSource;

        public override void Reset()
        {
            audioClips = null;
            volume = 1f;
            loop = false;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            PlayRandomAudio();

            if (!everyFrame.Value)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // A clip still sounding is kept; a new one is picked only once it has ended.
            if (everyFrame.Value && (audioSource == null || !audioSource.isPlaying))
            {
                PlayRandomAudio();
            }
        }

        private void PlayRandomAudio()
        {
            // An empty or missing array plays nothing and leaves the source untouched.
            if (audioClips != null && audioClips.Length > 0)
            {
                if (audioSource == null)
                {
                    audioSource = Owner.GetComponent<AudioSource>();
                    if (audioSource == null)
                    {
                        audioSource = Owner.AddComponent<AudioSource>();
                    }
                }

                // The integer overload excludes the upper bound, so with three clips the index is
                // 0, 1 or 2.
                int randomIndex = Random.Range(0, audioClips.Length);
                // An element that is not an AudioClip becomes null through the cast and is
                // assigned as such.
                AudioClip randomClip = audioClips.Get(randomIndex) as AudioClip;

                audioSource.clip = randomClip;
                audioSource.volume = volume.Value;
                audioSource.loop = loop.Value;

                // Play is called only when nothing is sounding.
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
        }
    }
}
