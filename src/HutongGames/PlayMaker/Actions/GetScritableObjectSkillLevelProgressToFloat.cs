/*
 * Turns the levels in a SkillData asset into one completion percentage. The result goes to an FSM
 * float and, if they are set, to a UI Text and an Image fill. CalculateProgress sums current and
 * maximum levels over the skills that can be raised. It subtracts the starting level of 1 for each
 * skill, then divides the levels gained by the levels available. SetUI mirrors the result to the
 * UI. This runs once on entry, and also each frame when everyFrame is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.StateMachine)]
    [Tooltip("Calculates total skill progress from SkillData ScriptableObject and stores it as a float percentage (0?100). Also updates UI Text and Image FillAmount.")]
    public class GetScritableObjectSkillLevelProgressToFloat : FsmStateAction
    {
        [RequiredField]
        [Tooltip("SkillData ScriptableObject")]
        public SkillData skillData;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Progress percentage (0 - 100)")]
        public FsmFloat progressResult;

        [Tooltip("UI Text to display progress percentage (one decimal place)")]
        public Text progressText;

        [Tooltip("UI Image to display progress with FillAmount (0 - 1)")]
        public Image progressFillImage;

        [Tooltip("Repeat every frame")]
        public bool everyFrame;

        public override void Reset()
        {
            skillData = null;
            progressResult = null;
            progressText = null;
            progressFillImage = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            CalculateProgress();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            CalculateProgress();
        }

        private void CalculateProgress()
        {
            // With no data, the result and any UI are set to 0 rather than left at their old
            // values.
            if (skillData == null || skillData.skills == null || skillData.skills.Length == 0)
            {
                SetUI(0f);
                progressResult.Value = 0f;
                return;
            }

            int totalCurrentLevel = 0;
            int totalMaxLevel = 0;
            int validSkillCount = 0;

            foreach (var skill in skillData.skills)
            {
                // Skills with a maximum level of 1 or less cannot be raised, so they are left out
                // of every total and out of the count.
                if (skill == null || skill.LevelMAX <= 1)
                    continue;

                totalCurrentLevel += skill.LevelNow;
                totalMaxLevel += skill.LevelMAX;
                validSkillCount++;
            }

            if (validSkillCount == 0)
            {
                SetUI(0f);
                progressResult.Value = 0f;
                return;
            }

            int baseLevelTotal = validSkillCount; // Each skill has Level 1 by default
            int usedLevels = totalCurrentLevel - baseLevelTotal;
            int maxUsableLevels = totalMaxLevel - baseLevelTotal;

            // This guards the division against a zero or negative range of levels.
            if (maxUsableLevels <= 0)
            {
                SetUI(0f);
                progressResult.Value = 0f;
                return;
            }

            // Example: two skills at 3/5 and 1/4 give totals of 4 and 9. Subtracting the base of 2
            // leaves 2 levels used out of 7 possible, so the progress is about 28.57.
            float progress = ((float)usedLevels / maxUsableLevels) * 100f;
            // The clamp keeps the result between 0 and 100 even if a LevelNow is below 1 or above
            // its LevelMAX.
            progress = Mathf.Clamp(progress, 0f, 100f);

            progressResult.Value = progress;
            SetUI(progress);
        }

        private void SetUI(float progress)
        {
            if (progressText != null)
            {
                // The text shows one decimal place in the current culture's number format,
                // followed by a space and a percent sign, for example 28.6 %.
                progressText.text = progress.ToString("F1") + " %";
            }

            if (progressFillImage != null)
            {
                // The fill amount runs from 0 to 1, so a progress of 28.6 becomes 0.286.
                progressFillImage.fillAmount = Mathf.Clamp01(progress / 100f);
            }
        }
    }
}
