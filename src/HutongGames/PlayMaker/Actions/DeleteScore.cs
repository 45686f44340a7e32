/*
 * Sets the eight ScoreData fields listed below to zero, writing into the assigned asset itself,
 * once on entry or on every frame while everyFrame is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Resets all values in the specified ScoreData ScriptableObject.")]
    public class DeleteScore : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Target ScoreData ScriptableObject.")]
        public ScoreData scoreData;

        /// <summary>
        /// When true, the fields are zeroed again each frame, so values written elsewhere during
        /// the state are overwritten.
        /// </summary>
        [Tooltip("Reset every frame (usually false).")]
        public bool everyFrame;

        public override void Reset()
        {
            scoreData = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            ResetScore();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            ResetScore();
        }

        private void ResetScore()
        {
            // With no asset assigned, the action changes nothing, though OnEnter still finishes it
            // when everyFrame is false.
            if (scoreData == null) return;

            // Reset all score-related values
            scoreData.saidai = 0;
            scoreData.maisuu = 0;
            scoreData.tixyuusin = 0;
            scoreData.kixyori = 0;
            scoreData.nopan = 0;
            scoreData.taiho = 0;
            scoreData.satuei = 0;
            scoreData.clea = 0f;
        }
    }
}
