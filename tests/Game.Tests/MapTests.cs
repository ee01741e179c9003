/*
 * Tests the world map scene end to end. BuildMap assembles the MapScene hierarchy: seven chained
 * waypoint buttons, the character tag, two inactive particle sources, a background scaler and the
 * map menu. Load hands BuildMap to TestWorld.Load as the scene builder. Each test first boots a
 * fresh world and records progress through LvManager.LvComplete, so the saved keys exist before
 * the map loads, then drives clicks and engine time through EngineLoop. The fields keep the built
 * objects so assertions can reach them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The world map (MapPanel, CharacterTag, waypoints), LvManager progress and the map menu.
public class MapTests
{
    Transform menu;
    /// <summary>
    /// Sized 8 so waypoints are indexed 1 to 7 by their LvIma_ number, leaving slot 0 null;
    /// waypoint i carries lvIndex i - 1, so btns[3] is level index 2.
    /// </summary>
    Transform[] btns = new Transform[8];
    CharacterTag character;
    Native2DLayerScaler bg;
    Canvas canvas;

    // The MapScene as the host builds it; its LvBase fires OnLvStart (wired to MapPanel.LvStart) on LoadScene's LvStartMsg.
    void BuildMap(bool debug)
    {
        TestWorld.MainCamera();
        canvas = TestWorld.Canvas().GetComponent<Canvas>();
        GameObject p = new GameObject("MapPanel");
        p.AddComponent<RectTransform>();
        p.transform.SetParent(canvas.transform, false);
        Transform map = new GameObject("Map").AddComponent<RectTransform>();
        map.SetParent(p.transform, false);
        MapScene_LvImage last = null;
        // Builds a doubly linked chain: the first point has no lastPoint and the seventh no
        // nextPoint. Positions step by (100, 40), so LvIma_3 sits at (300, 120) and no two
        // waypoints overlap.
        for (int i = 1; i <= 7; i++)
        {
            btns[i] = TestWorld.Button(map, "LvIma_" + i).transform;
            ((RectTransform)btns[i]).anchoredPosition = new Vector2(100 * i, 40 * i);
            MapScene_LvImage point = btns[i].gameObject.AddComponent<MapScene_LvImage>();
            point.lvIndex = i - 1;
            point.lastPoint = last;
            if (last != null) last.nextPoint = point;
            last = point;
        }
        character = TestWorld.UI(map, "CharacterTag", typeof(CharacterTag)).GetComponent<CharacterTag>();
        TestWorld.Button(p.transform, "Map_Shop");
        GameObject ps = new GameObject("ps");
        ps.AddComponent<RectTransform>();
        ps.AddComponent<Particle2DUGUI>();
        ps.SetActive(false);
        GameObject ps2 = new GameObject("ps_2");
        ps2.AddComponent<ParticleSystem>();
        ps2.SetActive(false);
        bg = new GameObject("Bg").AddComponent<Native2DLayerScaler>();

        MapPanel panel = p.AddComponent<MapPanel>();
        panel.DebugMode = debug;
        panel.movePointParent = map;
        panel.uiCanvas = canvas;
        panel.bgScale = bg;
        panel.ps = ps.GetComponent<Particle2DUGUI>();
        panel.ps_2 = ps2.GetComponent<ParticleSystem>();

        menu = new GameObject("MapMenuPanel").AddComponent<RectTransform>();
        menu.SetParent(canvas.transform, false);
        TestWorld.Button(menu, "RateBtn");
        TestWorld.Button(menu, "HomeBtn");
        TestWorld.Button(menu, "MenuBtn");
        // Btns starts at y 300, the slid-out position; the menu test expects it at 0 after sliding
        // in and back at 300 after sliding out.
        TestWorld.UI(menu, "Btns").transform.localPosition = new Vector3(0, 300, 0);
        menu.gameObject.AddComponent<MapMenuPanel>();

        new GameObject("LvControl").AddComponent<LvBase>().OnLvStart.AddListener(panel.LvStart);
    }

    void Load(bool debug = false)
    {
        TestWorld.Load("MapScene", () => BuildMap(debug));
        EngineLoop.Run(0.1f);
    }

    // Fresh world; cur was played last and progress was just reached (IsNewLv when it rose).
    void Open(int cur, int progress)
    {
        TestWorld.Boot();
        LvManager.LvComplete(cur, progress);
        Load();
    }

    static bool Near(Vector3 a, Vector3 b)
    {
        return (a - b).magnitude < 0.01f;
    }

    bool Interactable(int i)
    {
        return btns[i].GetComponent<Button>().interactable;
    }

    [Fact]
    public void MapOpensAtSavedLevel_LocksUnreached_PopsIn_AndUnlocksNewLevel()
    {
        // Last played index 2 and progress 3, just raised, so IsNewLv holds: the character starts
        // on btns[3], waypoints 1 to 3 are usable, and all scales start at zero and pop in one
        // after another.
        Open(2, 3);

        Assert.Equal(RenderMode.WorldSpace, canvas.renderMode);
        Assert.True(Near(btns[3].position, character.transform.position));
        Assert.Equal(2, character.currIndex);
        for (int i = 1; i <= 7; i++)
        {
            Assert.Equal(i <= 3, Interactable(i));
            Assert.Equal(Vector3.zero, btns[i].localScale);
        }
        Assert.True(EngineLoop.RunUntil(() => btns[1].localScale.x >= 1f, 2f));
        Assert.True(btns[2].localScale.x < 1f);
        Assert.False(Interactable(4));

        Particle2DUGUI unlock = null;
        // Within 8 s btns[4] unlocks with a playing particle under it and becomes usable while
        // btns[5] stays locked; no particle appears under btns[3], and the last waypoint and the
        // character are at full scale.
        Assert.True(EngineLoop.RunUntil(() => (unlock = btns[4].GetComponentInChildren<Particle2DUGUI>()) != null, 8f));
        Assert.True(unlock.isPlaying);
        Assert.True(Interactable(4));
        Assert.False(Interactable(5));
        Assert.Null(btns[3].GetComponentInChildren<Particle2DUGUI>());
        Assert.Equal(Vector3.one, btns[7].localScale);
        Assert.Equal(Vector3.one, character.transform.localScale);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ClickWalksOneWaypointAtATime_ZoomsAndLoadsTheLevel()
    {
        // From index 0 (btns[1]), a click on btns[3] walks through btns[2]: after 0.5 s nothing
        // has moved, then currIndex rises by one per step, each within about a second.
        Open(0, 3);
        Camera cam = Camera.main;

        TestWorld.Click(btns[3].gameObject);
        EngineLoop.Run(0.5f);
        Assert.Equal(0, character.currIndex);
        Assert.True(EngineLoop.RunUntil(() => character.currIndex == 1, 1f));
        Assert.True(Near(btns[2].localPosition, character.transform.localPosition));
        Assert.True(EngineLoop.RunUntil(() => character.currIndex == 2, 1.1f));
        Assert.True(Near(btns[3].localPosition, character.transform.localPosition));
        Assert.True(character.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.False(bg.enabled);

        // After arriving, the camera zooms to an orthographic size of 2.7 while the map is still
        // loaded, then level index 2 loads Lv3Scene_STM0005 and is saved as CurSceneIndex.
        Assert.True(EngineLoop.RunUntil(() => Mathf.Abs(cam.orthographicSize - 2.7f) < 0.01f, 1.1f));
        Assert.Equal("MapScene", TestWorld.Scene());
        Assert.True(EngineLoop.RunUntil(() => TestWorld.Scene() == "Lv3Scene_STM0005", 1.5f));
        Assert.Equal(2, PlayerPrefs.GetInt("CurSceneIndex"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void UnreachedLevelAndClickWhileWalkingDoNothing()
    {
        // Start at index 1 with progress 3: btns[6] is level index 5, past progress, so clicking
        // it leaves the character in place for 1.5 s.
        Open(1, 3);
        Vector3 start = character.transform.localPosition;

        TestWorld.Click(btns[6].gameObject);
        EngineLoop.Run(1.5f);
        Assert.Equal(1, character.currIndex);
        Assert.Equal(start, character.transform.localPosition);

        // A walk back to btns[1] starts, and the click on btns[3] 0.3 s later lands mid-walk and
        // is ignored, so level index 0 (Lv1Scene_STM0005) loads instead.
        TestWorld.Click(btns[1].gameObject);
        EngineLoop.Run(0.3f);
        TestWorld.Click(btns[3].gameObject);
        Assert.True(EngineLoop.RunUntil(() => TestWorld.Scene() != "MapScene", 5f));
        Assert.Equal("Lv1Scene_STM0005", TestWorld.Scene());
        Assert.Equal(0, PlayerPrefs.GetInt("CurSceneIndex"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ProgressOnlyRises_NewLvOnlyWhenRaised_DebugModeResetsBothKeys()
    {
        TestWorld.Boot();
        LvManager.LvComplete(2, 3);
        Assert.Equal(3, PlayerPrefs.GetInt("ProgressSceneIndex"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurSceneIndex"));
        Assert.True(LvManager.IsNewLv());

        // Completing a lower level moves CurSceneIndex to 1 but leaves progress at 3, and IsNewLv
        // turns false because progress did not rise.
        LvManager.LvComplete(1, 2);
        Assert.Equal(3, LvManager.GetCurProgressSceneIndex());
        Assert.Equal(1, LvManager.GetCurSceneIndex());
        Assert.False(LvManager.IsNewLv());

        // Debug mode resets both keys to 0 at load, so the character stands on btns[1] and only
        // that waypoint is usable despite the saved progress of 3.
        Load(debug: true);
        Assert.Equal(0, PlayerPrefs.GetInt("ProgressSceneIndex"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurSceneIndex"));
        Assert.True(Near(btns[1].position, character.transform.position));
        Assert.True(Interactable(1));
        Assert.False(Interactable(2));
    }

    [Fact]
    public void MapMenu_RateAndShopOpenPanels_MenuSlidesButtons_HomeLoadsHomeScene()
    {
        Open(0, 0);
        TestWorld.Prefab("RateUsPanel_Why");
        TestWorld.StorePanels();

        TestWorld.Click(menu.Find("RateBtn").gameObject);
        TestWorld.Click(GameObject.Find("Map_Shop"));
        Transform tips = TestWorld.Canvas().Find("Tips");
        Assert.NotNull(tips.Find("RateUsPanel_Why").GetComponent<RatePanel>());
        Assert.NotNull(tips.Find("StorePanel").GetComponent<StorePanel>());

        // MenuBtn slides "Btns" in and out by turns, ignoring a click while a slide runs.
        List<string> heard = new List<string>();
        MsgListener.Listen(m =>
        {
            string n = ((PlayAudioMsg)m).audioname;
            if (n == "BtnSound" || n == "Closebtn") heard.Add(n);
        }, (ushort)Msg_Audio.PlayAudio);
        Transform btnsGroup = menu.Find("Btns");
        TestWorld.Click(menu.Find("MenuBtn").gameObject);
        EngineLoop.Run(0.1f);
        TestWorld.Click(menu.Find("MenuBtn").gameObject);
        EngineLoop.Run(0.4f);
        // Of the two quick clicks, only the first took effect: after 0.5 s Btns rests at y 0 and
        // one BtnSound was heard. The third click slides it back to 300 with Closebtn.
        Assert.Equal(0f, btnsGroup.localPosition.y, 3);
        Assert.Equal(new[] { "BtnSound" }, heard);
        TestWorld.Click(menu.Find("MenuBtn").gameObject);
        EngineLoop.Run(0.4f);
        Assert.Equal(300f, btnsGroup.localPosition.y, 3);
        Assert.Equal(new[] { "BtnSound", "Closebtn" }, heard);

        TestWorld.Click(menu.Find("HomeBtn").gameObject);
        EngineLoop.Run(0.1f);
        Assert.Equal("HomeScene", TestWorld.Scene());
        Assert.Empty(EngineLoop.Errors);
    }
}
