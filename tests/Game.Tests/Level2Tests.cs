/*
 * Builds level 2's scene objects in code and drives them with simulated drags, clicks and engine
 * steps to check how the level behaves. BuildLv2 creates the level controller, three step tools
 * that each own a group of two disabled spot colliders, the tableware spawner with four piece
 * prefabs, sixteen kind-tagged blocks, the vase and the animated cast. VasePanel registers the
 * flower popup prefab and its art. Two tests step the engine once and send a ToolActionMsg to
 * start a single step; the third loads the scene by name with BuildLv2 as the load callback and
 * plays every step. Assertions read the MissionProbe's points and ticks, the collected talk lines
 * and EngineLoop.Errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 2 ("Lv2Scene_STM0005"): three guided steps, the table setting, the flower vase, the
/// ending dialogue, then the map.
/// </summary>
public class Level2Tests
{
    /// <summary>
    /// These are the piece tags and the block name prefixes, indexed by k in BuildLv2. Kinds 0 and
    /// 1 (Cup, Plate) take the upper block row and kinds 2 and 3 (Knife, Fork) take the lower one.
    /// </summary>
    static readonly string[] Kinds = { "Cup", "Plate", "Knife", "Fork" };

    /// <summary>
    /// Keeps handles to the built objects so that tests can inspect and drive them after the level
    /// has taken over.
    /// </summary>
    class Lv2
    {
        public MissionProbe probe;
        public GameObject[] stepTools = new GameObject[3];
        public GameObject[] groups = new GameObject[3];
        public Lv2Tool4Tableware tableware;
        public List<GameObject> blocks = new List<GameObject>();
        public GameObject vase;
        public Animator leslie;
    }

    /// <summary>The scene as built in the editor.</summary>
    static Lv2 BuildLv2()
    {
        Lv2 s = new Lv2();
        TestWorld.MainCamera();
        TestWorld.Canvas();
        TestWorld.Voices(1f);
        s.probe = new GameObject("Probe").AddComponent<MissionProbe>();
        SceneControl_Lv2 level = new GameObject("SceneControl").AddComponent<SceneControl_Lv2>();
        // There are five entries, one for each tool index 1 to 5 set below.
        level.MissionPoint = new[] { 1, 1, 1, 1, 1 };

        // Steps 1 to 3: a sprite tool at the left of its row, two spots the level enables.
        for (int i = 0; i < 3; i++)
        {
            // The rows sit at y = 4, 2.5 and 1 for steps 1, 2 and 3, so each tool shares a row
            // with its own two spots.
            float y = 4 - 1.5f * i;
            s.groups[i] = new GameObject("Tool" + (i + 1) + "_Colliders");
            // The spots sit at x = -2 and x = 2. The full-play test drags the tool from x = -7 to
            // x = 5, which crosses both.
            for (int j = 0; j < 2; j++)
                TestWorld.Box("Spot" + (i + 1) + j, -2 + 4 * j, y, 1.5f, 1).transform.SetParent(s.groups[i].transform);
            // The spots start disabled. The full-play test treats the first spot becoming enabled
            // as the sign that its step has begun.
            foreach (BoxCollider2D spot in s.groups[i].GetComponentsInChildren<BoxCollider2D>())
                spot.enabled = false;
            s.stepTools[i] = TestWorld.Box("Lv2Tool" + (i + 1), -7, y);
            s.stepTools[i].AddComponent<SpriteRenderer>();
            s.stepTools[i].AddComponent<SpriteDrag>();
            Lv2StepTool tool = s.stepTools[i].AddComponent<Lv2StepTool>();
            tool.toolIndex = i + 1;
            // The tool gets the same group that the level receives as tool{n}_Colliders below, so
            // both see the same spots.
            tool.colliders = s.groups[i];
        }
        level.tool1_Colliders = s.groups[0];
        level.tool2_Colliders = s.groups[1];
        level.tool3_Colliders = s.groups[2];

        // Step 4: the pieces come in at the bottom; blocks in two rows, four of each kind.
        GameObject tw = new GameObject("Tableware");
        s.tableware = tw.AddComponent<Lv2Tool4Tableware>();
        Lv2Tool4 tool4 = tw.AddComponent<Lv2Tool4>();
        tool4.toolIndex = 4;
        tool4.tableware = s.tableware;
        // Pieces move along y = -4.5 from x = -8 toward x = 0.
        s.tableware.startPos = new GameObject("StartPos").transform;
        s.tableware.startPos.position = new Vector3(-8, -4.5f, 0);
        s.tableware.endPos = new GameObject("EndPos").transform;
        s.tableware.endPos.position = new Vector3(0, -4.5f, 0);
        // All four pieces share this one array of three disabled light renderers.
        SpriteRenderer[] lights = { Light("CupLight"), Light("KnifeLight"), Light("PlateLight") };
        s.tableware.cupGO = Piece("Cup", lights);
        s.tableware.plateGO = Piece("Plate", lights);
        s.tableware.KnifeGO = Piece("Knife", lights);
        s.tableware.forkGO = Piece("Fork", lights);
        for (int k = 0; k < 4; k++)
        {
            for (int j = 0; j < 4; j++)
            {
                // x = -7 + 2·(j + 4·(k % 2)) puts even kinds at -7, -5, -3, -1 and odd kinds at 1,
                // 3, 5, 7. For example, Fork (k = 3) blocks land at x = 1 to 7 with y = -2.5, and
                // Cup (k = 0) blocks land at x = -7 to -1 with y = -1.
                GameObject block = TestWorld.Box(Kinds[k] + "Block" + j, -7 + 2 * (j + 4 * (k % 2)), k < 2 ? -1 : -2.5f);
                block.tag = Kinds[k];
                block.AddComponent<Lv2Tool4Block>();
                s.blocks.Add(block);
            }
        }

        // Step 5: the vase, tapped through its SpriteTouch.
        s.vase = TestWorld.Box("Vase", 7, -4, 1.5f, 2);
        // The vase collider starts off. The full-play test waits for it to be enabled before it
        // opens the vase.
        s.vase.GetComponent<BoxCollider2D>().enabled = false;
        Lv2Tool5 vase = s.vase.AddComponent<Lv2Tool5>();
        vase.toolIndex = 5;
        vase.flowerGO = new GameObject("Flower", typeof(SpriteRenderer));
        vase.petalGO = new GameObject("Petal", typeof(SpriteRenderer));
        vase.flowerGO.transform.SetParent(s.vase.transform);
        vase.petalGO.transform.SetParent(s.vase.transform);
        vase.ps = new GameObject("VasePs").AddComponent<Particle2DSystem>();
        // A click on the vase reaches Lv2Tool5.OnClickAction only through this SpriteTouch
        // listener.
        s.vase.AddComponent<SpriteTouch>().onClick.AddListener(vase.OnClickAction);

        // The cast; Megan's "BL" layer sits at another index than Leslie's.
        level.Leslie = new GameObject("Leslie", typeof(Animator));
        level.Megan = new GameObject("Megan", typeof(Animator));
        level.Terence = new GameObject("Terence", typeof(Animator));
        s.leslie = level.Leslie.GetComponent<Animator>();
        s.leslie.GetLayerIndex("BL");
        s.leslie.SetStateLength("State3", 3f);
        level.Megan.GetComponent<Animator>().GetLayerIndex("Face");
        level.Megan.GetComponent<Animator>().GetLayerIndex("BL");
        level.Terence.GetComponent<Animator>().GetLayerIndex("BL");
        level.ps = new GameObject("Ps").AddComponent<ParticleSystem>();
        level.ps_1 = new GameObject("Ps_1").AddComponent<Particle2DSystem>();
        return s;
    }

    /// <summary>
    /// Returns a disabled renderer, so every light starts hidden.
    /// </summary>
    static SpriteRenderer Light(string name)
    {
        SpriteRenderer sr = new GameObject(name).AddComponent<SpriteRenderer>();
        sr.enabled = false;
        return sr;
    }

    /// <summary>A piece prefab: a draggable sprite tagged with its kind.</summary>
    static GameObject Piece(string kind, SpriteRenderer[] lights)
    {
        GameObject p = new GameObject(kind);
        // Registers the piece under "Lv2/<kind>", the path it can be loaded by.
        Resources.Add("Lv2/" + kind, p);
        p.tag = kind;
        p.AddComponent<SpriteRenderer>();
        p.AddComponent<BoxCollider2D>();
        p.AddComponent<SpriteDrag>();
        Lv2Tool4TablewareUnit unit = p.AddComponent<Lv2Tool4TablewareUnit>();
        unit.lightSp = lights;
        unit.inAudioName = "put";
        return p;
    }

    /// <summary>The flower popup and the flower sprites.</summary>
    static void VasePanel()
    {
        // The prefab is named Lv2Tool5Panel, which OpenVase and the vase test look up by name.
        // Flower carries OnClickEvent for the pointer-down that pulls it out.
        Transform p = TestWorld.Prefab("Lv2Tool5Panel").transform;
        TestWorld.UI(p, "Flower", typeof(Image), typeof(OnClickEvent));
        for (int i = 1; i <= 3; i++)
            TestWorld.UI(p, "Petal" + i, typeof(Image));
        TestWorld.UI(p, "BottomFrame");
        TestWorld.UI(p, "Lv2Tool5ScrollView");
        TestWorld.Button(p, "TickBtn");
        // Item1 to Item5 pair with art Flower1 to Flower5, so picking Item2 should show sprite
        // "Flower2", as the full-play test asserts.
        for (int i = 1; i <= 5; i++)
        {
            TestWorld.Button(p, "Item" + i);
            TestWorld.Art("Flower" + i);
        }
        p.gameObject.AddComponent<Lv2Tool5Panel>().ps = TestWorld.UI(p, "Ps", typeof(Particle2DUGUI)).GetComponent<Particle2DUGUI>();
    }

    /// <summary>The piece that has landed and waits to be placed, or null.</summary>
    static Lv2Tool4TablewareUnit Loose(Lv2 s)
    {
        // A piece counts as loose while it is still a child of the tableware and its collider is
        // enabled. FirstOrDefault yields null while no piece qualifies.
        return s.tableware.GetComponentsInChildren<Lv2Tool4TablewareUnit>().FirstOrDefault(u => u.GetComponent<BoxCollider2D>().enabled);
    }

    /// <summary>Drags each piece as it comes onto a free block of its kind.</summary>
    static void SetTheTable(Lv2 s)
    {
        // 16 is four kinds times four blocks, so there is one drag per block. Each pass waits up
        // to 3 for the next piece, and the lambda assigns piece so it can be used after RunUntil.
        for (int n = 0; n < 16; n++)
        {
            Lv2Tool4TablewareUnit piece = null;
            Assert.True(EngineLoop.RunUntil(() => (piece = Loose(s)) != null, 3));
            // Targets the first same-tag block whose collider is still enabled. First throws,
            // failing the test, if no such block remains.
            GameObject block = s.blocks.First(b => b.tag == piece.tag && b.GetComponent<BoxCollider2D>().enabled);
            TestWorld.Drag(piece.gameObject, TestWorld.Screen(piece.transform.position), TestWorld.Screen(block.transform.position));
        }
    }

    /// <summary>Taps the vase and, unless keepFlower, pulls the old flower out of the popup.</summary>
    static Transform OpenVase(Lv2 s, bool keepFlower = false)
    {
        // Waits for any earlier panel to be gone, so that the Find below returns the newly opened
        // one.
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("Lv2Tool5Panel") == null, 1));
        TestWorld.Click(s.vase);
        EngineLoop.Run(0.5f);
        Transform panel = GameObject.Find("Lv2Tool5Panel").transform;
        if (!keepFlower)
        {
            // A pointer-down on the popup's Flower pulls the old flower out. The 3-second run lets
            // that finish before the panel is returned.
            ExecuteEvents.Execute(panel.Find("Flower").gameObject, TestWorld.Pointer(Vector2.zero), ExecuteEvents.pointerDownHandler);
            EngineLoop.Run(3f);
        }
        return panel;
    }

    [Fact]
    public void TableSetting_APieceOnABlockOfAnotherKindStaysLoose()
    {
        TestWorld.Boot();
        Lv2 s = BuildLv2();
        // One step lets the built components start before the step message arrives.
        EngineLoop.Step();
        // Starts step 4 directly with a no-op completion callback, skipping steps 1 to 3.
        MsgCenter.Instance.SendToMsg(new ToolActionMsg(4, new UnityAction(() => { })));

        // A piece dropped on a block of another kind stays loose, and no next piece comes.
        Lv2Tool4TablewareUnit first = null;
        Assert.True(EngineLoop.RunUntil(() => (first = Loose(s)) != null, 2));
        // Picks a block of a different kind at |x| = 1. For a Cup piece this is the Knife block at
        // (-1, -2.5); for a Knife piece it is the Fork block at (1, -2.5).
        GameObject wrong = s.blocks.First(b => b.tag == (first.tag == "Knife" ? "Fork" : "Knife") && Math.Abs(b.transform.position.x) == 1);
        TestWorld.Drag(first.gameObject, TestWorld.Screen(first.transform.position), TestWorld.Screen(wrong.transform.position));
        EngineLoop.Run(1.5f);
        Assert.Same(first, Loose(s));
        // Exactly one piece under the tableware shows that no next piece was spawned.
        Assert.Single(s.tableware.GetComponentsInChildren<Lv2Tool4TablewareUnit>());
        Assert.True(wrong.GetComponent<BoxCollider2D>().enabled);
        Assert.Empty(s.probe.points);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Vase_OnlyAChosenFlowerEndsTheStep_AndOnlyOnce()
    {
        TestWorld.Boot();
        VasePanel();
        Lv2 s = BuildLv2();
        EngineLoop.Step();
        bool done = false;
        // done flips only when step 5's completion callback runs.
        MsgCenter.Instance.SendToMsg(new ToolActionMsg(5, new UnityAction(() => done = true)));
        SpriteRenderer flower = s.vase.transform.Find("Flower").GetComponent<SpriteRenderer>();

        // Tick with the old flower still in: nothing changes.
        TestWorld.Click(OpenVase(s, true).Find("TickBtn").gameObject);
        EngineLoop.Run(2f);
        Assert.Equal(1f, flower.color.a);
        // Old flower out, none chosen: the vase is left empty and the step goes on.
        TestWorld.Click(OpenVase(s).Find("TickBtn").gameObject);
        EngineLoop.Run(2f);
        // Alpha 0 means the old flower was cleared even though no new one was chosen.
        Assert.Equal(0f, flower.color.a);
        Assert.False(s.vase.transform.Find("Petal").gameObject.activeSelf);
        Assert.False(done);
        Assert.Empty(s.probe.points);

        // A chosen flower ends the step; a later tap on the vase opens no panel.
        Transform panel = OpenVase(s);
        // Item2 is chosen before the tick, which is what ends the step.
        TestWorld.Click(panel.Find("Item2").gameObject);
        TestWorld.Click(panel.Find("TickBtn").gameObject);
        EngineLoop.Run(2f);
        Assert.True(done);
        TestWorld.Click(s.vase);
        EngineLoop.Run(0.5f);
        // After the step ends, tapping the vase no longer opens the popup.
        Assert.Null(GameObject.Find("Lv2Tool5Panel"));
        Assert.Single(s.probe.points);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Level2_PlaysFromLvStartToTheMap_WithProgressSaved()
    {
        TestWorld.Boot();
        TestWorld.LevelPanels();
        VasePanel();
        Lv2 s = null;
        List<string> said = new List<string>();
        // Set from inside the talk listener. It is read later to check Leslie's animation timing.
        float leslieAtLine9 = 0;
        MsgListener.Listen(m =>
        {
            said.Add(((TalkPanel_SayMsg)m).text);
            if (said.Last() == "Line 9.")
                leslieAtLine9 = s.leslie.GetCurrentAnimatorStateInfo(s.leslie.GetLayerIndex("BL")).normalizedTime;
        }, TalkPanel_SayMsg.Msg_ID);
        TestWorld.Load("Lv2Scene_STM0005", () => s = BuildLv2());

        // Steps 1 to 3: each tool across the two spots its step enables.
        Assert.True(EngineLoop.RunUntil(() => s != null, 1));
        for (int i = 0; i < 3; i++)
        {
            // The first spot of the group becoming enabled marks the start of step i + 1.
            BoxCollider2D spot = s.groups[i].GetComponentInChildren<BoxCollider2D>();
            Assert.True(EngineLoop.RunUntil(() => spot.enabled, 3));
            Vector3 from = s.stepTools[i].transform.position;
            // A 12-unit drag moves the tool from x = -7 to x = 5 along its row, crossing both
            // spots at x = -2 and x = 2.
            TestWorld.Drag(s.stepTools[i], TestWorld.Screen(from), TestWorld.Screen(from + new Vector3(12, 0, 0)));
        }
        SetTheTable(s);
        Assert.True(EngineLoop.RunUntil(() => s.vase.GetComponent<BoxCollider2D>().enabled, 3));
        foreach (GameObject block in s.blocks)
            Assert.Equal(block.tag, Assert.Single(block.GetComponentsInChildren<Lv2Tool4TablewareUnit>()).tag);
        Transform panel = OpenVase(s);
        TestWorld.Click(panel.Find("Item2").gameObject);
        TestWorld.Click(panel.Find("TickBtn").gameObject);
        Assert.Equal("Flower2", s.vase.transform.Find("Flower").GetComponent<SpriteRenderer>().sprite.name);

        // Allows up to 40 for the ending dialogue and the reward popup.
        TestWorld.WaitFor("RewardPopPanel", 40);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, s.probe.ticks);
        Assert.Equal(new[] { 6, 7, 8, 9, 10, 11, 12, 71, 13, 14 }.Select(n => "Line " + n + "."), said);
        // Leslie's line 8 waited for her own "BL" layer's state to end.
        Assert.True(leslieAtLine9 >= 1f);
        TestWorld.RewardToMap(2);
        Assert.Empty(EngineLoop.Errors);
    }
}
