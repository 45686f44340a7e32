/*
 * Sets the learned flag of one entry in a SkillData asset's skills array, chosen by index, to the
 * value of checkElement, and then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Check a specified element in a ScriptableObject.")]
    public class CheckScriptableObjectElement : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The ScriptableObject to check.")]
        public SkillData skillData;

        [RequiredField]
        [Tooltip("The index of the element to check.")]
        public FsmInt elementIndex;

        [RequiredField]
        [Tooltip("Check or uncheck the element.")]
        public FsmBool checkElement;

        public override void OnEnter()
        {
            // An index outside 0 to Length-1, or a missing asset or array, skips the write without
            // any message. For example, index 3 with three skills changes nothing, yet the action
            // still finishes.
            if (skillData != null && skillData.skills != null && elementIndex.Value >= 0 && elementIndex.Value < skillData.skills.Length)
            {
                skillData.skills[elementIndex.Value].isLearned = checkElement.Value;
            }

            Finish();
        }
    }
}
