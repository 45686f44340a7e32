/*
 * Copies the price of a named skill from a SkillData asset into an FSM int and finishes in the
 * same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Get the price of a skill from a SkillData ScriptableObject.")]
    public class GetStoreSkillPrice : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The SkillData ScriptableObject containing the skills.")]
        public SkillData skillData;

        [RequiredField]
        [Tooltip("The name of the skill whose price you want to get.")]
        public FsmString skillName;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the price of the skill here.")]
        public FsmInt storeSkillPrice;

        public override void Reset()
        {
            skillData = null;
            skillName = null;
            storeSkillPrice = null;
        }

        public override void OnEnter()
        {
            // If the asset or its skills array is missing, or no name matches, storeSkillPrice is
            // left unchanged and nothing is logged. The loop stops at the first match.
            if (skillData != null && skillData.skills != null)
            {
                for (int i = 0; i < skillData.skills.Length; i++)
                {
                    if (skillData.skills[i].skillName == skillName.Value)
                    {
                        storeSkillPrice.Value = skillData.skills[i].price;
                        break;
                    }
                }
            }
            Finish();
        }
    }
}
