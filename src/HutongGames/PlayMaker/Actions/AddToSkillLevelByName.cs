/*
 * Finds a skill by name in a SkillData asset, adds an amount to its LevelNow, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Add a value to the LevelNow of a specified skill in a SkillData ScriptableObject.")]
    public class AddToSkillLevelByName : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The SkillData ScriptableObject to modify.")]
        public SkillData skillData;

        [RequiredField]
        [Tooltip("The name of the skill to modify.")]
        public FsmString skillName;

        [RequiredField]
        [Tooltip("The amount to add to the LevelNow.")]
        public FsmInt amountToAdd;

        public override void Reset()
        {
            skillData = null;
            skillName = null;
            amountToAdd = null;
        }

        public override void OnEnter()
        {
            // Check if the SkillData ScriptableObject is assigned
            if (skillData != null)
            {
                // Iterate through the skills to find the one with the matching name
                foreach (var skill in skillData.skills)
                {
                    // The match is an exact, case-sensitive string comparison. If no skill
                    // matches, nothing changes.
                    if (skill.skillName == skillName.Value)
                    {
                        // Add the amount to the LevelNow field
                        skill.LevelNow += amountToAdd.Value;
                        // Stopping at the first match means only one skill changes, even when
                        // several share the name.
                        break;
                    }
                }
            }

            // Finish runs whether or not the asset was set and a skill was found.
            Finish();
        }
    }
}
