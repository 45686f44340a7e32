/*
 * Picks one clip by weight and plays it on the target's AudioSource, adding that component when
 * absent. GetRandomWeightedIndex draws a number within the total of the weights and walks the
 * running sum to choose an index, which is then checked against the clip array. The action
 * finishes at once, or with waitForEndOfClip after a coroutine waits for the clip's length;
 * OnUpdate also finishes it when the source falls silent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Audio)]
    [Tooltip("Randomly selects and plays an AudioClip from a specified list with a specified volume.")]
    public class AudioPlayForSelectRandom : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Game object with AudioSource component where audio will be played.")]
        public FsmOwnerDefault gameObject;

        /// <summary>
        /// The clips and weights are edited as one compound list, so entries at the same index
        /// belong together.
        /// </summary>
        [CompoundArray("Audio Clips", "Audio Clip", "Weight")]
        [Tooltip("Array of AudioClips to randomly choose from.")]
        public AudioClip[] audioClips;

        [HasFloatSlider(0f, 1f)]
        [Tooltip("Weighted chance of picking the corresponding AudioClip.")]
        public FsmFloat[] weights;

        [HasFloatSlider(0f, 1f)]
        [Tooltip("Volume of the audio.")]
        public FsmFloat volume;

        [Tooltip("Wait for the end of the audio clip before continuing.")]
        public FsmBool waitForEndOfClip;
        private AudioSource audioSource;
        /// <summary>
        /// Becomes true once a clip has been started, so OnUpdate finishes only after something was
        /// played.
        /// </summary>
        private bool isPlaying;

        public override void Reset()
        {
            gameObject = null;
            audioClips = new AudioClip[1];
            weights = new FsmFloat[] { 1f };
            volume = 1f;
            waitForEndOfClip = false;
        }

        public override void OnEnter()
        {
            // Empty or missing lists end the action before any component lookup or addition.
            if (audioClips == null || audioClips.Length == 0 || weights == null || weights.Length == 0)
            {
                Finish();
                return;
            }

            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            audioSource = go.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = go.AddComponent<AudioSource>();
            }

            int randomIndex = GetRandomWeightedIndex(weights);
            // The range check covers the −1 returned when no index is chosen and a weights list
            // longer than the clip list.
            if (randomIndex >= 0 && randomIndex < audioClips.Length)
            {
                audioSource.clip = audioClips[randomIndex];
                audioSource.volume = volume.Value;
                audioSource.Play();
                isPlaying = true;

                // An empty slot plays nothing, so there is no clip to wait for.
                if (waitForEndOfClip.Value && audioClips[randomIndex] != null)
                {
                    // WaitForSeconds counts scaled game time, so under a changed Time.timeScale
                    // the wait and the clip's playback differ in length.
                    StartCoroutine(WaitForEndOfClip(audioClips[randomIndex].length));
                }
                else
                {
                    Finish();
                }
            }
            else
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            // This ends the action when the clip stops playing on its own, which may come before
            // the coroutine's wait ends.
            if (isPlaying && !audioSource.isPlaying)
            {
                Finish();
            }
        }

        private System.Collections.IEnumerator WaitForEndOfClip(float clipLength)
        {
            yield return new WaitForSeconds(clipLength);
            Finish();
        }

        private int GetRandomWeightedIndex(FsmFloat[] weights)
        {
            // Weights 1 and 3 give a total of 4; a draw of 2.5 passes the running sum 1, then
            // stops at 4 and returns index 1, so the second clip is chosen about three times in
            // four.
            float totalWeight = 0f;
            for (int i = 0; i < weights.Length; i++)
            {
                totalWeight += weights[i].Value;
            }

            float randomValue = UnityEngine.Random.Range(0f, totalWeight);
            float currentWeight = 0f;

            for (int i = 0; i < weights.Length; i++)
            {
                currentWeight += weights[i].Value;
                if (randomValue <= currentWeight)
                {
                    return i;
                }
            }

            // Reached only if no running sum meets the draw.
            return -1;
        }
    }
}
