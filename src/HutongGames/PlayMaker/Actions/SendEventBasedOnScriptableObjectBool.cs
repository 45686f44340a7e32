/*
 * Looks up an entry by name in a SkillData asset's skills array. If that entry is learned it sends
 * onEvent, otherwise offEvent, then finishes in the same frame. A missing asset, a null or empty
 * skills array, or a name with no match each log an error and send no event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Send an event based on whether a specified element's name bool in a ScriptableObject is on or off.")]
    public class SendEventBasedOnScriptableObjectBool : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The ScriptableObject to check.")]
        public SkillData skillData;
        
        [RequiredField]
        [Tooltip("The name of the element to check.")]
        public FsmString elementName;
        
        [RequiredField]
        [Tooltip("The event to send if the element's bool is on.")]
        public FsmEvent onEvent;
        
        [RequiredField]
        [Tooltip("The event to send if the element's bool is off.")]
        public FsmEvent offEvent;

        public override void Reset()
        {
            skillData = null;
            elementName = null;
            onEvent = null;
            offEvent = null;
        }

        public override void OnEnter()
        {
            if (skillData == null)
            {
                LogError("SkillData is not set!");
                Finish();
                return;
            }

            // Both null and zero-length arrays are caught here, so the loop below can index skills
            // directly.
            if (skillData.skills == null || skillData.skills.Length == 0)
            {
                LogError("SkillData has not been initialized!");
                Finish();
                return;
            }

            // Records whether the loop matched, so a missing name can be reported after it.
            bool elementFound = false;

            for (int i = 0; i < skillData.skills.Length; i++)
            {
                // Names are compared with exact, case-sensitive string equality. Only the first
                // matching entry is used, and any later duplicates are ignored.
                if (skillData.skills[i].skillName == elementName.Value)
                {
                    if (skillData.skills[i].isLearned)
                    {
                        Fsm.Event(onEvent);
                    }
                    else
                    {
                        Fsm.Event(offEvent);
                    }
                    elementFound = true;
                    break;
                }
            }

            if (!elementFound)
            {
                LogError("Element '" + elementName.Value + "' not found in SkillData!");
            }

            Finish();
        }
    }
}
