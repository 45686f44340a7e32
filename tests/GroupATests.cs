using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Group A: FSM variables, events and the ScriptableObject data assets.
public class GroupATests : HostTest
{
    static SkillData Skills(params (string name, int level)[] entries)
    {
        var data = ScriptableObject.CreateInstance<SkillData>();
        data.Initialize(entries.Length);
        for (int i = 0; i < entries.Length; i++)
        {
            data.skills[i].skillName = entries[i].name;
            data.skills[i].LevelNow = entries[i].level;
        }
        return data;
    }

    static AddScritableObjectForEventBoolValue Stages(params (string name, bool value)[] entries)
    {
        var data = ScriptableObject.CreateInstance<AddScritableObjectForEventBoolValue>();
        foreach (var (name, value) in entries)
            data.eventBoolList.Add(new AddScritableObjectForEventBoolValue.EventBoolData { eventName = name, value = value });
        return data;
    }

    static FsmEvent[] Events(params string[] names) => System.Array.ConvertAll(names, Ev);
    static FsmInt[] Ints(params int[] values) => System.Array.ConvertAll(values, v => (FsmInt)v);
    static FsmBool[] Bools(params bool[] values) => System.Array.ConvertAll(values, v => (FsmBool)v);
    static FsmString[] Strings(params string[] values) => System.Array.ConvertAll(values, v => (FsmString)v);

    [Fact]
    public void EventBoolAssetReadsWritesAndWarnsOnUnknownNames()
    {
        var stages = Stages(("stage1", true));
        Assert.True(stages.GetEventBool("stage1"));
        Assert.False(stages.GetEventBool("missing"));
        stages.SetEventBool("stage1", false);
        Assert.False(stages.GetEventBool("stage1"));
        stages.SetEventBool("missing", true);
        Assert.False(stages.HasEvent("missing"));
        Assert.Contains(Debug.messages, m => m.type == LogType.Warning && m.message.Contains("missing"));
    }

    [Fact]
    public void SkillDataInitializeRebuildsTheList()
    {
        var data = Skills(("a", 3));
        data.Initialize(2);
        Assert.Equal(2, data.skills.Length);
        Assert.All(data.skills, s => Assert.Equal(0, s.LevelNow));
    }

    [Fact]
    public void AddFloatValueForTimeAddsOnEntryThenEachInterval()
    {
        var value = new FsmFloat();
        Fsm(new AddFloatValueForTime(), a => { a.floatVariable = value; a.addValue.Value = 2f; a.timeInterval.Value = 0.1f; a.everyFrame = true; });
        Host.Run(1);
        Assert.Equal(2f, value.Value);
        Host.Run(5);
        Assert.Equal(4f, value.Value);
    }

    [Fact]
    public void AddFloatValueForTimeWithoutEveryFrameAddsOnce()
    {
        var value = new FsmFloat();
        var fsm = Fsm(new AddFloatValueForTime(), a => { a.floatVariable = value; a.addValue.Value = 2f; a.timeInterval.Value = 0.01f; }, "FINISHED");
        Host.Run(5);
        Assert.Equal(4f, value.Value);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void AddMultipleIntVariablesSumsTheList()
    {
        var sum = new FsmInt();
        Fsm(new AddMultipleIntVariables(), a => { a.intVariables = Ints(1, 2, 39); a.storeResult = sum; });
        Host.Run(1);
        Assert.Equal(42, sum.Value);
    }

    [Fact]
    public void AddToSkillLevelByNameChangesOnlyTheFirstMatch()
    {
        var data = Skills(("Run", 1), ("Run", 1));
        Fsm(new AddToSkillLevelByName(), a => { a.skillData = data; a.skillName.Value = "Run"; a.amountToAdd.Value = 2; });
        Host.Run(1);
        Assert.Equal(new[] { 3, 1 }, new[] { data.skills[0].LevelNow, data.skills[1].LevelNow });
    }

    [Fact]
    public void ChangeIntValueSendsWhenTheVariableChanges()
    {
        var value = new FsmInt { Value = 1 };
        var fsm = Fsm(new ChangeIntValue(), a => { a.intVariable = value; a.onChangeEvent = Ev("CHANGED"); a.everyFrame = true; }, "CHANGED");
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        value.Value = 2;
        Host.Run(1);
        Assert.Equal("CHANGED", fsm.ActiveStateName);
    }

    [Fact]
    public void CheckScriptableObjectElementSetsLearnedWithinRange()
    {
        var data = Skills(("a", 1), ("b", 1));
        Fsm(new CheckScriptableObjectElement(), a => { a.skillData = data; a.elementIndex.Value = 1; a.checkElement.Value = true; });
        Fsm(new CheckScriptableObjectElement(), a => { a.skillData = data; a.elementIndex.Value = 2; a.checkElement.Value = true; });
        Host.Run(1);
        Assert.False(data.skills[0].isLearned);
        Assert.True(data.skills[1].isLearned);
    }

    [Fact]
    public void CheckScriptableObjectElementAndSendEventReadsTheFlag()
    {
        var data = Skills(("a", 1), ("b", 1));
        data.skills[1].isLearned = true;
        var on = Fsm(new CheckScriptableObjectElementAndSendEvent(), a => { a.skillData = data; a.elementIndex.Value = 1; a.isOnEvent = Ev("ON"); a.isOffEvent = Ev("OFF"); }, "ON", "OFF");
        var off = Fsm(new CheckScriptableObjectElementAndSendEvent(), a => { a.skillData = data; a.elementIndex.Value = 0; a.isOnEvent = Ev("ON"); a.isOffEvent = Ev("OFF"); }, "ON", "OFF");
        Host.Run(1);
        Assert.Equal("ON", on.ActiveStateName);
        Assert.Equal("OFF", off.ActiveStateName);
    }

    [Fact]
    public void CheckSkillSetsTheNamedSkillAndLogsAnUnknownName()
    {
        var data = Skills(("a", 1), ("b", 1));
        Fsm(new CheckSkill(), a => { a.skillData = data; a.skillName.Value = "b"; a.checkSkill.Value = true; });
        Fsm(new CheckSkill(), a => { a.skillData = data; a.skillName.Value = "zzz"; a.checkSkill.Value = true; });
        Host.Run(1);
        Assert.True(data.skills[1].isLearned);
        Assert.False(data.skills[0].isLearned);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.Contains("zzz"));
    }

