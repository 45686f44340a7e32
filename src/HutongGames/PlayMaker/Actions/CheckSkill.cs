/*
 * Finds the first skills entry whose name equals skillName and sets its learned flag to
 * checkSkill. Missing data or an unknown name is reported through LogError, and the action always
 * finishes in the same frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Check or uncheck a specified skill in a SkillData ScriptableObject.")]
    public class CheckSkill : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The SkillData ScriptableObject to modify.")]
        public SkillData skillData;

        [RequiredField]
        [Tooltip("The name of the skill to check or uncheck.")]
        public FsmString skillName;

        [RequiredField]
        [Tooltip("Whether to check (true) or uncheck (false) the skill.")]
        public FsmBool checkSkill;

        public override void Reset()
        {
            skillData = null;
            skillName = null;
            checkSkill = false;
        }

        public override void OnEnter()
        {
            if (skillData == null)
            {
                LogError("SkillData is not set!");
                Finish();
                return;
            }

            // An empty array is treated like an unset one, so nothing is searched and an error is
            // logged.
            if (skillData.skills == null || skillData.skills.Length == 0)
            {
                LogError("SkillData has not been initialized!");
                Finish();
                return;
            }

            bool skillFound = false;

            // Names are compared with ordinal, case-sensitive string equality. Only the first
            // matching entry changes, so a duplicate name later in the array keeps its old flag.
            for (int i = 0; i < skillData.skills.Length; i++)
            {
                if (skillData.skills[i].skillName == skillName.Value)
                {
                    skillData.skills[i].isLearned = checkSkill.Value;
                    skillFound = true;
                    break;
                }
            }

            // Reaching here without a match leaves every flag unchanged; the missing name is only
            // logged.
            if (!skillFound)
            {
                LogError($"Skill '{skillName.Value}' not found in SkillData!");
            }

            Finish();
        }
    }
}
