/*
 * Switches the project's quality level to the index in qualityLevel, once on entry or every frame
 * when everyFrame is set. SetQualityLevel checks the index against QualitySettings.names, applies
 * it, and logs either the new level's name or a warning for an out-of-range index.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Graphics)]
    [Tooltip("Changes the quality settings during gameplay.")]
    public class QualitySettingsChanger : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The quality level to set. Indexed from 0 to the number of quality levels minus 1.")]
        public FsmInt qualityLevel;

        [Tooltip("Repeat every frame. Useful if the quality level changes dynamically.")]
        public bool everyFrame;

        public override void Reset()
        {
            qualityLevel = 0;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            SetQualityLevel();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            if (everyFrame)
            {
                SetQualityLevel();
            }
        }

        private void SetQualityLevel()
        {
            int level = qualityLevel.Value;
            // Example: with six levels configured, indices 0 to 5 are applied and 6 only logs a
            // warning.
            if (level >= 0 && level < QualitySettings.names.Length)
            {
                // Passing true lets Unity apply changes that are costly to switch, such as
                // anti-aliasing.
                QualitySettings.SetQualityLevel(level, true);
                Debug.Log("Quality level set to: " + QualitySettings.names[level]);
            }
            else
            {
                Debug.LogWarning("Invalid quality level index: " + level);
            }
        }
    }
}
