/*
 * On start, picks one of the assigned clips at random and plays it through this object's
 * AudioSource.
 */
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class SmokeParticles : MonoBehaviour
    {
        public AudioClip[] extinguishSounds;

        private void Start()
        {
            GetComponent<AudioSource>().clip =
                extinguishSounds[Random.Range(0, extinguishSounds.Length)];
            GetComponent<AudioSource>().Play();
        }
    }
}
