/*
 * A music player driven by a UI button. It plays one clip from a list on the owner's AudioSource
 * and shows the clip's name in a UI Text. On each click it moves to the next clip and fades that
 * name out. OnEnter validates the indices, wires ChangeBgm to the button, finds or adds the
 * AudioSource and starts the first clip through PlayBgm. ChangeBgm advances currentBgmIndex with
 * wrap-around and starts the fade. OnUpdate drives the fade by lerping the text colour to clear
 * over fadeOutTime seconds, then blanks the text.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Audio)]
    [Tooltip("Play BGM Audio Player")]
    public class PlayBgmAudioPlayer : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("UI Buttonを指定します。")]
        public FsmOwnerDefault uiButton;

        [RequiredField]
        [Tooltip("BGMの数を指定します。")]
        public FsmInt numBgms;

        /// <summary>
        /// Each entry's Value is cast to AudioClip in PlayBgm.
        /// </summary>
        [RequiredField]
        [Tooltip("BGMを指定します。")]
        public FsmObject[] bgms;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("UI Textを指定します。")]
        public FsmOwnerDefault uiText;

        [Tooltip("最初に再生するBGMのインデックス。")]
        public FsmInt initialBgmIndex;

        [Tooltip("BGMをループ再生するかどうか。")]
        public FsmBool loop;

        [Tooltip("BGMのボリュームを指定します。")]
        public FsmFloat volume;

        [Tooltip("UI Textのフェードアウトにかかる時間（秒）")]
        public FsmFloat fadeOutTime;

        /// <summary>
        /// Index of the clip now playing; ChangeBgm advances from here.
        /// </summary>
        private int currentBgmIndex;
        private AudioSource audioSource;
        private Button button;
        private Text text;
        /// <summary>
        /// Set by ChangeBgm and cleared by OnUpdate once the fade completes; fadeStartTime marks
        /// when the fade began.
        /// </summary>
        private bool isFadingOut;
        private float fadeStartTime;
        /// <summary>
        /// Captured once in OnEnter; it is the fade's starting colour and is restored by PlayBgm
        /// for each new clip.
        /// </summary>
        private Color originalTextColor;

        public override void Reset()
        {
            uiButton = null;
            numBgms = 0;
            bgms = new FsmObject[0];
            uiText = null;
            initialBgmIndex = 0;
            loop = true;
            volume = 1f;
            fadeOutTime = 1f;
        }

        public override void OnEnter()
        {
            // Rejects a count of zero or less and a start index outside 0..numBgms-1 or past the
            // bgms array.
            if (numBgms.Value <= 0 || initialBgmIndex.Value < 0 || initialBgmIndex.Value >= numBgms.Value || initialBgmIndex.Value >= bgms.Length)
            {
                Finish();
                return;
            }

            GameObject buttonObject = Fsm.GetOwnerDefaultTarget(uiButton);
            button = buttonObject.GetComponent<Button>();
            if (button != null)
            {
                // The listener stays after the state is left; one added on an earlier entry is
                // taken off first, so one click skips one track.
                button.onClick.RemoveListener(ChangeBgm);
                button.onClick.AddListener(ChangeBgm);
            }

            GameObject textObject = Fsm.GetOwnerDefaultTarget(uiText);
            text = textObject.GetComponent<Text>();
            // Read before any track is played, so it holds the colour the text had when the state
            // was entered.
            originalTextColor = text.color;

            // An AudioSource already on the owner is reused; otherwise one is added.
            audioSource = Owner.gameObject.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = Owner.gameObject.AddComponent<AudioSource>();
            }

            currentBgmIndex = initialBgmIndex.Value;
            isFadingOut = false;
            PlayBgm(initialBgmIndex.Value);

            // The name fades out in OnUpdate after each click, so the action finishes here only
            // without a button.
            if (button == null)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (isFadingOut)
            {
                // Example: with fadeOutTime 1 and a click at 10.0 s, at 10.5 s t is 0.5 and the
                // text is halfway to clear; Color.Lerp clamps t above 1.
                float t = (Time.time - fadeStartTime) / fadeOutTime.Value;
                text.color = Color.Lerp(originalTextColor, Color.clear, t);

                if (t >= 1f)
                {
                    isFadingOut = false;
                    // The text is emptied once fully faded; the next PlayBgm call sets the new
                    // name and restores the colour.
                    text.text = "";
                }
            }
        }

        private void ChangeBgm()
        {
            // Moves on from the track now playing, wrapping to the first after the last.
            currentBgmIndex++;
            // Both bounds are checked so that a numBgms larger than the array never indexes past
            // its end; with 3 clips, index 2 advances to 3 and wraps to 0.
            if (currentBgmIndex >= numBgms.Value || currentBgmIndex >= bgms.Length)
            {
                currentBgmIndex = 0;
            }

            isFadingOut = true;
            fadeStartTime = Time.time;

            PlayBgm(currentBgmIndex);
        }

        private void PlayBgm(int index)
        {
            // Stopping first ends the previous clip before the clip is swapped.
            audioSource.Stop();
            audioSource.clip = (AudioClip)bgms[index].Value;
            audioSource.loop = loop.Value;
            audioSource.volume = volume.Value;
            audioSource.Play();

            text.text = audioSource.clip.name;
            text.color = originalTextColor;
        }

    }
}
