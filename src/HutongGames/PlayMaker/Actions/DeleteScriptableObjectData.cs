/*
 * Resets every skill in a SkillData asset to LevelNow 1 and not learned. The change is made on the
 * asset itself, so every reader of that asset sees the reset.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Initializes the SkillData ScriptableObject, setting LevelNow to 1 and isLearned to false for all skills.")]
    public class DeleteScriptableObjectData : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The SkillData ScriptableObject to initialize.")]
        [ObjectType(typeof(SkillData))]
        public FsmObject skillDataObject;

        public override void Reset()
        {
            skillDataObject = null;
        }

        public override void OnEnter()
        {
            InitializeSkillData();
            Finish();
        }


        private void InitializeSkillData()
        {
            // The as cast gives null both for an empty variable and for an object of another type,
            // and both cases log the same error.
            SkillData skillData = skillDataObject.Value as SkillData;
            if (skillData != null)
            {
                // Each entry is changed in place through the loop variable. No new skills are
                // created, and the array length stays the same.
                foreach (var skill in skillData.skills)
                {
                    skill.LevelNow = 1;
                    skill.isLearned = false;
                }
            }
            else
            {
                Debug.LogError("The specified object is not a SkillData ScriptableObject.");
            }
        }
    }
}
