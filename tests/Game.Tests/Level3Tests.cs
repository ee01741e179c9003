using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 3: comb, make-up panel, outfit panel, two drop tools, ending (issue 11).
/// </summary>
public class Level3Tests
{
    class Lv3Scene
    {
        public SceneControl_Lv3 lv;
        public MissionProbe probe;
        public GameObject comb, hair, after, makeup, outfit, tool4, tool5;
        public Lv3Character_Control face;
        public SpriteRenderer outfitSprite;
        public Lv3Clothing clothing4, clothing5;
    }

    static SpriteRenderer Renderer(string name, Transform parent, float alpha)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.color = new Color(1, 1, 1, alpha);
        return sr;
    }

    static BoxCollider2D Box(GameObject go, float size)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        return box;
    }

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
        Transform content = TestWorld.Canvas().Find("LeftPanel/Content");
        if (content == null)
            content = TestWorld.UI(TestWorld.UI(TestWorld.Canvas(), "LeftPanel").transform, "Content").transform;
        GameObject go = TestWorld.UI(TestWorld.UI(content, "Slot_" + name).transform, name, widgets);
        go.transform.position = world;
        return go;
    }

    static void Art(params string[] keys)
    {
        foreach (string key in keys)
        {
            Sprite sp = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.one * 0.5f);
            sp.name = key;
            Resources.Add(key, sp);
        }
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
        lv.characterTrans.localPosition = new Vector3(-7, 0, 0);
        lv.endRoot = new GameObject("EndRoot").transform;
        lv.staff = Cast("Staff");
        lv.megan = Cast("Megan");
        lv.leslie = Cast("Leslie");
        lv.BG1 = Renderer("BG1", null, 0);
        lv.BG2 = Renderer("BG2", null, 0);
        lv.BG3 = Renderer("BG3", null, 0);
        lv.BG4 = Renderer("BG4", null, 0);
        lv.ps = new GameObject("ps").AddComponent<ParticleSystem>();
        Transform ch = lv.characterTrans;

        s.hair = new GameObject("Hair");
        s.hair.transform.SetParent(ch, false);
        s.hair.transform.localPosition = new Vector3(0, 1, 0);
        Box(s.hair, 3);
        Lv3Tool1_Character hair = s.hair.AddComponent<Lv3Tool1_Character>();
        hair.before = Renderer("Before", s.hair.transform, 1).gameObject;
        hair.after = s.after = Renderer("After", s.hair.transform, 0).gameObject;

        s.face = new GameObject("Face").AddComponent<Lv3Character_Control>();
        s.face.transform.SetParent(ch, false);
        s.face.toolIndex = 2;
        s.face.brow = Renderer("Brow", s.face.transform, 0);
        s.face.eyeshadow = Renderer("EyeShadow", s.face.transform, 0);
        s.face.liner = Renderer("Liner", s.face.transform, 0);
        s.face.blusher = Renderer("Blusher", s.face.transform, 0);
        s.face.lip = Renderer("Lip", s.face.transform, 0);
        s.outfitSprite = Renderer("Outfit", ch, 0);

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
        c.before = Renderer("Before", go.transform, 1);
        c.after = Renderer("After", go.transform, 0);
        c.after.gameObject.SetActive(false);
        return c;
    }

    /// <summary>The panel prefabs the level opens, and the art it loads by name.</summary>
    static void Prefabs()
    {
        TestWorld.Button(TestWorld.Prefab("PrefacePanel").transform, "Preface_CloseBtn");
        TestWorld.Button(TestWorld.Prefab("RewardPopPanel").transform, "CloseBtn");
        GameObject talk = TestWorld.Prefab("TalkPanel");
        TestWorld.UI(talk.transform, "Text", typeof(Text));
        TestWorld.UI(TestWorld.UI(talk.transform, "IconFrame").transform, "Icon", typeof(Image));
        TestWorld.UI(talk.transform, "NameIcon", typeof(Image));

        Transform makeup = TestWorld.Prefab("Lv3Tool2Panel", typeof(Image)).transform;
        string[] fronts = { "brow", "eyeshadow", "liner", "blusher", "lip" };
        for (int c = 1; c <= 5; c++)
        {
            TestWorld.UI(TestWorld.UI(makeup, "MainBtn_" + c, typeof(Image), typeof(Toggle)).transform, "Star");
            Transform items = TestWorld.UI(TestWorld.UI(makeup, "BtnContent_" + c).transform, "Item").transform;
            TestWorld.Button(items, "Item1");
            TestWorld.Button(items, "Item2");
            Art(fronts[c - 1] + "1", fronts[c - 1] + "2");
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

        Transform outfit = TestWorld.Prefab("SecondPopPanel").transform;
        TestWorld.Button(outfit, "CloseBtn");
        TestWorld.Button(outfit, "Outfit_1");
        TestWorld.Button(outfit, "Outfit_2");
        Art("Tool3_1", "Tool3_2");
    }

    static Vector2 At(GameObject go)
    {
        return TestWorld.Screen(go.transform.position);
    }

    /// <summary>Drags the comb onto the hair and keeps combing there for seconds, then lets go.</summary>
    static void Comb(Lv3Scene s, float seconds)
    {
        PointerEventData e = TestWorld.Pointer(At(s.comb));
        ExecuteEvents.Execute(s.comb, e, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(s.comb, e, ExecuteEvents.beginDragHandler);
        for (int i = 0; i < seconds * 30; i++)
        {
            e.position = TestWorld.Screen(s.hair.transform.position + new Vector3(i % 20 < 10 ? -0.5f : 0.5f, 0, 0));
            ExecuteEvents.Execute(s.comb, e, ExecuteEvents.dragHandler);
            EngineLoop.Step();
        }
        ExecuteEvents.Execute(s.comb, e, ExecuteEvents.endDragHandler);
        ExecuteEvents.Execute(s.comb, e, ExecuteEvents.pointerUpHandler);
        EngineLoop.Run(1.5f);
    }

    static Lv3Tool2Panel OpenMakeup(Lv3Scene s)
    {
        TestWorld.Click(s.makeup);
        EngineLoop.Run(2f);
        return GameObject.Find("Lv3Tool2Panel").GetComponent<Lv3Tool2Panel>();
    }

    /// <summary>Picks item 2 in each of the given categories (1-based), as a player switches tabs.</summary>
    static void Pick(Lv3Tool2Panel panel, params int[] categories)
    {
        foreach (int c in categories)
        {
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
        EngineLoop.Step();
        return s;
    }

    [Fact]
    public void Comb_AboutFourSecondsOverTheHair_SwapsBeforeAfter_SendsMission1_RetiresComb()
    {
        Lv3Scene s = Direct();
        Comb(s, 3f);
        Assert.Empty(s.probe.points);

        Comb(s, 1.5f);
        Assert.Equal(new[] { 1 }, s.probe.points);
        Assert.Equal(new[] { 1 }, s.probe.ticks);
        Assert.Equal(1f, s.after.GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal(0f, s.hair.transform.Find("Before").GetComponent<SpriteRenderer>().color.a, 3);
        Assert.False(s.comb.GetComponent<Image>().raycastTarget);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Makeup_OneItemInEachCategory_ShowsClose_AppliesFiveSprites_SendsMission2()
    {
        Lv3Scene s = Direct();
        Lv3Tool2Panel panel = OpenMakeup(s);
        Pick(panel, 1, 2, 3, 4, 5);
        Assert.Equal(-30f, panel.transform.Find("Lv3Tool2CloseBtn").GetComponent<RectTransform>().anchoredPosition.y, 3);

        CloseMakeup(panel);
        Assert.True(panel == null);
        Assert.Equal("brow2", s.face.brow.sprite.name);
        Assert.Equal("eyeshadow2", s.face.eyeshadow.sprite.name);
        Assert.Equal("liner2", s.face.liner.sprite.name);
        Assert.Equal("blusher2", s.face.blusher.sprite.name);
        Assert.Equal("lip2", s.face.lip.sprite.name);
        Assert.Equal(1f, s.face.lip.color.a, 3);
        Assert.Equal(new[] { 2 }, s.probe.points);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Makeup_ClosedWithACategoryUnpicked_AppliesPicksWithoutMission_ThenReopens()
    {
        Lv3Scene s = Direct();
        Lv3Tool2Panel panel = OpenMakeup(s);
        Pick(panel, 1, 2, 3, 4);
        Assert.NotEqual(-30f, panel.transform.Find("Lv3Tool2CloseBtn").GetComponent<RectTransform>().anchoredPosition.y);
        CloseMakeup(panel);
        Assert.Equal("blusher2", s.face.blusher.sprite.name);
        Assert.Null(s.face.lip.sprite);
        Assert.Empty(s.probe.points);

        panel = OpenMakeup(s);
        Assert.NotNull(panel);
        Pick(panel, 1, 2, 3, 4, 5);
        CloseMakeup(panel);
        Assert.Equal(new[] { 2 }, s.probe.points);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Outfit_ChosenOutfitGoesOnCharacter_ClosingSendsMission3()
    {
        Lv3Scene s = Direct();
        Dress(s, true);
        Assert.Equal("Tool3_2", s.outfitSprite.sprite.name);
        Assert.True(GameObject.Find("SecondPopPanel") == null);
        Assert.Equal(new[] { 3 }, s.probe.points);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Outfit_ClosedWithoutAChoice_SendsNoMission()
    {
        Lv3Scene s = Direct();
        Dress(s, false);
        Assert.True(GameObject.Find("SecondPopPanel") == null);
        Assert.Empty(s.probe.points);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void DropTools_EachSendsItsMission_TargetFadesToAfter()
    {
        Lv3Scene s = Direct();
        Drop(s.tool4, s.clothing4);
        Drop(s.tool5, s.clothing5);
        Assert.Equal(new[] { 4, 5 }, s.probe.points);
        Assert.Equal(1f, s.clothing4.after.color.a, 3);
        Assert.Equal(0f, s.clothing4.before.color.a, 3);
        Assert.Equal(1f, s.clothing5.after.color.a, 3);
        Assert.False(s.clothing5.GetComponent<BoxCollider2D>().enabled);
        Assert.False(s.tool4.GetComponent<Image>().raycastTarget);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Level3_FromLvStart_ThroughAllFiveTools_EndingAndReward_ToMap()
    {
        TestWorld.Boot();
        LvManager.ResetLv();
        Prefabs();
        Lv3Scene s = null;
        TestWorld.OnScene("Lv3Scene_STM0005", () => s = Build());
        LoadScene.LoadSceneStart("Lv3Scene_STM0005", "LoadingPanel");
        Assert.True(EngineLoop.RunUntil(() => s != null && Mathf.Approximately(s.lv.characterTrans.localPosition.x, 0.7f), 10));
        EngineLoop.Run(2.5f);

        Comb(s, 4.5f);
        Pick(OpenMakeup(s), 1, 2, 3, 4, 5);
        CloseMakeup(GameObject.Find("Lv3Tool2Panel").GetComponent<Lv3Tool2Panel>());
        Dress(s, true);
        Drop(s.tool4, s.clothing4);
        Drop(s.tool5, s.clothing5);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, s.probe.ticks);

        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("RewardPopPanel") != null, 60));
        Assert.True(s.lv.leslie.gameObject.activeSelf);
        Assert.Equal(1f, s.lv.BG4.color.a, 3);
        Assert.Equal("Line 24.", GameObject.Find("TalkPanel").transform.Find("Text").GetComponent<Text>().text);
        Assert.NotEqual(3, PlayerPrefs.GetInt("ProgressSceneIndex"));
        EngineLoop.Run(0.5f);
        TestWorld.Click(GameObject.Find("RewardPopPanel").transform.Find("CloseBtn").gameObject);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "MapScene", 5));
        Assert.Equal(3, PlayerPrefs.GetInt("ProgressSceneIndex"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurSceneIndex"));
        Assert.Empty(EngineLoop.Errors);
    }
}
