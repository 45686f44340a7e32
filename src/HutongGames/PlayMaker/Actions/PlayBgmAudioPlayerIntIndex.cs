/*
 * Plays a clip from an AudioClip array on the owner's AudioSource and uses the int variable
 * initialBgmIndex as a live selector. OnEnter validates the index, finds or adds the AudioSource
 * and plays the first clip. Each frame, OnUpdate compares initialBgmIndex with previousBgmIndex
 * and switches clip when they differ, then writes the playing clip's name into currentBgmTitle.
 * Only an invalid start makes the action finish, so otherwise the switching lasts as long as the
 * state.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Audio)]
    [Tooltip("Play BGM Audio Player with Int Index")]
    public class PlayBgmAudioPlayerIntIndex : FsmStateAction
    {
        [RequiredField]
        [Tooltip("BGMの数を指定します。")]
        public FsmInt numBgms;

        [RequiredField]
        [Tooltip("BGMを指定します。")]
        public AudioClip[] bgms;

        [Tooltip("最初に再生するBGMのインデックス。")]
        public FsmInt initialBgmIndex;

        [Tooltip("BGMをループ再生するかどうか。")]
        public FsmBool loop;

        [Tooltip("BGMのボリュームを指定します。")]
        public FsmFloat volume;

        [Tooltip("現在再生中のBGMのタイトルを格納する変数")]
        [UIHint(UIHint.Variable)]
        public FsmString currentBgmTitle;

        /// <summary>
        /// Index last handed to PlayBgm; a difference between it and initialBgmIndex is what
        /// triggers a switch.
        /// </summary>
        private int previousBgmIndex;
        private AudioSource audioSource;

        public override void Reset()
        {
            numBgms = 0;
            bgms = new AudioClip[0];
            initialBgmIndex = 0;
            loop = true;
            volume = 1f;
            currentBgmTitle = null;
        }

        public override void OnEnter()
        {
            // The starting index is checked against numBgms. A later change to initialBgmIndex
            // that falls outside bgms is ignored.
            if (numBgms.Value <= 0 || initialBgmIndex.Value < 0 || initialBgmIndex.Value >= numBgms.Value)
            {
                Finish();
                return;
            }

            audioSource = Owner.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = Owner.gameObject.AddComponent<AudioSource>();
            }

            PlayBgm(initialBgmIndex.Value);
            previousBgmIndex = initialBgmIndex.Value;
        }

        public override void OnUpdate()
        {
            if (initialBgmIndex.Value != previousBgmIndex && initialBgmIndex.Value >= 0 && initialBgmIndex.Value < bgms.Length)
            {
                audioSource.Stop();
                PlayBgm(initialBgmIndex.Value);
                previousBgmIndex = initialBgmIndex.Value;
            }
            // Written every frame, and set to an empty string when the source has no clip.
            currentBgmTitle.Value = audioSource.clip != null ? audioSource.clip.name : "";
        }

        private void PlayBgm(int index)
        {
            audioSource.clip = bgms[index];
            audioSource.loop = loop.Value;
            audioSource.volume = volume.Value;
            audioSource.Play();
        }

        public override void OnExit()
        {
        }
    }
}