    [Fact]
    public void CheckSkillDataLevelNowTellsUpgradedFromAllAtOne()
    {
        string Run(SkillData data)
        {
            var fsm = Fsm(new CheckSkillDataLevelNow(), a => { a.skillData.Value = data; a.levelNowTwoOrMoreEvent = Ev("UP"); a.levelNowOneEvent = Ev("ONE"); }, "UP", "ONE");
            Host.Run(1);
            return fsm.ActiveStateName;
        }
        Assert.Equal("UP", Run(Skills(("a", 1), ("b", 2))));
        Assert.Equal("ONE", Run(Skills(("a", 1), ("b", 1))));
        Assert.Equal("State", Run(Skills(("a", 1), ("b", 0))));
    }

    [Fact]
    public void PlaceholdersOnlyFinish()
    {
        var a = Fsm(new CheckUIImageFillAndSubtractInt(), null, "FINISHED");
        var b = Fsm(new SetFPSForUIText(), null, "FINISHED");
        Host.Run(1);
        Assert.Equal("FINISHED", a.ActiveStateName);
        Assert.Equal("FINISHED", b.ActiveStateName);
    }

    [Fact]
    public void CompareForFloatValueSendsTheStrictlyClosest()
    {
        string Run(float v)
        {
            Host.Reset();
            var fsm = Fsm(new CompareForFloatValue(), a => { a.floatValue.Value = v; a.value1.Value = 0f; a.value2.Value = 5f; a.value3.Value = 10f; a.event1 = Ev("E1"); a.event2 = Ev("E2"); a.event3 = Ev("E3"); }, "E1", "E2", "E3");
            Host.Run(1);
            return fsm.ActiveStateName;
        }
        Assert.Equal("E1", Run(1f));
        Assert.Equal("E2", Run(6f));
        Assert.Equal("E3", Run(9f));
        Assert.Equal("State", Run(2.5f));
    }

    [Fact]
    public void CompareIntForEventPrefersListMatchesThenLessOrGreater()
    {
        string Run(int v)
        {
            Host.Reset();
            var fsm = Fsm(new CompareIntForEvent(), a => { a.intVariable.Value = v; a.compareTo.Value = 5; a.compareToValues = Ints(3, 7); a.sendEvents = Events("THREE", "SEVEN"); a.lessThan = Ev("LESS"); a.greaterThan = Ev("MORE"); }, "THREE", "SEVEN", "LESS", "MORE");
            Host.Run(1);
            return fsm.ActiveStateName;
        }
        Assert.Equal("THREE", Run(3));
        Assert.Equal("SEVEN", Run(7));
        Assert.Equal("LESS", Run(1));
        Assert.Equal("MORE", Run(9));
        Assert.Equal("State", Run(5));
    }
}
