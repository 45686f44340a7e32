/*
 * Runs one action inside a hosted state machine: Sprint, at level 1, gains 2 through
 * AddToSkillLevelByName. After one host step the level is 3 and the machine is in FINISHED.
 */
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class FsmHostTests : HostTest
{
    [Fact]
    public void StatesRunInTurnThroughFinished()
    {
        var skills = ScriptableObject.CreateInstance<SkillData>();
        skills.Initialize(1);
        skills.skills[0].skillName = "Sprint";
        skills.skills[0].LevelNow = 1;
        var fsm = Fsm(new AddToSkillLevelByName(), a => { a.skillData = skills; a.skillName.Value = "Sprint"; a.amountToAdd.Value = 2; }, "FINISHED");
        Host.Run(1);
        Assert.Equal(3, skills.skills[0].LevelNow);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }
}
