/*
 * Builds level 3's scene in code and drives its five tools with simulated presses, drags and
 * clicks. Build creates SceneControl_Lv3 with the character offstage at x = -7, inactive cast
 * animators and four background renderers. It also places the hair, face, outfit sprite and two
 * clothing targets under the character, and puts each tool in a left-panel slot. Prefabs registers
 * the makeup panel, the outfit popup and their art. Direct boots, registers prefabs, builds and
 * steps once, so a single tool can be tested without the intro. The full test instead loads the
 * scene and waits for the character to reach x = 0.7. Each helper ends with an EngineLoop.Run so
 * that effects settle before the test asserts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 3: comb, make-up panel, outfit panel, two drop tools, ending.
/// </summary>
public class Level3Tests
{
    /// <summary>
    /// Keeps handles to the built objects so that tests can drive and inspect them.
    /// </summary>
    class Lv3Scene
    {
        public SceneControl_Lv3 lv;
        public MissionProbe probe;
        public GameObject comb, hair, after, makeup, outfit, tool4, tool5;
        public Lv3Character_Control face;
        public SpriteRenderer outfitSprite;
        public Lv3Clothing clothing4, clothing5;
    }

    /// <summary>
    /// Adds a square collider with side length size.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float size)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        return box;
    }

    /// <summary>
    /// The animator's object starts inactive. The full test expects Leslie's object to be active by
    /// the reward.
    /// </summary>
    static Animator Cast(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<Animator>();
    }

    static GameObject Particles(string name)
    {
        GameObject go = new GameObject(name, typeof(ParticleSystem));
        go.SetActive(false);
        return go;
    }

    /// <summary>A UI tool in its own slot of the left panel (Canvas/LeftPanel/Content/Slot).</summary>
    static GameObject Tool(string name, Vector3 world, params System.Type[] widgets)
    {
        // The first call creates LeftPanel/Content and later calls reuse it, so every tool shares
        // one Content parent.
        Transform content = TestWorld.Canvas().Find("LeftPanel/Content");
        if (content == null)
            content = TestWorld.UI(TestWorld.UI(TestWorld.Canvas(), "LeftPanel").transform, "Content").transform;
        // Each tool sits in its own Slot_<name> parent. Its world position is set after parenting.
        GameObject go = TestWorld.UI(TestWorld.UI(content, "Slot_" + name).transform, name, widgets);
        go.transform.position = world;
        return go;
    }

    /// <summary>The scene's objects as the level's scene holds them; the character waits off stage.</summary>
    static Lv3Scene Build()
    {
        Lv3Scene s = new Lv3Scene();
        TestWorld.MainCamera();
        s.probe = new GameObject("Probe").AddComponent<MissionProbe>();

        SceneControl_Lv3 lv = s.lv = new GameObject("SceneControl_Lv3").AddComponent<SceneControl_Lv3>();
        lv.MissionPoint = new int[] { 1, 1, 1, 1, 1 };
        lv.characterTrans = new GameObject("Character").transform;
        // The character starts at x = -7. The full test waits for it to arrive at x = 0.7 before
        // using any tool.
        lv.characterTrans.localPosition = new Vector3(-7, 0, 0);
        lv.endRoot = new GameObject("EndRoot").transform;
        lv.staff = Cast("Staff");
        lv.megan = Cast("Megan");
        lv.leslie = Cast("Leslie");
        lv.BG1 = TestWorld.Renderer("BG1", null, 0);
        lv.BG2 = TestWorld.Renderer("BG2", null, 0);
        lv.BG3 = TestWorld.Renderer("BG3", null, 0);
        lv.BG4 = TestWorld.Renderer("BG4", null, 0);
        lv.ps = new GameObject("ps").AddComponent<ParticleSystem>();
        Transform ch = lv.characterTrans;

        s.hair = new GameObject("Hair");
        s.hair.transform.SetParent(ch, false);
        s.hair.transform.localPosition = new Vector3(0, 1, 0);
        Box(s.hair, 3);
        Lv3Tool1_Character hair = s.hair.AddComponent<Lv3Tool1_Character>();
        // After combing, the tests expect Before at alpha 0 and After at alpha 1.
        hair.before = TestWorld.Renderer("Before", s.hair.transform, 1).gameObject;
        hair.after = s.after = TestWorld.Renderer("After", s.hair.transform, 0).gameObject;

        s.face = new GameObject("Face").AddComponent<Lv3Character_Control>();
        s.face.transform.SetParent(ch, false);
        // Uses index 2, the same index as the makeup tool Lv3Tool2.
        s.face.toolIndex = 2;
        s.face.brow = TestWorld.Renderer("Brow", s.face.transform, 0);
        s.face.eyeshadow = TestWorld.Renderer("EyeShadow", s.face.transform, 0);
        s.face.liner = TestWorld.Renderer("Liner", s.face.transform, 0);
        s.face.blusher = TestWorld.Renderer("Blusher", s.face.transform, 0);
        s.face.lip = TestWorld.Renderer("Lip", s.face.transform, 0);
        s.outfitSprite = TestWorld.Renderer("Outfit", ch, 0);

        // The clothing targets sit at local y = -1.5 and y = -3.5, matching the heights of tool 4
        // and tool 5, so each Drop moves straight across to its target.
        s.clothing4 = Clothing("Clothing4", ch, -1.5f);
        s.clothing5 = Clothing("Clothing5", ch, -3.5f);

        s.comb = Tool("Lv3Tool1", new Vector3(-8, 1, 0), typeof(Image), typeof(UGUIDrag));
        s.comb.AddComponent<Lv3Tool1>().toolIndex = 1;
        s.makeup = Tool("Lv3Tool2", new Vector3(-8, 3, 0), typeof(Image));
        s.makeup.AddComponent<Lv3Tool2>().toolIndex = 2;
        s.outfit = Tool("Lv3Tool3", new Vector3(-8, 4, 0), typeof(Image));
        Lv3Tool3 outfit = s.outfit.AddComponent<Lv3Tool3>();
        outfit.toolIndex = 3;
        outfit.characterSprite = s.outfitSprite;
        outfit.ps = Particles("OutfitPs");
        // Both drop tools use Lv3Tool4 and differ only in toolIndex (4 or 5) and position.
        s.tool4 = Tool("Lv3Tool4_4", new Vector3(-8, -1.5f, 0), typeof(Image), typeof(UGUIDrag));
        s.tool4.AddComponent<Lv3Tool4>().toolIndex = 4;
        s.tool5 = Tool("Lv3Tool4_5", new Vector3(-8, -3.5f, 0), typeof(Image), typeof(UGUIDrag));
        s.tool5.AddComponent<Lv3Tool4>().toolIndex = 5;
        return s;
    }

    static Lv3Clothing Clothing(string name, Transform ch, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(ch, false);
        go.transform.localPosition = new Vector3(0, y, 0);
        Box(go, 1);
        Lv3Clothing c = go.AddComponent<Lv3Clothing>();
        c.before = TestWorld.Renderer("Before", go.transform, 1);
        c.after = TestWorld.Renderer("After", go.transform, 0);
        // After starts inactive, and the drop tests expect its alpha to be 1 once the drop is
        // done.
        c.after.gameObject.SetActive(false);
        return c;
    }

    /// <summary>The panel prefabs the level opens, and the art it loads by name.</summary>
    static void Prefabs()
    {
        TestWorld.LevelPanels();

        Transform makeup = TestWorld.Prefab("Lv3Tool2Panel", typeof(Image)).transform;
        // Category c takes art named fronts[c - 1] plus "1" or "2". Picking Item2 in category 4
        // should give "blusher2".
        string[] fronts = { "brow", "eyeshadow", "liner", "blusher", "lip" };
        for (int c = 1; c <= 5; c++)
        {
            // MainBtn_c is the toggle tab for category c, and BtnContent_c/Item holds that
            // category's Item1 and Item2 buttons.
            TestWorld.UI(TestWorld.UI(makeup, "MainBtn_" + c, typeof(Image), typeof(Toggle)).transform, "Star");
            Transform items = TestWorld.UI(TestWorld.UI(makeup, "BtnContent_" + c).transform, "Item").transform;
            TestWorld.Button(items, "Item1");
            TestWorld.Button(items, "Item2");
            TestWorld.Art(fronts[c - 1] + "1");
            TestWorld.Art(fronts[c - 1] + "2");
        }
        TestWorld.UI(makeup, "ScrollView", typeof(ScrollRect));
        foreach (string n in new[] { "Brow_tool", "EyesShadow_tool", "Liner_tool", "Blusher_tool", "Mouse_tool" })
            TestWorld.UI(makeup, n, typeof(Image));
        TestWorld.Button(makeup, "Lv3Tool2CloseBtn");
        Lv3Tool2Panel panel = makeup.gameObject.AddComponent<Lv3Tool2Panel>();
        panel.Character = TestWorld.UI(makeup, "Character").GetComponent<RectTransform>();
        panel.Frame = TestWorld.UI(makeup, "Frame").GetComponent<RectTransform>();
        panel.ps = Particles("ps");
        panel.ps.transform.SetParent(makeup, false);

        // Outfit_2 pairs with art Tool3_2, which the outfit test expects on the character sprite.
        Transform outfit = TestWorld.Prefab("SecondPopPanel").transform;
        TestWorld.Button(outfit, "CloseBtn");
        TestWorld.Button(outfit, "Outfit_1");
        TestWorld.Button(outfit, "Outfit_2");
        TestWorld.Art("Tool3_1");
        TestWorld.Art("Tool3_2");
    }

    static Vector2 At(GameObject go)
    {
        return TestWorld.Screen(go.transform.position);
    }

    /// <summary>Drags the comb onto the hair and keeps combing there for seconds, then lets go.</summary>
    static void Comb(Lv3Scene s, float seconds)
    {
        // Presses on the comb, then sends seconds × 30 drag events with one engine step each. For
        // 3 seconds that is 90 events. Every 10 events the pointer switches between 0.5 left and
        // 0.5 right of the hair.
        PointerEventData e = TestWorld.Press(s.comb, At(s.comb));
        for (int i = 0; i < seconds * 30; i++)
        {
            e.position = TestWorld.Screen(s.hair.transform.position + new Vector3(i % 20 < 10 ? -0.5f : 0.5f, 0, 0));
            ExecuteEvents.Execute(s.comb, e, ExecuteEvents.dragHandler);
            EngineLoop.Step();
        }
        TestWorld.Release(s.comb, e);
        // Lets the release and any swap fade finish before the caller asserts.
        EngineLoop.Run(1.5f);
    }

    static Lv3Tool2Panel OpenMakeup(Lv3Scene s)
    {
        TestWorld.Click(s.makeup);
        EngineLoop.Run(2f);
        // Finds the opened panel by its prefab name after a 2-second open.
        return GameObject.Find("Lv3Tool2Panel").GetComponent<Lv3Tool2Panel>();
    }

    /// <summary>Picks item 2 in each of the given categories (1-based), as a player switches tabs.</summary>
    static void Pick(Lv3Tool2Panel panel, params int[] categories)
    {
        foreach (int c in categories)
        {
            // The tab click comes first so that the category's Item2 button is the one that gets
            // clicked.
            TestWorld.Click(panel.transform.Find("MainBtn_" + c).gameObject);
            EngineLoop.Run(1f);
            TestWorld.Click(panel.transform.Find("BtnContent_" + c + "/Item/Item2").gameObject);
            EngineLoop.Run(0.5f);
        }
    }

    static void CloseMakeup(Lv3Tool2Panel panel)
    {
        TestWorld.Click(panel.transform.Find("Lv3Tool2CloseBtn").gameObject);
        EngineLoop.Run(1.5f);
    }

    /// <summary>Opens the outfit panel, picks Outfit_2 if asked, and closes it with a second tap.</summary>
    static void Dress(Lv3Scene s, bool choose)
    {
        // The first tap opens SecondPopPanel and the second tap on the same tool closes it.
        TestWorld.Click(s.outfit);
        EngineLoop.Run(1.5f);
        if (choose)
            TestWorld.Click(GameObject.Find("SecondPopPanel").transform.Find("Outfit_2").gameObject);
        TestWorld.Click(s.outfit);
        EngineLoop.Run(2f);
    }

    static void Drop(GameObject tool, Lv3Clothing target)
    {
        TestWorld.Drag(tool, At(tool), At(target.gameObject));
        EngineLoop.Run(1.5f);
    }

    static Lv3Scene Direct()
    {
        TestWorld.Boot();
        Prefabs();
        Lv3Scene s = Build();
        // One step lets the built components start before the test drives them.
        EngineLoop.Step();
        return s;
    }

    [Fact]
    public void Comb_AboutFourSecondsOverTheHair_SwapsBeforeAfter_SendsMission1_RetiresComb()
    {
        Lv3Scene s = Direct();
        // Three seconds alone is not enough and sends no mission.
        Comb(s, 3f);
        Assert.Empty(s.probe.points);

        // A further 1.5 seconds in a separate drag completes the step, so combing time adds up
        // across drags.
        Comb(s, 1.5f);
        Assert.Equal(new[] { 1 }, s.probe.points);
        Assert.Equal(new[] { 1 }, s.probe.ticks);
        Assert.Equal(1f, s.after.GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal(0f, s.hair.transform.Find("Before").GetComponent<SpriteRenderer>().color.a, 3);
        // raycastTarget off means the comb no longer takes input.
        Assert.False(s.comb.GetComponent<Image>().raycastTarget);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Makeup_ClosedWithACategoryUnpicked_AppliesPicksWithoutMission_ThenReopens()
    {
        Lv3Scene s = Direct();
        Lv3Tool2Panel panel = OpenMakeup(s);
        Pick(panel, 1, 2, 3, 4);
        // With category 5 unpicked, the close button is not at y = -30.
        Assert.NotEqual(-30f, panel.transform.Find("Lv3Tool2CloseBtn").GetComponent<RectTransform>().anchoredPosition.y);
        CloseMakeup(panel);
        Assert.Equal("blusher2", s.face.blusher.sprite.name);
        // Picks in categories 1 to 4 are applied on close, while the unpicked lip stays without a
        // sprite.
        Assert.Null(s.face.lip.sprite);
        Assert.Empty(s.probe.points);

        // One item in each category: the close button shows, all five sprites go on, mission 2.
        panel = OpenMakeup(s);
        Pick(panel, 1, 2, 3, 4, 5);
        Assert.Equal(-30f, panel.transform.Find("Lv3Tool2CloseBtn").GetComponent<RectTransform>().anchoredPosition.y, 3);
        CloseMakeup(panel);
        // Uses Unity's overloaded ==, under which a destroyed panel compares equal to null.
        Assert.True(panel == null);
        Assert.Equal(new[] { "brow2", "eyeshadow2", "liner2", "blusher2", "lip2" },
            new[] { s.face.brow, s.face.eyeshadow, s.face.liner, s.face.blusher, s.face.lip }.Select(r => r.sprite.name));
        Assert.Equal(1f, s.face.lip.color.a, 3);
        Assert.Equal(new[] { 2 }, s.probe.points);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Outfit_ClosedWithoutAChoiceSendsNoMission_TheChosenOneGoesOnAndSendsMission3()
    {
        Lv3Scene s = Direct();
        // Closing without a choice removes the popup and sends no mission.
        Dress(s, false);
        Assert.True(GameObject.Find("SecondPopPanel") == null);
        Assert.Empty(s.probe.points);

        Dress(s, true);
        Assert.Equal("Tool3_2", s.outfitSprite.sprite.name);
        Assert.True(GameObject.Find("SecondPopPanel") == null);
        Assert.Equal(new[] { 3 }, s.probe.points);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Level3_FromLvStart_ThroughAllFiveTools_EndingAndReward_ToMap()
    {
        TestWorld.Boot();
        Prefabs();
        Lv3Scene s = null;
        TestWorld.Load("Lv3Scene_STM0005", () => s = Build());
        // Waits up to 10 for the character to arrive at x = 0.7, then 2.5 more before the first
        // tool is used.
        Assert.True(EngineLoop.RunUntil(() => s != null && Mathf.Approximately(s.lv.characterTrans.localPosition.x, 0.7f), 10));
        EngineLoop.Run(2.5f);

        // Combs 4.5 seconds in one drag, enough for mission 1.
        Comb(s, 4.5f);
        Lv3Tool2Panel makeup = OpenMakeup(s);
        Pick(makeup, 1, 2, 3, 4, 5);
        CloseMakeup(makeup);
        Dress(s, true);
        Drop(s.tool4, s.clothing4);
        Drop(s.tool5, s.clothing5);
        // Missions 1 to 5 must tick in tool order.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, s.probe.ticks);
        // Each drop tool fades its target to after and retires.
        Assert.Equal(1f, s.clothing4.after.color.a, 3);
        Assert.Equal(0f, s.clothing4.before.color.a, 3);
        Assert.Equal(1f, s.clothing5.after.color.a, 3);
        Assert.False(s.clothing5.GetComponent<BoxCollider2D>().enabled);
        Assert.False(s.tool4.GetComponent<Image>().raycastTarget);

        TestWorld.WaitFor("RewardPopPanel", 60);
        Assert.True(s.lv.leslie.gameObject.activeSelf);
        // BG4 at full alpha shows that the ending background was brought in.
        Assert.Equal(1f, s.lv.BG4.color.a, 3);
        Assert.Equal("Line 24.", GameObject.Find("TalkPanel").transform.Find("Text").GetComponent<Text>().text);
        // Progress must not read 3 before the reward is taken. RewardToMap(3) then follows the
        // reward to the map.
        Assert.NotEqual(3, PlayerPrefs.GetInt("ProgressSceneIndex"));
        TestWorld.RewardToMap(3);
        Assert.Empty(EngineLoop.Errors);
    }
}
