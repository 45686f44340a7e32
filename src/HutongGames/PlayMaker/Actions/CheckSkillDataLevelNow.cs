/*
 * Scans every skill in a SkillData held by an object variable and sends one of two events based on
 * the LevelNow values. Two flags are gathered in a single pass, and together they decide which
 * event, if any, goes out.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.ScriptControl)]
    [Tooltip("Checks if any SkillInfo in the SkillData ScriptableObject has LevelNow >= 2.")]
    public class CheckSkillDataLevelNow : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The SkillData ScriptableObject to check.")]
        public FsmObject skillData;

        [Tooltip("Event to send if any SkillInfo has LevelNow >= 2.")]
        public FsmEvent levelNowTwoOrMoreEvent;

        [Tooltip("Event to send if all SkillInfos have LevelNow = 1.")]
        public FsmEvent levelNowOneEvent;

        public override void Reset()
        {
            skillData = null;
            levelNowTwoOrMoreEvent = null;
            levelNowOneEvent = null;
        }

        public override void OnEnter()
        {
            // A variable that is empty or holds another type skips the scan and sends nothing.
            if (skillData.Value is SkillData)
            {
                SkillData skillDataScript = skillData.Value as SkillData;
                bool hasLevelTwoOrMore = false;
                bool allLevelOne = true;

                // Both flags are kept over the whole loop. Levels 1, 3, 1 make hasLevelTwoOrMore
                // true and allLevelOne false, while levels 1, 1 give the reverse.
                foreach (var skill in skillDataScript.skills)
                {
                    if (skill.LevelNow >= 2)
                    {
                        hasLevelTwoOrMore = true;
                    }
                    if (skill.LevelNow != 1)
                    {
                        allLevelOne = false;
                    }
                }

                // A level of two or more wins. With no skills at all, allLevelOne stays true and
                // levelNowOneEvent is sent. A level of 0 or below with none above 1 sends neither
                // event.
                if (hasLevelTwoOrMore)
                {
                    Fsm.Event(levelNowTwoOrMoreEvent);
                }
                else if (allLevelOne)
                {
                    Fsm.Event(levelNowOneEvent);
                }
            }

            Finish();
        }
    }
}
