/*
 * Checks custom PlayMaker actions and the data assets they read and write, one behaviour per test.
 * Each test builds its data with the Skills and Stages helpers. It then wires an action into a
 * machine through the inherited Fsm helper, using a configure callback and trailing event names;
 * the machine moves to the state named after whichever event fires. Next it advances the shared
 * Host a number of steps and asserts on variables, asset fields, the machine's active state name
 * or the Debug.messages log. An expected name of "State" marks a machine still in its first state.
 * Tests that build a machine several times call Host.Reset before each build.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Group A: FSM variables, events and the ScriptableObject data assets.
public class GroupATests : HostTest
{
    /// <summary>
    /// Builds a SkillData asset whose array Initialize sizes to the entry count, then names each
    /// slot and sets its current level in order, so entry i of the call is skills[i].
    /// </summary>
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

    /// <summary>
    /// Appends one EventBoolData per pair to eventBoolList; a repeated name is added again as
    /// given, nothing is merged.
    /// </summary>
    static AddScritableObjectForEventBoolValue Stages(params (string name, bool value)[] entries)
    {
        var data = ScriptableObject.CreateInstance<AddScritableObjectForEventBoolValue>();
        foreach (var (name, value) in entries)
            data.eventBoolList.Add(new AddScritableObjectForEventBoolValue.EventBoolData { eventName = name, value = value });
        return data;
    }

    /// <summary>
    /// Events maps each name through Ev; the other three lean on the implicit conversions from
    /// plain values to FsmInt, FsmBool and FsmString.
    /// </summary>
    static FsmEvent[] Events(params string[] names) => System.Array.ConvertAll(names, Ev);
    static FsmInt[] Ints(params int[] values) => System.Array.ConvertAll(values, v => (FsmInt)v);
    static FsmBool[] Bools(params bool[] values) => System.Array.ConvertAll(values, v => (FsmBool)v);
    static FsmString[] Strings(params string[] values) => System.Array.ConvertAll(values, v => (FsmString)v);

    [Fact]
    public void EventBoolAssetReadsWritesAndWarnsOnUnknownNames()
    {
        var stages = Stages(("stage1", true));
        Assert.True(stages.GetEventBool("stage1"));
        // An unknown name reads as false rather than failing.
        Assert.False(stages.GetEventBool("missing"));
        stages.SetEventBool("stage1", false);
        Assert.False(stages.GetEventBool("stage1"));
        // Writing an unknown name must not add it: the asset still lacks "missing", and a warning
        // naming it is logged instead.
        stages.SetEventBool("missing", true);
        Assert.False(stages.HasEvent("missing"));
        Assert.Contains(Debug.messages, m => m.type == LogType.Warning && m.message.Contains("missing"));
    }

    [Fact]
    public void SkillDataInitializeRebuildsTheList()
    {
        var data = Skills(("a", 3));
        // Reinitializing replaces the whole array: one entry at level 3 becomes two fresh entries,
        // both at level 0.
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
        // The first step adds 2 on entering; the test expects exactly one more addition of 2
        // within the next five steps, giving 4.
        Host.Run(5);
        Assert.Equal(4f, value.Value);
    }

    [Fact]
    public void AddFloatValueForTimeWithoutEveryFrameAddsOnce()
    {
        var value = new FsmFloat();
        // With a 0.01 interval and no everyFrame, the expected 4 is one addition on entry plus one
        // after the interval; the action then finishes and the machine takes FINISHED.
        var fsm = Fsm(new AddFloatValueForTime(), a => { a.floatVariable = value; a.addValue.Value = 2f; a.timeInterval.Value = 0.01f; }, "FINISHED");
        Host.Run(5);
        Assert.Equal(4f, value.Value);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void AddMultipleIntVariablesSumsTheList()
    {
        var sum = new FsmInt();
        // Sums the list, 1 + 2 + 39 = 42, into storeResult.
        Fsm(new AddMultipleIntVariables(), a => { a.intVariables = Ints(1, 2, 39); a.storeResult = sum; });
        Host.Run(1);
        Assert.Equal(42, sum.Value);
    }

    [Fact]
    public void AddToSkillLevelByNameChangesOnlyTheFirstMatch()
    {
        // Both entries are named Run, yet only index 0 gains the 2, so the lookup stops at the
        // first match: levels become 3 and 1.
        var data = Skills(("Run", 1), ("Run", 1));
        Fsm(new AddToSkillLevelByName(), a => { a.skillData = data; a.skillName.Value = "Run"; a.amountToAdd.Value = 2; });
        Host.Run(1);
        Assert.Equal(new[] { 3, 1 }, new[] { data.skills[0].LevelNow, data.skills[1].LevelNow });
    }

    [Fact]
    public void ChangeIntValueSendsWhenTheVariableChanges()
    {
        var value = new FsmInt { Value = 1 };
        // For two steps the value stays 1 and the machine stays in State; setting 2 then makes the
        // next step send CHANGED, so each step compares against the value seen before.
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
        // Index 1 lies inside the two-entry list and is marked learned; index 2 is past the end,
        // and entry 0 must stay unlearned.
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
        // Entry 1 is learned and entry 0 is not, so the two machines take ON and OFF respectively.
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
        // An unknown name marks no entry and logs an error naming it.
        Fsm(new CheckSkill(), a => { a.skillData = data; a.skillName.Value = "zzz"; a.checkSkill.Value = true; });
        Host.Run(1);
        Assert.True(data.skills[1].isLearned);
        Assert.False(data.skills[0].isLearned);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.Contains("zzz"));
    }

    [Fact]
    public void CheckSkillDataLevelNowTellsUpgradedFromAllAtOne()
    {
        // Builds a machine over the given data and reports where it ends after one step. Any level
        // of 2 or more sends UP. All levels at 1 send ONE. A level of 0 with none above 1 sends
        // nothing, so the machine stays in State.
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
        // Given no configuration, both actions are expected only to finish.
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
        // Targets are 0, 5 and 10: 1 is nearest 0, 6 nearest 5 and 9 nearest 10. 2.5 lies exactly
        // between 0 and 5, and that tie sends no event.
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
        // List matches win first: 3 and 7 send their paired events even though 3 < 5 and 7 > 5. 1
        // and 9 fall back to LESS and MORE. 5 equals compareTo and is absent from the list, so it
        // sends nothing.
        Assert.Equal("THREE", Run(3));
        Assert.Equal("SEVEN", Run(7));
        Assert.Equal("LESS", Run(1));
        Assert.Equal("MORE", Run(9));
        Assert.Equal("State", Run(5));
    }
    [Fact]
    public void GetScritableObjectStoreValueReadsTheNamedFieldByType()
    {
        var data = Skills(("Run", 2));
        data.skills[0].price = 300;
        data.skills[0].Level2 = 1.5f;
        FsmInt price = new FsmInt();
        FsmFloat level2 = new FsmFloat();
        // Looks up the entry named Run, then its field by name, and stores into the output
        // matching the field's type. An unknown field name, as in the third machine, logs "Child
        // element not found".
        Fsm(new GetScritableObjectStoreValue(), a => { a.scriptableObject.Value = data; a.elementName.Value = "Run"; a.childElementName.Value = "price"; a.storeIntValue = price; });
        Fsm(new GetScritableObjectStoreValue(), a => { a.scriptableObject.Value = data; a.elementName.Value = "Run"; a.childElementName.Value = "Level2"; a.storeFloatValue = level2; });
        Fsm(new GetScritableObjectStoreValue(), a => { a.scriptableObject.Value = data; a.elementName.Value = "Run"; a.childElementName.Value = "nothing"; });
        Host.Run(1);
        Assert.Equal(300, price.Value);
        Assert.Equal(1.5f, level2.Value);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.Contains("Child element not found"));
    }

    [Fact]
    public void GetScritableObjectStringValueTurnsAnyFieldIntoText()
    {
        var data = Skills(("Run", 3));
        var text = new FsmString();
        // LevelNow holds an int, yet its value 3 comes back as the text "3".
        Fsm(new GetScritableObjectStringValue(), a => { a.scriptableObject.Value = data; a.elementName.Value = "Run"; a.childElementName.Value = "LevelNow"; a.storeStringValue = text; });
        Host.Run(1);
        Assert.Equal("3", text.Value);
    }

    [Fact]
    public void HighScoreDataIsReadSetOnlyWhenBeatenAndCleared()
    {
        var score = ScriptableObject.CreateInstance<ScoreData>();
        score.maisuu = 10;
        score.clea = 12.5f;
        var read = new FsmInt();
        var readFloat = new FsmFloat();
        // The field name picks which output is written: maisuu into the int, clea into the float.
        Fsm(new GetScritableobjectHighScoreData(), a => { a.targetScoreData = score; a.fieldName.Value = "maisuu"; a.storeInt = read; });
        Fsm(new GetScritableobjectHighScoreData(), a => { a.targetScoreData = score; a.fieldName.Value = "clea"; a.storeFloat = readFloat; });
        Host.Run(1);
        Assert.Equal(10, read.Value);
        Assert.Equal(12.5f, readFloat.Value);

        // Writes only when the new value beats the stored one: 5 against maisuu's 10 leaves 10,
        // while 7 against saidai's default 0 stores 7.
        Fsm(new SetScritableobjectHighScoreData(), a => { a.targetScoreData = score; a.fieldName.Value = "maisuu"; a.writeValue.Value = 5; });
        Fsm(new SetScritableobjectHighScoreData(), a => { a.targetScoreData = score; a.fieldName.Value = "saidai"; a.writeValue.Value = 7; });
        Host.Run(1);
        Assert.Equal(10, score.maisuu);
        Assert.Equal(7, score.saidai);

        // Clearing zeroes maisuu, saidai and clea alike.
        Fsm(new DeleteScritableobjectHighScoreData(), a => a.targetScoreData = score);
        Host.Run(1);
        Assert.Equal((0, 0, 0f), (score.maisuu, score.saidai, score.clea));
    }

    [Fact]
    public void GetSkillLevelStoresTheLevelAndItsStat()
    {
        var data = Skills(("Run", 3));
        data.skills[0].Level2 = 1.5f;
        var level = new FsmInt();
        var stat = new FsmFloat();
        // One lookup by name fills both outputs: the current level, 3, and a float the test
        // expects to equal Level2's 1.5.
        Fsm(new GetSkillLevel(), a => { a.skillData.Value = data; a.skillName.Value = "Run"; a.currentLevel = level; a.skillLevel = stat; });
        Host.Run(1);
        Assert.Equal(3, level.Value);
        Assert.Equal(1.5f, stat.Value);
    }

    [Fact]
    public void GetStatusDataAndTimeStoresTheLocalTimeStamp()
    {
        var stamp = new FsmString();
        var before = System.DateTime.Now.ToString("yyyyMMddHHmm");
        Fsm(new GetStatusDataAndTime(), a => a.dateString = stamp);
        Host.Run(1);
        // Only two things are checked: the length, 16, and ordinal ordering at or after the
        // yyyyMMddHHmm time captured before the run.
        Assert.Equal(16, stamp.Value.Length);
        Assert.True(string.CompareOrdinal(stamp.Value, before) >= 0);
    }

    [Fact]
    public void GetStoreSkillPriceStoresThePrice()
    {
        var data = Skills(("a", 1), ("b", 1));
        data.skills[1].price = 250;
        var price = new FsmInt();
        // The price comes from the entry whose name matches, here index 1 with 250.
        Fsm(new GetStoreSkillPrice(), a => { a.skillData = data; a.skillName.Value = "b"; a.storeSkillPrice = price; });
        Host.Run(1);
        Assert.Equal(250, price.Value);
    }

    [Fact]
    public void IntIncreaseEventFiresOnlyAboveThePeak()
    {
        var value = new FsmInt { Value = 5 };
        var fsm = Fsm(new IntIncreaseEvent(), a => { a.intVariable = value; a.increaseEvent = Ev("UP"); a.everyFrame = true; }, "UP");
        var once = new FsmInt { Value = 1 };
        var single = Fsm(new IntIncreaseEvent(), a => { a.intVariable = once; a.increaseEvent = Ev("UP"); }, "UP");
        // The value is lowered to 4 before any step, and the two steps send nothing; 6 later
        // exceeds both 4 and the initial 5, so UP is expected.
        value.Value = 4;
        Host.Run(2);
        Assert.Equal("State", fsm.ActiveStateName);
        value.Value = 6;
        // The machine without everyFrame is still expected to react on a later step when its value
        // rises from 1 to 2.
        once.Value = 2;
        Host.Run(1);
        Assert.Equal("UP", fsm.ActiveStateName);
        Assert.Equal("UP", single.ActiveStateName);
    }

    [Fact]
    public void RoundAndTruncateFloatsToDecimalPlaces()
    {
        FsmFloat rounded = new FsmFloat(), truncated = new FsmFloat(), byDigits = new FsmFloat(), negativeDigits = new FsmFloat();
        Fsm(new RoundFloatToDecimalPlaces(), a => { a.floatVariable.Value = 2.346f; a.decimalPlaces.Value = 2; a.storeResult = rounded; });
        Fsm(new TruncateFloat(), a => { a.inputFloat.Value = 2.346f; a.decimalPlaces.Value = 2; a.resultFloat = truncated; });
        Fsm(new TruncateFloatByDigits(), a => { a.inputFloat.Value = 2.346f; a.digits.Value = 1; a.resultFloat = byDigits; });
        // 2.346 rounds to 2.35 and truncates to 2.34 at two places, and to 2.3 at one digit; a
        // digit count of -3 is expected to turn 2.946 into 2, the whole-number truncation.
        Fsm(new TruncateFloatByDigits(), a => { a.inputFloat.Value = 2.946f; a.digits.Value = -3; a.resultFloat = negativeDigits; });
        Host.Run(1);
        Assert.Equal(2.35f, rounded.Value, 4);
        Assert.Equal(2.34f, truncated.Value, 4);
        Assert.Equal(2.3f, byDigits.Value, 4);
        Assert.Equal(2f, negativeDigits.Value);
    }

    [Fact]
    public void IntSelectorsSendTheEventOfTheFirstMatch()
    {
        // Each selector has duplicate matches and must send the event of the earlier one: value 2
        // picks TWO over TWO_B, 3 picks A over B, 9 picks X over Y, and "b" picks B.
        var select = Fsm(new SelectIntEvent(), a => { a.intVariable.Value = 2; a.intValues = Ints(1, 2, 2); a.events = Events("ONE", "TWO", "TWO_B"); }, "ONE", "TWO", "TWO_B");
        var byInt = Fsm(new SendEventByInt(), a => { a.intValue.Value = 3; a.intConditions = Ints(3, 3); a.events = Events("A", "B"); }, "A", "B");
        var compare = Fsm(new SendEventForCompareIntvalue(), a => { a.intVariable.Value = 9; a.compareInts = Ints(9, 9); a.events = Events("X", "Y"); }, "X", "Y");
        var byString = Fsm(new SendEventForStringValue(), a => { a.stringVariable.Value = "b"; a.stringValues = Strings("a", "b"); a.sendEvents = Events("A", "B"); }, "A", "B");
        Host.Run(1);
        Assert.Equal(new[] { "TWO", "A", "X", "B" }, new[] { select.ActiveStateName, byInt.ActiveStateName, compare.ActiveStateName, byString.ActiveStateName });
    }

    [Fact]
    public void SelectIntEventLogsMismatchedLists()
    {
        // Two values against one event is a length mismatch: an error is logged and nothing is
        // sent, although value 1 matches.
        var fsm = Fsm(new SelectIntEvent(), a => { a.intVariable.Value = 1; a.intValues = Ints(1, 2); a.events = Events("ONE"); }, "ONE");
        Host.Run(1);
        Assert.Equal("State", fsm.ActiveStateName);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error);
    }

    [Fact]
    public void SendEventForCompareIntvalueKeepsWatchingEveryFrame()
    {
        var value = new FsmInt { Value = 0 };
        // With everyFrame the value is checked on each step: 0 matches nothing for two steps, then
        // 4 sends FOUR.
        var fsm = Fsm(new SendEventForCompareIntvalue(), a => { a.intVariable = value; a.compareInts = Ints(4); a.events = Events("FOUR"); a.everyFrame = true; }, "FOUR");
        Host.Run(2);
        value.Value = 4;
        Host.Run(1);
        Assert.Equal("FOUR", fsm.ActiveStateName);
    }

    [Fact]
    public void SendEventForCompareIntvalueFinishesOnAMatchWithoutAnEvent()
    {
        // Value 9 matches the second entry, which has no paired event since only ONE is given, so
        // the action finishes instead.
        var fsm = Fsm(new SendEventForCompareIntvalue(), a => { a.intVariable.Value = 9; a.compareInts = Ints(1, 9); a.events = Events("ONE"); }, "ONE", "FINISHED");
        Host.Run(1);
        Assert.Equal("FINISHED", fsm.ActiveStateName);
    }

    [Fact]
    public void SelectMultiSendEventNeverPicksAZeroWeight()
    {
        for (int i = 0; i < 20; i++)
        {
            Host.Reset();
            // Weights are 1, 0 and 1: over 20 fresh runs the zero-weight B is never chosen, and
            // some event is always sent.
            var fsm = Fsm(new SelectMultiSendEvent(), a => { a.events = Events("A", "B", "C"); a.probabilities = new FsmFloat[] { 1f, 0f, 1f }; }, "A", "B", "C");
            Host.Run(1);
            Assert.NotEqual("B", fsm.ActiveStateName);
            Assert.NotEqual("State", fsm.ActiveStateName);
        }
    }

    [Fact]
    public void SelectRandomStringMultiPicksWithinTheCount()
    {
        var result = new FsmString();
        for (int i = 0; i < 20; i++)
        {
            // stringCount 2 limits the pick to the first two strings, so "never" at index 2 must
            // not come up in 20 draws; each draw reuses the same result variable.
            Fsm(new SelectRandomStringMulti(), a => { a.stringCount.Value = 2; a.strings = Strings("a", "b", "never"); a.storeResult = result; });
            Host.Run(1);
            Assert.Contains(result.Value, new[] { "a", "b" });
        }
    }

    [Fact]
    public void SendEventBasedOnScriptableObjectBoolReadsTheNamedSkill()
    {
        var data = Skills(("a", 1), ("b", 1));
        data.skills[1].isLearned = true;
        // Entries are looked up by name, not index: b is learned and sends ON, a is not and sends
        // OFF.
        var on = Fsm(new SendEventBasedOnScriptableObjectBool(), a => { a.skillData = data; a.elementName.Value = "b"; a.onEvent = Ev("ON"); a.offEvent = Ev("OFF"); }, "ON", "OFF");
        var off = Fsm(new SendEventBasedOnScriptableObjectBool(), a => { a.skillData = data; a.elementName.Value = "a"; a.onEvent = Ev("ON"); a.offEvent = Ev("OFF"); }, "ON", "OFF");
        Host.Run(1);
        Assert.Equal(("ON", "OFF"), (on.ActiveStateName, off.ActiveStateName));
    }

    [Fact]
    public void SendEventForTutorealDataReadsTheNamedFlag()
    {
        var data = ScriptableObject.CreateInstance<TutorealData>();
        data.menu = true;
        var on = Fsm(new SendEventForTutorealData(), a => { a.tutorealData = data; a.boolFieldName.Value = "menu"; a.trueEvent = Ev("T"); a.falseEvent = Ev("F"); }, "T", "F");
        var off = Fsm(new SendEventForTutorealData(), a => { a.tutorealData = data; a.boolFieldName.Value = "slow"; a.trueEvent = Ev("T"); a.falseEvent = Ev("F"); }, "T", "F");
        // The field name chooses a bool of the tutorial asset: menu is true and slow keeps its
        // default false. An unknown name sends neither event.
        var bad = Fsm(new SendEventForTutorealData(), a => { a.tutorealData = data; a.boolFieldName.Value = "nope"; a.trueEvent = Ev("T"); a.falseEvent = Ev("F"); }, "T", "F");
        Host.Run(1);
        Assert.Equal(("T", "F", "State"), (on.ActiveStateName, off.ActiveStateName, bad.ActiveStateName));
    }

    [Fact]
    public void SetAlarmForTimeSendEventCountsDownInRealTime()
    {
        var remaining = new FsmFloat();
        var fsm = Fsm(new SetAlarmForTimeSendEvent(), a => { a.time.Value = 1f; a.decreaseAmount.Value = 2f; a.remainingTime = remaining; a.sendEvent = Ev("RING"); }, "RING");
        Time.timeScale = 0f;
        Host.Run(10);
        // Time.timeScale is 0, yet the countdown moves, so it uses unscaled time. The numbers fit
        // 0.02 seconds per step: 1 − 10 × 0.02 × 2 = 0.6 remains, and 15 more steps, 0.6 seconds
        // at the doubled rate, use it up.
        Assert.Equal(0.6f, remaining.Value, 3);
        Host.Run(15);
        Assert.Equal("RING", fsm.ActiveStateName);
    }

    [Fact]
    public void SetAlarmForTimeSendEventByDefaultRingsAfterTheTime()
    {
        var fsm = Fsm(new SetAlarmForTimeSendEvent(), a => { a.time.Value = 1f; a.sendEvent = Ev("RING"); }, "RING");
        // The numbers fit a default rate of one second per second: 45 steps cover 0.9 seconds and
        // the alarm still waits; 10 more pass 1 second and RING is sent.
        Host.Run(45);
        Assert.Equal("State", fsm.ActiveStateName);
        Host.Run(10);
        Assert.Equal("RING", fsm.ActiveStateName);
    }

    [Fact]
    public void SetBoolAtIndexFalseClearsTheIndexAndLogsOutOfRange()
    {
        var flags = Bools(true, true);
        Fsm(new SetBoolAtIndexFalse(), a => { a.index.Value = 1; a.boolVariables = flags; });
        // Index 1 clears the second flag; index 2 is past the two-element array and only logs
        // "Index out of range".
        Fsm(new SetBoolAtIndexFalse(), a => { a.index.Value = 2; a.boolVariables = flags; });
        Host.Run(1);
        Assert.Equal(new[] { true, false }, System.Array.ConvertAll(flags, b => b.Value));
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.Contains("Index out of range"));
    }

    [Fact]
    public void SetBoolByNumberSetsTheClampedIndexAndTellsWhatItWas()
    {
        var flags = Bools(true, false);
        // Number 5 is clamped to the last index, 1. The event reports the flag's value before
        // writing, so WAS_FALSE is sent and flag 1 becomes true. A second run on index 1 then sees
        // true.
        var first = Fsm(new SetBoolByNumber(), a => { a.number.Value = 5; a.boolVariables = flags; a.isTrue = Ev("WAS_TRUE"); a.isFalse = Ev("WAS_FALSE"); }, "WAS_TRUE", "WAS_FALSE");
        Host.Run(1);
        Assert.Equal("WAS_FALSE", first.ActiveStateName);
        Assert.True(flags[1].Value);
        var again = Fsm(new SetBoolByNumber(), a => { a.number.Value = 1; a.boolVariables = flags; a.isTrue = Ev("WAS_TRUE"); a.isFalse = Ev("WAS_FALSE"); }, "WAS_TRUE", "WAS_FALSE");
        Host.Run(1);
        Assert.Equal("WAS_TRUE", again.ActiveStateName);
    }

    [Fact]
    public void SetBoolByNumberSendsAllTrueWhenNoOtherEventLeavesTheState()
    {
        var flags = Bools(true, false);
        // Only allTrueEvent is set: writing index 1 makes both flags true, and with no other event
        // leaving the state, ALL is sent.
        var fsm = Fsm(new SetBoolByNumber(), a => { a.number.Value = 1; a.boolVariables = flags; a.allTrueEvent = Ev("ALL"); }, "ALL");
        Host.Run(1);
        Assert.Equal("ALL", fsm.ActiveStateName);
    }

    [Fact]
    public void SetBoolByNumberForFalseClampsTheIndex()
    {
        var flags = Bools(true, true);
        // -4 clamps to index 0, which is set false; index 1 stays true.
        Fsm(new SetBoolByNumberForFalse(), a => { a.number.Value = -4; a.boolVariables = flags; });
        Host.Run(1);
        Assert.Equal(new[] { false, true }, System.Array.ConvertAll(flags, b => b.Value));
    }

    [Fact]
    public void SetBoolValueForMultiSetsEveryBoolEveryFrame()
    {
        var flags = Bools(false, false);
        Fsm(new SetBoolValueForMulti(), a => { a.boolVariables = flags; a.boolValue.Value = true; a.everyFrame = true; });
        Host.Run(1);
        // With everyFrame every flag is rewritten each step, so this manual reset of flag 0 is
        // undone on the next step.
        flags[0].Value = false;
        Host.Run(1);
        Assert.Equal(new[] { true, true }, System.Array.ConvertAll(flags, b => b.Value));
    }

    [Fact]
    public void SetColorForAlphaMapsAndClamps()
    {
        var color = new FsmColor { Value = Color.white };
        var other = new FsmColor { Value = Color.white };
        Fsm(new SetColorForAlpha(), a => { a.colorVariable = color; a.alphaValue.Value = 51; });
        // Alpha is given on a 0–255 scale: 51 maps to 51 / 255 = 0.2, and 400 is clamped to 1.
        Fsm(new SetColorForAlpha(), a => { a.colorVariable = other; a.alphaValue.Value = 400; });
        Host.Run(1);
        Assert.Equal(0.2f, color.Value.a, 4);
        Assert.Equal(1f, other.Value.a);
    }
    [Fact]
    public void StageFlagsAreReadSetAndCleared()
    {
        var stages = Stages(("s1", false), ("s2", true));
        Fsm(new SetEventBoolToScriptableObject(), a => { a.targetScriptableObject = stages; a.eventName.Value = "s1"; a.setValue.Value = true; });
        Host.Run(1);
        Assert.True(stages.GetEventBool("s1"));
        // After s1 is written true, reading it sends T, while the unknown name "none" reads as
        // false and sends F.
        var read = Fsm(new GetEventBoolFromScriptableObjectAndSendEvent(), a => { a.targetScriptableObject = stages; a.eventName.Value = "s1"; a.trueEvent = Ev("T"); a.falseEvent = Ev("F"); }, "T", "F");
        var unknown = Fsm(new GetEventBoolFromScriptableObjectAndSendEvent(), a => { a.targetScriptableObject = stages; a.eventName.Value = "none"; a.trueEvent = Ev("T"); a.falseEvent = Ev("F"); }, "T", "F");
        Host.Run(1);
        Assert.Equal(("T", "F"), (read.ActiveStateName, unknown.ActiveStateName));
        // Deleting the stage data leaves every flag false, including s2, which started true.
        Fsm(new DeleteStage(), a => a.stageData = stages);
        Host.Run(1);
        Assert.False(stages.GetEventBool("s1") || stages.GetEventBool("s2"));
    }

    [Fact]
    public void ScoreAndSkillDataAreReset()
    {
        var score = ScriptableObject.CreateInstance<ScoreData>();
        score.saidai = score.satuei = 3;
        score.clea = 2f;
        var skills = Skills(("a", 3));
        skills.skills[0].isLearned = true;
        Fsm(new DeleteScore(), a => a.scoreData = score);
        // Score reset zeroes saidai, satuei and clea; skill reset puts the level back to 1, not 0,
        // and clears isLearned.
        Fsm(new DeleteScriptableObjectData(), a => a.skillDataObject.Value = skills);
        Host.Run(1);
        Assert.Equal((0, 0, 0f), (score.saidai, score.satuei, score.clea));
        Assert.Equal((1, false), (skills.skills[0].LevelNow, skills.skills[0].isLearned));
    }

    [Fact]
    public void TutorialFlagsAreSetComparedAndCleared()
    {
        var data = ScriptableObject.CreateInstance<TutorealData>();
        // Sets every public field of TutorealData to true by reflection, so the test holds however
        // many flags the type has; menu alone is then cleared.
        foreach (var f in typeof(TutorealData).GetFields()) f.SetValue(data, true);
        data.menu = false;
        // One false flag keeps CompareTutorialData from sending ALL.
        var notAll = Fsm(new CompareTutorialData(), a => { a.tutorealData = data; a.allTrueEvent = Ev("ALL"); }, "ALL");
        Host.Run(1);
        Assert.Equal("State", notAll.ActiveStateName);
        Fsm(new SetTutorialData(), a => { a.tutorealData = data; a.boolFieldName.Value = "menu"; a.boolValue.Value = true; });
        // An unknown field name logs an error naming it.
        Fsm(new SetTutorialData(), a => { a.tutorealData = data; a.boolFieldName.Value = "missing"; a.boolValue.Value = true; });
        Host.Run(1);
        Assert.True(data.menu);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.Contains("missing"));
        var all = Fsm(new CompareTutorialData(), a => { a.tutorealData = data; a.allTrueEvent = Ev("ALL"); }, "ALL");
        Host.Run(1);
        Assert.Equal("ALL", all.ActiveStateName);
        // Deleting clears every public bool field, checked again by reflection.
        Fsm(new DeleteTutorialData(), a => a.tutorealData = data);
        Host.Run(1);
        Assert.All(typeof(TutorealData).GetFields(), f => Assert.False((bool)f.GetValue(data)));
    }

    [Fact]
    public void DiceRollSendsSuccessAtOrBelowTheBorder()
    {
        var roll = new FsmInt();
        for (int i = 0; i < 20; i++)
        {
            Host.Reset();
            var fsm = Fsm(new DiceRoll(), a => { a.successBorderValue.Value = 50; a.storeResult = roll; a.successEvent = Ev("WIN"); a.failureEvent = Ev("LOSE"); }, "WIN", "LOSE");
            Host.Run(1);
            Assert.InRange(roll.Value, 1, 100);
            // Each of 20 rolls must land in 1..100, and a roll equal to the border of 50 counts as
            // success.
            Assert.Equal(roll.Value <= 50 ? "WIN" : "LOSE", fsm.ActiveStateName);
        }
    }

    [Fact]
    public void OptionDataIsWrittenAndReadByFieldName()
    {
        var options = ScriptableObject.CreateInstance<OptionData>();
        Fsm(new SetOptionScritableobjectData(), a => { a.optionData = options; a.variableName.Value = "bgm"; a.floatValue.Value = 0.7f; });
        Fsm(new SetOptionScritableobjectData(), a => { a.optionData = options; a.variableName.Value = "chara"; a.intValue.Value = 3; });
        Fsm(new SetOptionScritableobjectData(), a => { a.optionData = options; a.variableName.Value = "full"; a.boolValue.Value = true; });
        // The field name chooses which typed input is written: bgm takes the float, chara the int
        // and full the bool. An unknown name sends errorEvent.
        var unknown = Fsm(new SetOptionScritableobjectData(), a => { a.optionData = options; a.variableName.Value = "nope"; a.errorEvent = Ev("ERR"); }, "ERR");
        Host.Run(1);
        Assert.Equal((0.7f, 3, true), (options.bgm, options.chara, options.full));
        Assert.Equal("ERR", unknown.ActiveStateName);

        var bgm = new FsmFloat();
        var chara = new FsmInt();
        Fsm(new GetOptionScritableobjectData(), a => { a.optionData = options; a.variableName.Value = "bgm"; a.storeFloat = bgm; });
        Fsm(new GetOptionScritableobjectData(), a => { a.optionData = options; a.variableName.Value = "chara"; a.storeInt = chara; });
        // Asking for full through storeBool, with UseVariable set, is expected to send ERR rather
        // than store a value.
        var wrongType = Fsm(new GetOptionScritableobjectData(), a => { a.optionData = options; a.variableName.Value = "full"; a.storeBool = new FsmBool { UseVariable = true }; a.errorEvent = Ev("ERR"); }, "ERR");
        Host.Run(1);
        Assert.Equal((0.7f, 3), (bgm.Value, chara.Value));
        Assert.Equal("ERR", wrongType.ActiveStateName);
    }

    [Fact]
    public void GetScritableObjectSkillForDescriptionCopiesTheDescription()
    {
        var data = Skills(("Run", 1));
        data.skills[0].Description = "Runs faster";
        var text = new FsmString();
        // Copies the Description of the entry named Run into the string variable.
        Fsm(new GetScritableObjectSkillForDescription(), a => { a.skillDataObject.Value = data; a.skillName.Value = "Run"; a.descriptionVariable = text; });
        Host.Run(1);
        Assert.Equal("Runs faster", text.Value);
    }

    [Fact]
    public void SkillProgressCountsLevelsAboveOneOverTheUsableLevels()
    {
        var data = Skills(("a", 2), ("b", 1), ("fixed", 1));
        data.skills[0].LevelMAX = 3;
        data.skills[1].LevelMAX = 3;
        data.skills[2].LevelMAX = 1;
        var progress = new FsmFloat();
        var text = new GameObject("Text").AddComponent<Text>();
        var fill = new GameObject("Fill").AddComponent<Image>();
        // Entries with LevelMAX 1 cannot grow and are left out. Usable levels above one are (3 −
        // 1) + (3 − 1) = 4, and those earned are (2 − 1) + (1 − 1) = 1. That gives 1 / 4 = 25
        // percent, shown as "25.0 %" and as a 0.25 fill.
        Fsm(new GetScritableObjectSkillLevelProgressToFloat(), a => { a.skillData = data; a.progressResult = progress; a.progressText = text; a.progressFillImage = fill; });
        Host.Run(1);
        Assert.Equal(25f, progress.Value);
        Assert.Equal("25.0 %", text.text);
        Assert.Equal(0.25f, fill.fillAmount);
    }

    [Fact]
    public void PercentAndRangeMappingStoreTheirResults()
    {
        FsmFloat half = new FsmFloat(), over = new FsmFloat(), mapped = new FsmFloat(), input = new FsmFloat { Value = 2f };
        Fsm(new SetFloatByPercent(), a => { a.baseFloat.Value = 80f; a.percent.Value = 25f; a.result = half; });
        Fsm(new SetFloatByPercent(), a => { a.baseFloat.Value = 80f; a.percent.Value = 150f; a.result = over; });
        Fsm(new SetFloatValueForMaxAndMin(), a => { a.floatValue = input; a.minValue.Value = 10f; a.maxValue.Value = 20f; a.result = mapped; });
        Host.Run(1);
        // 25 percent of 80 is 20, and 150 percent is capped at 80, the whole base. The min/max
        // mapping is expected to give 20 for the range 10 to 20, and it leaves the input variable
        // at 2.
        Assert.Equal((20f, 80f, 20f, 2f), (half.Value, over.Value, mapped.Value, input.Value));
    }

    [Fact]
    public void SetGameObjectValueTakesTheOwnerOrTheGivenObject()
    {
        var owner = new GameObject("Me");
        var other = new GameObject("Other");
        var fromOwner = new FsmGameObject();
        var fromValue = new FsmGameObject { Value = owner };
        // With useOwner the variable receives the object hosting the machine and newValue is
        // ignored; without it, newValue replaces the variable's existing object.
        FsmOn(owner, new SetGameObjectValue(), a => { a.gameObjectVariable = fromOwner; a.useOwner = true; a.newValue.Value = other; });
        Fsm(new SetGameObjectValue(), a => { a.gameObjectVariable = fromValue; a.newValue.Value = other; });
        Host.Run(1);
        Assert.Same(owner, fromOwner.Value);
        Assert.Same(other, fromValue.Value);
    }

    [Fact]
    public void SetIntCommaForStringGroupsThousands()
    {
        FsmString big = new FsmString(), negative = new FsmString();
        Fsm(new SetIntCommaForString(), a => { a.intVariable.Value = 1234567; a.storeResult = big; });
        Fsm(new SetIntCommaForString(), a => { a.intVariable.Value = -123456; a.storeResult = negative; });
        Host.Run(1);
        // Thousands are grouped with commas, and the minus sign stays in front of the grouped
        // digits.
        Assert.Equal(("1,234,567", "-123,456"), (big.Value, negative.Value));
    }

    [Fact]
    public void SetRectValueCopiesEveryFrame()
    {
        var source = new FsmRect { Value = new Rect(1, 2, 3, 4) };
        var target = new FsmRect();
        // everyFrame copies the source again each step, so the later change to the source reaches
        // the target.
        Fsm(new SetRectValue(), a => { a.rectVariable = target; a.rectValue = source; a.everyFrame = true; });
        Host.Run(1);
        source.Value = new Rect(5, 6, 7, 8);
        Host.Run(1);
        Assert.Equal(new Rect(5, 6, 7, 8), target.Value);
    }

    [Fact]
    public void SetSkillPriceStoreForLevelPicksThePriceOfTheLevel()
    {
        var data = Skills(("Run", 1));
        data.skills[0].Price2 = 500;
        FsmInt price = new FsmInt(), unsupported = new FsmInt { Value = 9 };
        Fsm(new SetSkillPriceStoreForLevel(), a => { a.skillData = data; a.skillName.Value = "Run"; a.level.Value = 2; a.price = price; });
        Fsm(new SetSkillPriceStoreForLevel(), a => { a.skillData = data; a.skillName.Value = "Run"; a.level.Value = 4; a.price = unsupported; });
        Host.Run(1);
        // Level 2 picks Price2, 500; level 4 has no price case and writes 0 over the prior 9.
        Assert.Equal((500, 0), (price.Value, unsupported.Value));
    }

    [Fact]
    public void StringListsAreIndexedWithRangeChecks()
    {
        FsmString picked = new FsmString(), stored = new FsmString(), miscounted = new FsmString { Value = "kept" };
        Fsm(new SetStringValueForMultiString(), a => { a.index.Value = 1; a.stringCount.Value = 2; a.strings = Strings("a", "b"); a.storeString = picked; });
        Fsm(new SetStringValueForMultiString(), a => { a.index.Value = 0; a.stringCount.Value = 3; a.strings = Strings("a", "b"); a.storeString = miscounted; });
        Fsm(new StoreStringsByIndex(), a => { a.index.Value = 0; a.stringArray = Strings("x"); a.resultString = stored; });
        Fsm(new StoreStringsByIndex(), a => { a.index.Value = 3; a.stringArray = Strings("x"); a.resultString = new FsmString(); });
        Host.Run(1);
        // stringCount must equal the array length: 2 with two strings picks index 1, "b", while 3
        // logs "String count does not match" and leaves "kept". StoreStringsByIndex reads index 0,
        // "x", and logs "Index is out of range" for 3.
        Assert.Equal(("b", "x", "kept"), (picked.Value, stored.Value, miscounted.Value));
        Assert.Contains(Debug.messages, m => m.message.Contains("String count does not match"));
        Assert.Contains(Debug.messages, m => m.message.Contains("Index is out of range"));
    }

    [Fact]
    public void SetTimerCountsDownAsMinutesAndSeconds()
    {
        var text = new FsmString();
        // One minute one second at 0.5 seconds per step: after one step 60.5 s remain, shown as
        // 01:00, and after three 59.5, shown as 00:59, so seconds round down. The 122 further
        // steps overrun the rest, showing 00:00 and sending TIME_UP.
        var fsm = Fsm(new SetTimer(), a => { a.minutes.Value = 1; a.seconds.Value = 1; a.timeString = text; a.timerFinishedEvent = Ev("TIME_UP"); }, "TIME_UP");
        Host.Run(1, 0.5f);
        Assert.Equal("01:00", text.Value);
        Host.Run(2, 0.5f);
        Assert.Equal("00:59", text.Value);
        Host.Run(122, 0.5f);
        Assert.Equal("00:00", text.Value);
        Assert.Equal("TIME_UP", fsm.ActiveStateName);
    }

    [Fact]
    public void StringtypeWritterForTimelineTypesAtItsSpeedThenSendsTheEvent()
    {
        var text = new FsmString();
        var fsm = Fsm(new StringtypeWritterForTimeline(), a => { a.BaseString.Value = "abc"; a.ResultString = text; a.TypingSpeed.Value = 10f; a.finishEvent = Ev("TYPED"); }, "TYPED");
        // At 10 characters per second and 0.04 seconds per step, four steps reach 0.16 s, 1.6
        // characters, so one shows. Six more reach 0.4 s, past the 0.3 s three characters need, so
        // the whole text shows and TYPED is sent.
        Host.Run(4, 0.04f);
        Assert.Equal("a", text.Value);
        Host.Run(6, 0.04f);
        Assert.Equal("abc", text.Value);
        Assert.Equal("TYPED", fsm.ActiveStateName);
    }

    [Fact]
    public void StringtypeWritterForTimelineStopsWhenTheStateIsLeft()
    {
        var text = new FsmString();
        var fsm = Fsm(new StringtypeWritterForTimeline(), a => { a.BaseString.Value = "abc"; a.ResultString = text; a.TypingSpeed.Value = 10f; }, "AWAY");
        Host.Run(4, 0.04f);
        // Leaving the state through AWAY stops the typing: ten more steps add nothing to the
        // single character already shown.
        fsm.Fsm.Event("AWAY");
        Host.Run(10, 0.04f);
        Assert.Equal("a", text.Value);
    }
}
