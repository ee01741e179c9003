/*
 * Drives level 4 through its real controller on a scene built in code: Build wires a
 * SceneControl_Lv4 with the photo camera, the light, the ending objects and a tool scene. The tool
 * scene holds two screws in sockets, a dragged screwdriver (Lv4Tool1), the wires tool (Lv4Tool2)
 * and the repair tool (Lv4Tool4). Prefabs must run before the level starts, because the level
 * opens the Lv4Tool2Panel and Lv4Tool5Panel prefabs and switches the driver's art. A MissionProbe
 * collects mission points in points and completed tools in ticks, and the tests compare these with
 * expected sequences. Two tests start the level directly, and one loads it through the scene
 * loader and plays it to the map.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 4: repair the camera (screws out, wires panel, screws in, tool 4), fix the light, photo
/// shoot.
/// </summary>
public class Level4Tests
{
    // Where the screwdriver's tip ("Point") sits from its origin; DoAction puts the tool at the
    // screw plus the opposite offset, so the tip lands on the screw.
    static readonly Vector3 TipToTool = new Vector3(1.35f, -0.9f, 0);

    /// <summary>
    /// Handles to the built scene that the tests need after Build returns.
    /// </summary>
    class Lv4Scene
    {
        public SceneControl_Lv4 lv;
        public MissionProbe probe;
        public GameObject driver, light;
        public Transform[] screws;
    }

    /// <summary>
    /// A 0.6 by 0.6 collider lets taps and the driver's drop ray hit the object; the screws keep
    /// theirs enabled from the start.
    /// </summary>
    static BoxCollider2D Box(GameObject go)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.6f, 0.6f);
        return box;
    }

    /// <summary>A sprite that takes taps once the level enables its collider.</summary>
    static GameObject Touch(string name, Transform parent)
    {
        GameObject go = TestWorld.Renderer(name, parent).gameObject;
        // The collider starts off, so a tap does nothing until the level turns it on; the tests
        // wait on this enabled flag to know the camera or light is ready.
        Box(go).enabled = false;
        go.AddComponent<SpriteTouch>();
        return go;
    }

    static Lv4Scene Build()
    {
        Lv4Scene s = new Lv4Scene();
        TestWorld.MainCamera();
        s.probe = new GameObject("Probe").AddComponent<MissionProbe>();
        Transform game = new GameObject("Game").transform;

        SceneControl_Lv4 lv = s.lv = new GameObject("SceneControl_Lv4").AddComponent<SceneControl_Lv4>();
        // Targets per tool, in tool order: two points for tool 1 (one per screw pulled), two for
        // tool 3 (one per screw put back) and one each for the rest.
        lv.MissionPoint = new int[] { 2, 1, 2, 1, 1 };
        lv.camera = Touch("PhotoCamera", game).transform;
        lv.camera_Step2 = TestWorld.Renderer("Camera_Step2", game).transform;
        lv.Tool1UI = TestWorld.Renderer("Tool1UI", game, 0).gameObject;
        s.light = lv.light = Touch("Light", game);
        s.light.transform.position = new Vector3(5, 3, 0);
        // The "New" child is the repaired light: its alpha is expected to go from 0 to 1 while the
        // light's own sprite fades to 0 when the light panel is completed.
        TestWorld.Renderer("New", s.light.transform, 0);
        lv.EDScene = new GameObject("EDScene");
        lv.EDScene.transform.SetParent(game, false);
        TestWorld.Renderer("Photo", lv.EDScene.transform);
        lv.Resume = new GameObject("Resume");
        lv.approved = new GameObject("Approved");
        lv.megan = new GameObject("Megan").transform;
        lv.tool1ps = new GameObject("Tool1ps").AddComponent<ParticleSystem>();
        lv.ps = new GameObject("ps").AddComponent<ParticleSystem>();

        GameObject scene = lv.tool1Scene = new GameObject("Tool1Scene");
        scene.transform.SetParent(game, false);
        s.screws = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            Transform socket = new GameObject("Socket" + (i + 1)).transform;
            socket.SetParent(scene.transform, false);
            // Under a tool scene at the origin, screw 0 sits at (-3, 2) and screw 1 at (3, 2); the
            // full run checks that both end back in these sockets at zero local position.
            socket.localPosition = new Vector3(i == 0 ? -3 : 3, 2, 0);
            s.screws[i] = TestWorld.Renderer("Screw" + (i + 1), socket).transform;
            Box(s.screws[i].gameObject);
            // Each screw carries a hint arrow tagged 4, which the full run expects to be hidden
            // once the screw is back in.
            TestWorld.Renderer("Arrow_4", s.screws[i]).gameObject.AddComponent<ArrowCharacter>().arrowTag = ArrowCharacterTag.ArrowCharacterTag_4;
        }

        s.driver = TestWorld.Renderer("Lv4Tool1", scene.transform).gameObject;
        // The driver rests well below the screws, so every Turn is a real drag.
        s.driver.transform.localPosition = new Vector3(0, -8, 0);
        s.driver.AddComponent<BoxCollider2D>();
        LayerMask mask = new LayerMask();
        // Value 1 is the bit for layer 0, where both screws start, so the first drops can hit
        // either screw; the full run checks that it becomes 1024 after the wires panel.
        mask.value = 1;
        s.driver.AddComponent<SpriteDrag>().dropRayCastMask = mask;
        Lv4Tool1 driver = s.driver.AddComponent<Lv4Tool1>();
        driver.toolIndex = 1;
        driver.point = new GameObject("Point").transform;
        driver.point.SetParent(s.driver.transform, false);
        // With the tip at minus TipToTool, a drag to screw plus TipToTool puts the tip on the
        // screw: for screw 0 the drag ends at (-1.65, 1.1) and the tip at (-3, 2).
        driver.point.localPosition = -TipToTool;

        Lv4Tool2 wires = new GameObject("Lv4Tool2").AddComponent<Lv4Tool2>();
        wires.transform.SetParent(scene.transform, false);
        wires.toolIndex = 2;
        wires.board = TestWorld.Renderer("Board", scene.transform).transform;
        TestWorld.Renderer("Wires", wires.board);
        Lv4Tool4 repair = new GameObject("Lv4Tool4").AddComponent<Lv4Tool4>();
        repair.transform.SetParent(scene.transform, false);
        repair.toolIndex = 4;
        return s;
    }

    static void Prefabs()
    {
        // The shared level panels come first, then the two panels this level opens, each with the
        // CloseBtn and CompleteBtn that PanelButton clicks.
        TestWorld.LevelPanels();
        foreach (string name in new[] { "Lv4Tool2Panel", "Lv4Tool5Panel" })
        {
            Transform panel = TestWorld.Prefab(name).transform;
            TestWorld.Button(panel, "CloseBtn");
            TestWorld.Button(panel, "CompleteBtn");
        }
        // The driver switches between these two sprites; the full run expects "Lv4Too1_2" on it
        // after the first screw comes out.
        TestWorld.Art("Lv4Tool1_1");
        TestWorld.Art("Lv4Too1_2");
    }

    /// <summary>Drags the screwdriver so its tip reaches the screw, then lets the turn play out.</summary>
    static void Turn(Lv4Scene s, Transform screw)
    {
        // The drag starts from wherever the driver is now, so consecutive Turns need no reset
        // between them.
        TestWorld.Drag(s.driver, TestWorld.Screen(s.driver.transform.position), TestWorld.Screen(screw.position + TipToTool));
        EngineLoop.Run(3.5f);
    }

    /// <summary>Taps a button of the open panel of that name, once the panel is there.</summary>
    static void PanelButton(string panel, string button)
    {
        // WaitFor allows up to 10 s for the panel to appear, and 0.5 s more passes before the
        // click; the 1 s after the click lets the close or complete play out.
        TestWorld.WaitFor(panel, 10);
        EngineLoop.Run(0.5f);
        TestWorld.Click(GameObject.Find(panel).transform.Find(button).gameObject);
        EngineLoop.Run(1f);
    }

    static Lv4Scene Direct()
    {
        // Boot, then panels, then the scene, then one frame so the level's Start has run before
        // any message is sent.
        TestWorld.Boot();
        Prefabs();
        Lv4Scene s = Build();
        EngineLoop.Step();
        return s;
    }

    /// <summary>
    /// Starts the repair with tool 1's action instead of the opening, then turns the same screw
    /// twice; the pulled screw has left layer 0, which is the only layer the mask covers at this
    /// point, so the second turn adds nothing and points stay at a single 1.
    /// </summary>
    [Fact]
    public void Screws_APulledScrewOnLayer10_IsNotTakenOutAgain()
    {
        Lv4Scene s = Direct();
        MsgCenter.Instance.SendToMsg(new ToolActionMsg(1));
        EngineLoop.Run(1f);
        Turn(s, s.screws[0]);
        Turn(s, s.screws[0]);
        Assert.Equal(new[] { 1 }, s.probe.points);
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// Reaches the light through the camera click and a tool-4 point. A double tap must open only
    /// one panel. Closing it re-enables the light with the repaired sprite still hidden. A later
    /// tap plus Complete shows the repaired sprite, hides the old one and disables the collider.
    /// </summary>
    [Fact]
    public void Light_CloseLetsItBeTappedAgain_CompletionGoesOnWithoutReopening()
    {
        Lv4Scene s = Direct();
        MsgCenter.Instance.SendToMsg(new LvInitMsg());
        MsgCenter.Instance.SendToMsg(new LvStartMsg());
        Assert.True(EngineLoop.RunUntil(() => s.lv.camera.GetComponent<BoxCollider2D>().enabled, 5));
        TestWorld.Click(s.lv.camera.gameObject);
        EngineLoop.Run(0.5f);
        // Tool 4's point is sent directly instead of doing the screw repair, and that alone is
        // enough for the level to enable the light.
        MsgCenter.Instance.SendToMsg(new SceneCharacter_AddMissionPointMsg(4, 1));
        Assert.True(EngineLoop.RunUntil(() => s.light.GetComponent<BoxCollider2D>().enabled, 5));

        TestWorld.Click(s.light);
        TestWorld.Click(s.light);
        PanelButton("Lv4Tool5Panel", "CloseBtn");
        // A null Find shows that the second tap did not open a second panel.
        Assert.True(GameObject.Find("Lv4Tool5Panel") == null);
        Assert.True(s.light.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(0f, s.light.transform.Find("New").GetComponent<SpriteRenderer>().color.a);

        TestWorld.Click(s.light);
        PanelButton("Lv4Tool5Panel", "CompleteBtn");
        Assert.Equal(1f, s.light.transform.Find("New").GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0f, s.light.GetComponent<SpriteRenderer>().color.a);
        Assert.False(s.light.GetComponent<BoxCollider2D>().enabled);
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// The whole level: the camera click opens the tool scene, both screws come out, the wires
    /// panel completes, both screws go back, the light is repaired and the photo ending leads to
    /// the reward and the map.
    /// </summary>
    [Fact]
    public void Level4_FromLvStart_RepairLightPhotoReward_ToMap()
    {
        TestWorld.Boot();
        Prefabs();
        Lv4Scene s = null;
        // Build runs inside the load callback, so s stays null until the scene has loaded; the
        // wait below checks both.
        TestWorld.Load("Lv4Scene_STM0005", () => s = Build());
        Assert.True(EngineLoop.RunUntil(() => s != null && s.lv.camera.GetComponent<BoxCollider2D>().enabled, 10));
        // The tool scene stays hidden until the camera is clicked.
        Assert.False(s.lv.tool1Scene.activeSelf);
        TestWorld.Click(s.lv.camera.gameObject);

        // The repair: each screw out sends mission 1 and moves to layer 10, the wires panel mission 2,
        // each screw back in its socket mission 3, then tool 4 completes it.
        EngineLoop.Run(1f);
        Turn(s, s.screws[0]);
        Assert.Equal(new[] { 1 }, s.probe.points);
        Assert.Equal(10, s.screws[0].gameObject.layer);
        // Only the turned screw moves to layer 10; the other stays on layer 0 until its own turn.
        Assert.Equal(0, s.screws[1].gameObject.layer);
        Assert.Equal("Lv4Too1_2", s.driver.GetComponent<SpriteRenderer>().sprite.name);
        Turn(s, s.screws[1]);
        Assert.Equal(10, s.screws[1].gameObject.layer);
        PanelButton("Lv4Tool2Panel", "CompleteBtn");
        EngineLoop.Run(1f);
        // So far: a 1 for each screw out, then a 2 from the wires panel.
        Assert.Equal(new[] { 1, 1, 2 }, s.probe.points);
        // 1024 is bit 10, so the driver now drops only onto pulled screws; the same drag now puts
        // a screw back in.
        Assert.Equal(1024, s.driver.GetComponent<SpriteDrag>().dropRayCastMask.value);
        Turn(s, s.screws[0]);
        Turn(s, s.screws[1]);
        // Two 3s complete tool 3, and the 4 follows from the repair tool; ticks show tools 1 to 4
        // each completed once, in order.
        Assert.Equal(new[] { 1, 1, 2, 3, 3, 4 }, s.probe.points);
        Assert.Equal(new[] { 1, 2, 3, 4 }, s.probe.ticks);
        for (int i = 0; i < 2; i++)
        {
            Assert.Equal("Socket" + (i + 1), s.screws[i].parent.name);
            Assert.Equal(Vector3.zero, s.screws[i].localPosition);
            Assert.False(s.screws[i].Find("Arrow_4").gameObject.activeSelf);
        }
        // After the repair, the level enables the light, hides the tool scene and shows the
        // repaired camera step.
        Assert.True(EngineLoop.RunUntil(() => s.light.GetComponent<BoxCollider2D>().enabled, 5));
        Assert.False(s.lv.tool1Scene.activeSelf);
        Assert.True(s.lv.camera_Step2.gameObject.activeSelf);
        TestWorld.Click(s.light);
        PanelButton("Lv4Tool5Panel", "CompleteBtn");

        // Up to 30 s for the photo ending; by the time the reward shows, the ending scene is
        // active, Approved is at full scale and Megan is at x 0.
        TestWorld.WaitFor("RewardPopPanel", 30);
        Assert.True(s.lv.EDScene.activeSelf);
        Assert.Equal(Vector3.one, s.lv.approved.transform.localScale);
        Assert.Equal(0f, s.lv.megan.localPosition.x);
        TestWorld.RewardToMap(4);
        Assert.Empty(EngineLoop.Errors);
    }
}
