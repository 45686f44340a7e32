/*
 * Looks up a skill by name in a SkillData asset and writes two FSM variables: its current level
 * and the value that level maps to. OnEnter runs the lookup once and then finishes, whether or not
 * the skill was found.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom Actions")]
    public class GetSkillLevel : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The SkillData ScriptableObject")]
        [ObjectType(typeof(SkillData))]
        public FsmObject skillData;

        [RequiredField]
        [Tooltip("The name of the skill to search for")]
        public FsmString skillName;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the skill level in this variable")]
        public FsmFloat skillLevel;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the current level (LevelNow) in this variable")]
        public FsmInt currentLevel;

        public override void Reset()
        {
            skillData = null;
            skillName = null;
            skillLevel = null;
            currentLevel = null;
        }

        public override void OnEnter()
        {
            DoGetSkillLevel();
            Finish();
        }

        private void DoGetSkillLevel()
        {
            if (skillData.Value == null)
            {
                Debug.LogError("SkillData is null");
                return;
            }

            var mySkillData = skillData.Value as SkillData;
            if (mySkillData == null)
            {
                Debug.LogError("Failed to cast SkillData");
                return;
            }

            // Only the first skill with a matching name is read. If no skill matches, a warning is
            // logged and both outputs keep their previous values.
            foreach (var skillInfo in mySkillData.skills)
            {
                if (skillInfo.skillName == skillName.Value)
                {
                    // currentLevel is written before the switch, so it is set even when LevelNow
                    // falls to the default case.
                    currentLevel.Value = skillInfo.LevelNow;

                    // LevelNow is one higher than the number of the field it selects: 2 reads
                    // Level1, 3 reads Level2 and 4 reads Level3. For example, LevelNow 3 stores
                    // Level2 in skillLevel, and any other level, such as 1 or 5, stores 0.
                    switch (skillInfo.LevelNow)
                    {
                        case 2:
                            skillLevel.Value = skillInfo.Level1;
                            break;
                        case 3:
                            skillLevel.Value = skillInfo.Level2;
                            break;
                        case 4:
                            skillLevel.Value = skillInfo.Level3;
                            break;
                        default:
                            skillLevel.Value = 0f;
                            break;
                    }
                    return;
                }
            }

            Debug.LogWarning($"Skill with name {skillName.Value} not found");
        }
    }
}
