/*
 * Drives one clip through three phases kept in isFadingIn and isFadingOut: a fade-in started on
 * entry, a wait while neither flag is set for the source to stop playing, and a fade-out. The two
 * fades share fadeTimer, which is reset to zero at each phase change so each ramp starts from its
 * own beginning. Volume targets come from originalVolume, read once on entry, so changes to the
 * volume variable during playback are not picked up.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    /// <summary>
    /// Plays a clip that starts silent and fades in to the set volume. When the clip ends on its
    /// own, a fade-out runs. After the fade-out the source stops, onFinishedEvent is sent and the
    /// action finishes. Leaving the state while the clip plays stops it.
    /// </summary>
    [ActionCategory(ActionCategory.Audio)]
    [Tooltip("Plays an AudioClip with specified volume and fade-in/out times.")]
    public class AudioPlayForFadeInAndOut : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(AudioSource))]
        [Tooltip("The GameObject with the AudioSource component.")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The AudioClip to play.")]
        public AudioClip audioClip;

        [Tooltip("The volume of the AudioSource.")]
        [HasFloatSlider(0f, 1f)]
        public FsmFloat volume;

        [Tooltip("Fade-in time in seconds.")]
        public FsmFloat fadeInTime;

        [Tooltip("Fade-out time in seconds.")]
        public FsmFloat fadeOutTime;

        [Tooltip("Event to send when the audio starts playing.")]
        public FsmEvent onPlayEvent;

        [Tooltip("Event to send when the audio finishes playing.")]
        public FsmEvent onFinishedEvent;

        /// <summary>
        /// Set on entry from the target object; the early-return paths in OnEnter call Finish, so
        /// the update logic runs only once it is assigned.
        /// </summary>
        private AudioSource audioSource;
        /// <summary>
        /// The volume the fade-in ramps to and the fade-out ramps from, captured when the clip
        /// starts.
        /// </summary>
        private float originalVolume;
        private bool isFadingIn;
        private bool isFadingOut;
        private float fadeTimer;

        public override void Reset()
        {
            gameObject = null;
            audioClip = null;
            volume = 1f;
            fadeInTime = 1f;
            fadeOutTime = 1f;
            onPlayEvent = null;
            onFinishedEvent = null;
            // Reset also clears the runtime fields, so a reset action starts with no cached source
            // or fade in progress.
            audioSource = null;
            originalVolume = 0f;
            isFadingIn = false;
            isFadingOut = false;
            fadeTimer = 0f;
        }

        public override void OnEnter()
        {
            // A missing target finishes quietly, whereas a target without an AudioSource also logs
            // an error; neither sends an event.
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            audioSource = go.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                LogError("Missing AudioSource component");
                Finish();
                return;
            }

            audioSource.clip = audioClip;
            // Starting at zero volume gives the fade-in its starting point, so the clip does not
            // sound at full level on its first frame.
            audioSource.volume = 0f;
            originalVolume = volume.Value;
            audioSource.Play();

            isFadingIn = true;
            isFadingOut = false;
            fadeTimer = 0f;

            // The play event is sent as soon as playback starts, before any fade-in frame.
            Fsm.Event(onPlayEvent);
        }

        public override void OnUpdate()
        {
            if (isFadingIn)
            {
                fadeTimer += Time.deltaTime;
                // Lerp clamps its factor, so the volume never overshoots: with volume 0.8,
                // fadeInTime 2 and 0.5 s elapsed the source is at 0.8 × 0.25 = 0.2.
                audioSource.volume = Mathf.Lerp(0f, originalVolume, fadeTimer / fadeInTime.Value);

                if (fadeTimer >= fadeInTime.Value)
                {
                    // Clearing the flag moves to the waiting phase, and zeroing the timer lets the
                    // later fade-out count from its own start.
                    isFadingIn = false;
                    fadeTimer = 0f;
                }
            }
            else if (isFadingOut)
            {
                fadeTimer += Time.deltaTime;
                audioSource.volume = Mathf.Lerp(originalVolume, 0f, fadeTimer / fadeOutTime.Value);

                if (fadeTimer >= fadeOutTime.Value)
                {
                    // After the fade-out completes the source is stopped, the finished event is
                    // sent and then the action finishes, in that order.
                    audioSource.Stop();
                    isFadingOut = false;
                    Fsm.Event(onFinishedEvent);
                    Finish();
                }
            }
            else
            {
                // This phase waits for the clip to stop by itself; if the source is set to loop
                // that does not happen, and the action stays here until the state is left.
                if (!audioSource.isPlaying)
                {
                    isFadingOut = true;
                    fadeTimer = 0f;
                }
            }
        }

        public override void OnExit()
        {
            // OnUpdate no longer runs once the state is left, so a clip still playing stops here.
            if (audioSource != null && audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }
    }
}
