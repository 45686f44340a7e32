// The host's part: a small scene with a SkillData asset and a PlayMakerFSM whose states run some of
// the project's actions one after another, run for a few frames.
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

// ScriptableObject instances come from CreateInstance, not from a constructor.
var skills = ScriptableObject.CreateInstance<SkillData>();
skills.Initialize(2);
skills.skills[0].skillName = "Sprint";
skills.skills[0].LevelNow = 1;
skills.skills[0].Level1 = 1.0f;
skills.skills[0].Level2 = 1.5f;
skills.skills[0].Level3 = 2.0f;
skills.skills[1].skillName = "Stealth";
skills.skills[1].LevelNow = 1;

var level = new FsmInt();
var stat = new FsmFloat();
var player = new GameObject("Player");
var fsm = player.AddComponent<PlayMakerFSM>();

// Upgrade is added first, so AddState makes it the start state. FINISHED is sent once every action
// in the state has called Finish, and it moves the FSM on to Read.
var upgrade = fsm.Fsm.AddState("Upgrade").AddTransition("FINISHED", "Read");
var add = upgrade.AddAction(new AddToSkillLevelByName());
add.skillData = skills;
// AddAction has already given every FSM variable field that was still null after Reset a fresh
// empty one, so its Value can be set straight away.
add.skillName.Value = "Sprint";
add.amountToAdd.Value = 1;

var read = fsm.Fsm.AddState("Read").AddTransition("FINISHED", "Compare");
var get = read.AddAction(new GetSkillLevel());
get.skillData.Value = skills;
get.skillName.Value = "Sprint";
// The action holds the same FsmInt and FsmFloat objects made above, so whatever it leaves in them
// is what the first print shows.
get.currentLevel = level;
get.skillLevel = stat;

var compare = fsm.Fsm.AddState("Compare").AddTransition("UPGRADED", "Upgraded").AddTransition("BASIC", "Basic");
var check = compare.AddAction(new CheckSkillDataLevelNow());
check.skillData.Value = skills;
// GetFsmEvent returns one shared event per name, and Fsm.Event looks transitions up by that name,
// so UPGRADED leads to Upgraded and BASIC leads to Basic.
check.levelNowTwoOrMoreEvent = FsmEvent.GetFsmEvent("UPGRADED");
check.levelNowOneEvent = FsmEvent.GetFsmEvent("BASIC");
// Upgraded and Basic have no actions. Entering either one sends FINISHED at once, and since
// neither has a transition for it, the FSM stays there, which is the state the last print reports.
fsm.Fsm.AddState("Upgraded");
fsm.Fsm.AddState("Basic");

Host.Run(3);
System.Console.WriteLine($"Sprint level {level.Value}, stat {stat.Value}");
System.Console.WriteLine($"FSM ended in state {fsm.ActiveStateName}");
