/*
 * Sets the value of each entry in a stage asset's eventBoolList to false, once on entry or on
 * every frame while everyFrame is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Sets all EventBoolData values in AddScritableObjectForEventBoolValue to false.")]
    public class DeleteStage : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Target ScriptableObject that contains event bool data.")]
        public AddScritableObjectForEventBoolValue stageData;

        [Tooltip("Reset every frame (usually false).")]
        public bool everyFrame;

        public override void Reset()
        {
            stageData = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            ResetAllBools();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            ResetAllBools();
        }

        private void ResetAllBools()
        {
            // A missing asset or list leaves everything as it is, and an empty list runs the loop
            // zero times. Entries are changed in place, so anything holding the same asset sees
            // them cleared.
            if (stageData == null || stageData.eventBoolList == null)
                return;

            for (int i = 0; i < stageData.eventBoolList.Count; i++)
            {
                stageData.eventBoolList[i].value = false;
            }
        }
    }
}
