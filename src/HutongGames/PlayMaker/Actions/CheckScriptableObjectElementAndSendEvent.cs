/*
 * Reads the learned flag of one skills entry, chosen by index, and sends isOnEvent when the flag
 * is set or isOffEvent when it is not. The action only reads the asset and finishes in the same
 * frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Check the state of a specified element in a ScriptableObject and send events based on its state.")]
    public class CheckScriptableObjectElementAndSendEvent : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The ScriptableObject to check.")]
        public SkillData skillData;

        [RequiredField]
        [Tooltip("The index of the element to check.")]
        public FsmInt elementIndex;

        [RequiredField]
        [Tooltip("Event to send if the element is ON.")]
        public FsmEvent isOnEvent;

        [RequiredField]
        [Tooltip("Event to send if the element is OFF.")]
        public FsmEvent isOffEvent;

        public override void OnEnter()
        {
            // With no asset, no array or an index out of range, neither event is sent, so the
            // state stays where it is unless another action moves it.
            if (skillData != null && skillData.skills != null && elementIndex.Value >= 0 && elementIndex.Value < skillData.skills.Length)
            {
                bool isLearned = skillData.skills[elementIndex.Value].isLearned;

                if (isLearned)
                {
                    Fsm.Event(isOnEvent);
                }
                else
                {
                    Fsm.Event(isOffEvent);
                }
            }

            Finish();
        }
    }
}
