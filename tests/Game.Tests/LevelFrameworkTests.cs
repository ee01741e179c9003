/*
 * Exercises LvBase and the drag protocol on minimal objects. ProbeLevel overrides the level hooks
 * to log the order they run in and exposes the protected WaitPlayOrSkip overloads and the skip
 * flag. ProbeTarget logs a TiggerCharacter's hover and drop hooks. Messages go out through
 * MsgCenter, and MsgListener captures chosen message IDs so the tests can compare what was sent.
 * Each test boots a fresh world first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level framework (LvBase) and the drag-and-drop protocol (UGUIDrag, ToolBase, TiggerCharacter),
/// tool actions and hint arrows.
/// </summary>
public class LevelFrameworkTests
{
    /// <summary>A level whose hooks log what ran; the waits are reached through it.</summary>
    class ProbeLevel : LvBase
    {
        /// <summary>
        /// Shared by all the hooks and filled in the order they are called.
        /// </summary>
        public readonly List<string> log = new List<string>();
        protected override void CharacterInitAction_2() { log.Add("init2"); }
        protected override void CharacterStartAction_2() { log.Add("start2"); }
        /// <summary>
        /// Calls the base first so LvBase's own handling still runs, then logs; the tests expect
        /// "all" right after the fifth tool entry.
        /// </summary>
        protected override void OnToolComplete(int toolIndex) { base.OnToolComplete(toolIndex); log.Add("tool" + toolIndex); }
        protected override void OnAllComplete() { log.Add("all"); }
        /// <summary>
        /// Public wrappers so the tests can run the protected waits as coroutines.
        /// </summary>
        public IEnumerator Wait(Animator a, Dictionary<float, UnityAction> actions) { return WaitPlayOrSkip(a, 0, actions); }
        public IEnumerator Wait(float seconds) { return WaitPlayOrSkip(seconds); }
        /// <summary>
        /// Sets the protected flag directly; the wait test shows that a following wait is not cut
        /// short, so the flag does not stay set after a skip.
        /// </summary>
        public void Skip() { skipThisAciton = true; }
    }

    /// <summary>A drop target that logs its hooks.</summary>
    class ProbeTarget : TiggerCharacter
    {
        public readonly List<string> log = new List<string>();
        protected override void OnCharacterHoverBegin(MsgBase msg) { log.Add("begin"); }
        protected override void OnCharacterHover(MsgBase msg) { log.Add("hover"); }
        protected override void OnCharacterHoverOut(MsgBase msg) { log.Add("out"); }
        protected override void OnCharacterDrop(MsgBase msg) { log.Add("drop"); }
    }

    static void Send(MsgBase msg)
    {
        MsgCenter.Instance.SendToMsg(msg);
    }

    static ProbeLevel Level(params int[] missionPoints)
    {
        ProbeLevel lv = new GameObject("Level").AddComponent<ProbeLevel>();
        lv.MissionPoint = missionPoints;
        // One frame after AddComponent so the level's Start has run before messages arrive.
        EngineLoop.Step();
        return lv;
    }

    static IEnumerator Then(IEnumerator wait, Action done)
    {
        // Runs the wait to its end, then calls done, so a test can poll a flag.
        yield return wait;
        done();
    }

    [Fact]
    public void LvInitThenLvStart_RunTheCharactersHooksAndStartTheLevel()
    {
        TestWorld.Boot();
        // CharacterIndex 2 selects the hooks logged as init2 and start2.
        GlobalData.SetInt("CharacterIndex", 2);
        List<int> sent = new List<int>();
        // Only IDs 18009 and 18010 are captured; each is expected once, in that order.
        MsgListener.Listen(m => sent.Add(m.msgID), 18009, 18010);
        ProbeLevel lv = Level(1, 1, 1, 1, 1);
        lv.OnLvStart.AddListener(() => lv.log.Add("onLvStart"));

        Send(new LvInitMsg());
        Send(new LvStartMsg());
        EngineLoop.Step();

        // LvInit runs the init hook; LvStart raises OnLvStart before the character's start hook.
        Assert.Equal(new[] { "init2", "onLvStart", "start2" }, lv.log);
        Assert.Equal(new[] { 18009, 18010 }, sent);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void MissionPoints_TickAToolAtItsTarget_AndAllCompleteOnceAllFiveAre()
    {
        TestWorld.Boot();
        MissionProbe probe = new GameObject("Probe").AddComponent<MissionProbe>();
        // Tool 1 needs two points; tool 5's target 0 still needs one add.
        ProbeLevel lv = Level(2, 1, 1, 1, 0);

        Send(new SceneCharacter_AddMissionPointMsg(1));
        // Tool 1's first point does not tick, because its target is 2.
        Assert.Empty(probe.ticks);
        Send(new SceneCharacter_AddMissionPointMsg(1));
        for (int i = 2; i <= 4; i++)
            Send(new SceneCharacter_AddMissionPointMsg(i));
        Assert.DoesNotContain("all", lv.log);
        Send(new SceneCharacter_AddMissionPointMsg(5, 0));

        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, probe.ticks);
        Assert.Equal(new[] { "tool1", "tool2", "tool3", "tool4", "tool5", "all" }, lv.log);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void WaitPlayOrSkip_WaitsForTheStateOrTheTime_AndSkipCutsItShort()
    {
        TestWorld.Boot();
        ProbeLevel lv = Level(1, 1, 1, 1, 1);
        Animator ani = lv.gameObject.AddComponent<Animator>();
        // Talk lasts 2 s and Long lasts 10 s.
        ani.SetStateLength("Talk", 2f);
        ani.SetStateLength("Long", 10f);
        List<float> fired = new List<float>();
        bool done = false;

        // The state's end, with the timed actions fired as it passes them.
        ani.Play("Talk");
        // The keys act as fractions of the state's length: 0.5 of 2 s fires at 1 s, inside the 1.5
        // s run, while 0.9 falls at 1.8 s and fires only during the next wait.
        lv.StartCoroutine(Then(lv.Wait(ani, new Dictionary<float, UnityAction> { { 0.5f, () => fired.Add(0.5f) }, { 0.9f, () => fired.Add(0.9f) } }), () => done = true));
        EngineLoop.Run(1.5f);
        Assert.Equal(new[] { 0.5f }, fired);
        Assert.False(done);
        Assert.True(EngineLoop.RunUntil(() => done, 1f));
        Assert.Equal(new[] { 0.5f, 0.9f }, fired);

        // A skip ends it at the next poll and fires what is left.
        ani.Play("Long");
        done = false;
        lv.StartCoroutine(Then(lv.Wait(ani, new Dictionary<float, UnityAction> { { 0.8f, () => fired.Add(0.8f) } }), () => done = true));
        // After 1 s of a 10 s state, the 0.8 action (8 s) has not fired; the skip fires it within
        // 0.2 s.
        EngineLoop.Run(1f);
        lv.Skip();
        Assert.True(EngineLoop.RunUntil(() => done, 0.2f));
        Assert.Equal(0.8f, fired.Last());

        // The flag was cleared, so a timed wait runs its time; a skip cuts that short too.
        done = false;
        // A 1 s wait is not done at 0.9 s but is done within 0.4 s more.
        lv.StartCoroutine(Then(lv.Wait(1f), () => done = true));
        EngineLoop.Run(0.9f);
        Assert.False(done);
        Assert.True(EngineLoop.RunUntil(() => done, 0.4f));
        done = false;
        lv.StartCoroutine(Then(lv.Wait(5f), () => done = true));
        EngineLoop.Run(0.5f);
        lv.Skip();
        Assert.True(EngineLoop.RunUntil(() => done, 0.2f));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DraggingAToolOverATarget_SendsHoverLeaveAndDropWithTheTargetsName()
    {
        TestWorld.Boot();
        TestWorld.MainCamera();
        List<string> got = new List<string>();
        // IDs 15012 to 15014 are recorded with the name each message carries.
        MsgListener.Listen(m => got.Add(m.msgID + " " + ((TiggerCharacterMsgBase)m).name), 15012, 15013, 15014);
        GameObject tool = TestWorld.Tool<ToolBase>(TestWorld.Canvas(), "Tool", -4, 0);
        // The target is a 2 by 2 box at the origin, and Other sits at (0, 3), off the drag path
        // along y 0.
        ProbeTarget target = TestWorld.Box("Target", 0, 0, 2, 2).AddComponent<ProbeTarget>();
        ProbeTarget other = TestWorld.Box("Other", 0, 3, 2, 2).AddComponent<ProbeTarget>();
        EngineLoop.Step();

        // Across the target and off it, released over nothing; the tool flies back.
        TestWorld.Drag(tool, TestWorld.Screen(-4, 0), TestWorld.Screen(4, 0));
        EngineLoop.Run(0.5f);
        // Released over nothing, the tool is back at its start.
        Assert.Equal(new Vector3(-4, 0, 0), tool.transform.position);
        // Onto the target and released there.
        TestWorld.Drag(tool, TestWorld.Screen(-4, 0), TestWorld.Screen(0, 0));

        // Drops consecutive repeats, so a message sent on several frames counts once.
        List<string> seq = got.Where((s, i) => i == 0 || s != got[i - 1]).ToList();
        // Hover on Target, a hover-out with an empty name, hover again, then a drop on Target.
        Assert.Equal(new[] { "15012 Target", "15013 ", "15012 Target", "15014 Target" }, seq);
        Assert.Equal(2, target.log.Count(s => s == "begin"));
        Assert.Equal(new[] { "out", "drop" }, target.log.Where(s => s == "out" || s == "drop"));
        // The hover-out names no target; only the hovered one hears it.
        Assert.Empty(other.log);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ToolActionMsg_ReachesOnlyTheToolWithThatIndex()
    {
        TestWorld.Boot();
        TestWorld.MainCamera();
        // Two combs on the same spot, with indexes 6 and 7.
        GameObject comb6 = TestWorld.Tool<Lv1Tool1>(TestWorld.Canvas(), "Comb6", 0, 0, 6);
        GameObject comb7 = TestWorld.Tool<Lv1Tool1>(TestWorld.Canvas(), "Comb7", 0, 0, 7);
        EngineLoop.Step();
        // Pressing comb6 begins its drag before the action arrives.
        PointerEventData e = TestWorld.Press(comb6, TestWorld.Screen(0, 0));

        Send(new ToolActionMsg(6));
        // The comb's action ended its drag: it no longer follows the pointer.
        e.position = TestWorld.Screen(3, 3);
        ExecuteEvents.Execute(comb6, e, ExecuteEvents.dragHandler);

        // The drag to (3, 3) left comb6 at the origin.
        Assert.Equal(Vector3.zero, comb6.transform.position);
        Assert.False(comb6.GetComponent<Image>().raycastTarget);
        // Comb7, with index 7, is untouched by the message for 6.
        Assert.True(comb7.GetComponent<Image>().raycastTarget);
        Assert.Empty(EngineLoop.Errors);
    }
}
