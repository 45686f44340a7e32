/*
 * Looks up a skill by name in a SkillData asset and writes its price for level 1, 2 or 3 into the
 * price variable. The lookup and the write both happen in OnEnter, and the action finishes in the
 * same frame. If the asset is missing or the skill is not found, a warning is logged and price is
 * left unchanged.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Vector3)]
    [Tooltip("Set the price of a skill for a specified level from a SkillData ScriptableObject.")]
    public class SetSkillPriceStoreForLevel : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The SkillData ScriptableObject containing the skill data.")]
        public SkillData skillData;

        [RequiredField]
        [Tooltip("The name of the skill to get the price for.")]
        public FsmString skillName;

        [RequiredField]
        [Tooltip("The level to get the price for.")]
        public FsmInt level;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the price of the skill for the specified level in this variable.")]
        public FsmInt price;

        public override void Reset()
        {
            skillData = null;
            skillName = null;
            level = null;
            price = null;
        }

        public override void OnEnter()
        {
            if (skillData != null)
            {
                // -1 marks "not found" because every real array index is 0 or greater.
                int skillIndex = -1;

                // A linear search that stops at the first match, so when two skills share a name
                // the earlier one wins. The comparison is an exact, case-sensitive string match.
                for (int i = 0; i < skillData.skills.Length; i++)
                {
                    if (skillData.skills[i].skillName == skillName.Value)
                    {
                        skillIndex = i;
                        break;
                    }
                }

                if (skillIndex != -1)
                {
                    // Stays 0 when the level has no matching case.
                    int calculatedPrice = 0;

                    // Only levels 1, 2 and 3 map to the Price1, Price2 and Price3 fields.
                    switch (level.Value)
                    {
                        case 1:
                            calculatedPrice = skillData.skills[skillIndex].Price1;
                            break;
                        case 2:
                            calculatedPrice = skillData.skills[skillIndex].Price2;
                            break;
                        case 3:
                            calculatedPrice = skillData.skills[skillIndex].Price3;
                            break;
                        default:
                            // For an unsupported level, such as 0 or 4, this warning is logged and
                            // price is still written, with 0.
                            Debug.LogWarning("Level not supported for price calculation.");
                            break;
                    }

                    price.Value = calculatedPrice;
                }
                else
                {
                    // When the name is not found, price keeps its previous value; it is not reset
                    // to 0.
                    Debug.LogWarning("Skill not found in SkillData.");
                }
            }
            else
            {
                Debug.LogWarning("Invalid SkillData.");
            }

            Finish();
        }
    }
}
