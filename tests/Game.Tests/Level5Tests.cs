/*
 * Checks level 5's cleaning game on a scene built in code. Build wires a SceneControl_Lv5 with its
 * actors, backgrounds, ending images and materials, a left panel of five UI tools, and the objects
 * they clean: three dirt spots, a stain, hair and a coffee stain. DragTo reproduces a player's
 * press, drag, hold and release with pointer events, and Spray and PlayGame chain these drags in
 * the order the game expects. A MissionProbe collects mission points and completed tools. One test
 * checks the spray alone on a scene started directly, and the other loads the level, waits out its
 * opening and plays it to the reward and the map.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 5: the spray's rules, and the level from LvStartMsg through all five cleaning tools to the map.
/// </summary>
public class Level5Tests
{
    /// <summary>
    /// Handles kept after Build; dirt has one entry per spray and wipe target, matching the three
    /// points that tools 1 and 2 need.
    /// </summary>
    class Lv5
    {
        public SceneControl_Lv5 level;
        public MissionProbe probe;
        public GameObject spray, wipe, sponge, dryer, coffee;
        public GameObject[] dirt = new GameObject[3];
        public GameObject stain, hair, coffeeStain;
        public Sprite step2;
    }

    /// <summary>
    /// The position is set after parenting, so it is a world position; every object gets a
    /// SpriteRenderer so the colour and sprite asserts can read it.
    /// </summary>
    static GameObject Obj(string name, Transform parent, float x, float y, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<SpriteRenderer>();
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// Bare Animator actors; a null parent leaves them at the scene root.
    /// </summary>
    static Animator Actor(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<Animator>();
    }

    /// <summary>The level's scene: actors, backgrounds, the tool panel and the objects to clean.</summary>
    static Lv5 Build()
    {
        Lv5 s = new Lv5();
        TestWorld.MainCamera();
        // Registers a 10 s hair_dryer clip, which the dryer's drag begin and drag end hooks are
        // expected to start and stop.
        TestWorld.Voices(0.3f, TestWorld.Clip("hair_dryer", 10));
        s.probe = new GameObject("Probe").AddComponent<MissionProbe>();
        s.level = new GameObject("Lv5").AddComponent<SceneControl_Lv5>();
        SceneControl_Lv5 l = s.level;
        // Three points each for spray and wipe, one per dirt spot, and one each for sponge, dryer
        // and coffee.
        l.MissionPoint = new[] { 3, 3, 1, 1, 1 };
        l.aRoot = new GameObject("ARoot").transform;
        foreach (string bg in new[] { "BG1", "BG2", "BG3" })
            Obj(bg, l.aRoot, 0, 0);
        l.staff = Actor("Staff");
        l.megan = Actor("Megan");
        l.victoria = Actor("Victoria");
        // The cup starts under ARoot; the full run checks that it ends under Megan.
        l.coffice = Actor("Coffee", l.aRoot);
        l.ED_Megan = Actor("ED_Megan");
        l.ED_Kyle = Actor("ED_Kyle");
        l.ED_Board = Actor("ED_Board");
        l.ED_Two = Actor("ED_Two");
        l.opBg = new GameObject("OpBg");
        l.gameBg = new GameObject("GameBg");
        l.gameCharacter = Obj("GameCharacter", l.gameBg.transform, 5, 0).transform;
        l.edBg = new GameObject("EdBg");
        l.EDBG_2 = TestWorld.UI(l.edBg.transform, "EDBG_2", typeof(Image)).GetComponent<Image>();
        l.EDBG_3 = TestWorld.UI(l.edBg.transform, "EDBG_3", typeof(Image)).GetComponent<Image>();
        // EDBG_3 starts hidden, and the ending is expected to show it.
        l.EDBG_3.gameObject.SetActive(false);
        l.EdActionMate_Step1 = new[] { new GameObject("M1").AddComponent<SpriteRenderer>().material };
        l.EdActionMate_Step2 = new[] { new GameObject("M2").AddComponent<SpriteRenderer>().material };
        l.ps = new GameObject("Ps").AddComponent<ParticleSystem>();
        l.EDBlack = TestWorld.UI(TestWorld.Canvas(), "EDBlack", typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        l.leftPanel = TestWorld.UI(TestWorld.Canvas(), "LeftPanel");

        Transform panel = l.leftPanel.transform;
        // The arguments are the panel, the name, x, y and the tool index; the spray and the coffee
        // spray also get a UI particle effect.
        s.spray = TestWorld.Tool<Lv5Tool1>(panel, "Spray", -8, 3, 1);
        s.spray.GetComponent<Lv5Tool1>().ps = s.spray.AddComponent<Particle2DUGUI>();
        s.wipe = TestWorld.Tool<Lv5Tool2>(panel, "Wipe", -8, 1.5f, 2);
        s.sponge = TestWorld.Tool<ActionToolCharacter>(panel, "Sponge", -8, 0, 3);
        s.dryer = TestWorld.Tool<ActionToolCharacter>(panel, "Dryer", -8, -1.5f, 4);
        OnClickEvent dryerEvents = s.dryer.AddComponent<OnClickEvent>();
        dryerEvents.OnDragBegin.AddListener(l.Tool4DragBeginAudio);
        dryerEvents.OnDragEnd.AddListener(l.Tool4DragEndAudio);
        s.coffee = TestWorld.Tool<Lv5Tool5>(panel, "CoffeeSpray", -8, -3, 5);
        s.coffee.GetComponent<Lv5Tool5>().ps = s.coffee.AddComponent<Particle2DUGUI>();

        ParticleSystem sparkle = new GameObject("Sparkle").AddComponent<ParticleSystem>();
        // One inactive sparkle is shared by all three dirt spots.
        sparkle.gameObject.SetActive(false);
        s.step2 = TestWorld.Art();
        Transform game = l.gameBg.transform;
        for (int i = 0; i < 3; i++)
        {
            // Dirt sits at x 2 and y 4, 2.5 and 1; each has a collider for drops and a
            // Lv5Tool1Character whose step2 sprite marks it as sprayed.
            s.dirt[i] = Obj("Dirt" + i, game, 2, 4 - 1.5f * i, typeof(BoxCollider2D), typeof(Lv5Tool1Character));
            Lv5Tool1Character dirt = s.dirt[i].GetComponent<Lv5Tool1Character>();
            dirt.ps = sparkle;
            dirt.step2 = s.step2;
            // Each spot's hint arrow, which is expected to be retagged to 12 once the spot is
            // clean.
            Obj("Arrow_2", s.dirt[i].transform, 2, 4 - 1.5f * i, typeof(ArrowCharacter));
        }
        s.stain = Obj("Stain", game, 5, 4, typeof(BoxCollider2D), typeof(Lv5Tool3Character));
        s.hair = Obj("Hair", game, 5, 2, typeof(BoxCollider2D));
        Lv5Tool4Character hair = s.hair.AddComponent<Lv5Tool4Character>();
        hair.step1 = Obj("Step1", s.hair.transform, 5, 2);
        hair.step2 = Obj("Step2", s.hair.transform, 5, 2);
        hair.step3 = Obj("Step3", s.hair.transform, 5, 2);
        // The hair shows step1 first; the dryer is expected to bring it to step3.
        hair.step2.SetActive(false);
        hair.step3.SetActive(false);
        s.coffeeStain = Obj("CoffeeStain", game, 5, -1, typeof(BoxCollider2D));
        // The coffee stain's Point sits at (5, -2), just below the stain.
        s.coffeeStain.AddComponent<Lv5Tool5Character>().point = Obj("Point", s.coffeeStain.transform, 5, -2).transform;
        return s;
    }

    /// <summary>Presses the tool where it lies, drags it onto the target and holds it there, then lets go.</summary>
    static void DragTo(GameObject tool, GameObject target, float hold)
    {
        // A single drag event moves the pointer straight from the tool to the target, so no
        // positions between them are visited.
        PointerEventData e = TestWorld.Press(tool, TestWorld.Screen(tool.transform.position));
        e.position = TestWorld.Screen(target.transform.position);
        ExecuteEvents.Execute(tool, e, ExecuteEvents.dragHandler);
        // Time passes with the tool still held over the target before it is released.
        EngineLoop.Run(hold);
        TestWorld.Release(tool, e);
        // One frame after the release so its effects reach the asserts.
        EngineLoop.Step();
    }

    static void Spray(Lv5 s, GameObject dirt)
    {
        DragTo(s.spray, dirt, 0.1f);
        // 2.5 s after the release, the spray test expects the spray to be back home and ready for
        // its next use.
        EngineLoop.Run(2.5f);
    }

    /// <summary>The cleaning game as the player plays it: spray, wipe, stain, hair dryer, coffee.</summary>
    static void PlayGame(Lv5 s)
    {
        // All three sprays come before any wipe; a sprayed spot is on the Tool2 layer, as the
        // spray test checks.
        foreach (GameObject dirt in s.dirt)
            Spray(s, dirt);
        foreach (GameObject dirt in s.dirt)
            DragTo(s.wipe, dirt, 3.5f);
        DragTo(s.sponge, s.stain, 4.5f);
        DragTo(s.dryer, s.hair, 5.5f);
        DragTo(s.coffee, s.coffeeStain, 0.2f);
        EngineLoop.Run(4);
    }

    static Lv5 BuildNow()
    {
        TestWorld.Boot();
        Lv5 s = Build();
        EngineLoop.Step();
        return s;
    }

    /// <summary>
    /// Sprays dirt 0, dirt 0 again and then dirt 1; each object scores only once, so there are two
    /// points and tool 1, which needs three, is not ticked.
    /// </summary>
    [Fact]
    public void Spray_CleansEachObjectOnce_AndRetiresAfterThreeUses()
    {
        Lv5 s = BuildNow();
        Vector3 home = s.spray.transform.position;

        Spray(s, s.dirt[0]);
        Assert.Equal(s.step2, s.dirt[0].GetComponent<SpriteRenderer>().sprite);
        // A sprayed spot moves to the layer named Tool2.
        Assert.Equal(LayerMask.NameToLayer("Tool2"), s.dirt[0].layer);
        // After one use the spray is home again and still takes raycasts.
        Assert.Equal(home, s.spray.transform.position);
        Assert.True(s.spray.GetComponent<Image>().raycastTarget);

        Spray(s, s.dirt[0]);
        Spray(s, s.dirt[1]);

        // Sprayed twice, the first object scored once; the third use still retires the spray.
        Assert.Equal(new[] { 1, 1 }, s.probe.points);
        Assert.Empty(s.probe.ticks);
        Assert.False(s.spray.GetComponent<Image>().raycastTarget);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void Level5_FromLvStartToMap_SavesProgress()
    {
        TestWorld.Boot();
        TestWorld.LevelPanels();
        // Progress is set to 4 before loading level 5.
        PlayerPrefs.SetInt("ProgressSceneIndex", 4);
        Lv5 s = null;

        TestWorld.Load("Lv5Scene_STM0005", () => s = Build());

        // The opening ends when the game begins: the cup went with Megan and the opening background is gone.
        Assert.True(EngineLoop.RunUntil(() => s != null && s.level.opBg == null, 120));
        Assert.Equal(s.level.megan.transform, s.level.coffice.transform.parent);
        Assert.True(s.level.leftPanel.activeSelf);

        // The coffee spray's home, compared with its position after the game.
        Vector3 coffeeHome = s.coffee.transform.position;
        PlayGame(s);
        // Each of tools 1 to 5 is ticked once, in order.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, s.probe.ticks);
        foreach (GameObject dirt in s.dirt)
        {
            // Each cleaned spot is faded to alpha 0, and its arrow carries tag 12.
            Assert.Equal(0, dirt.GetComponent<SpriteRenderer>().color.a);
            Assert.Equal(ArrowCharacterTag.ArrowCharacterTag_12, dirt.transform.Find("Arrow_2").GetComponent<ArrowCharacter>().arrowTag);
        }
        Assert.False(s.wipe.GetComponent<Image>().raycastTarget);
        Assert.Equal(0, s.stain.GetComponent<SpriteRenderer>().color.a);
        Assert.True(s.hair.GetComponent<Lv5Tool4Character>().step3.activeSelf);
        // The dryer's sound began with the press and stopped on release, well before its 10 s end.
        Assert.False(TestWorld.Source("hair_dryer").isPlaying);
        Assert.False(s.coffeeStain.GetComponent<BoxCollider2D>().enabled);
        // The coffee spray returns home but no longer takes raycasts.
        Assert.Equal(coffeeHome, s.coffee.transform.position);
        Assert.False(s.coffee.GetComponent<Image>().raycastTarget);

        // Up to 120 s for the ending. By the reward, EDBG_3 is shown, the step1 material is at
        // alpha 0 and the step2 material is at alpha 1, and the level scene is still loaded.
        TestWorld.WaitFor("RewardPopPanel", 120);
        Assert.True(s.level.EDBG_3.gameObject.activeSelf);
        // Compared to three decimal places.
        Assert.Equal(0, s.level.EdActionMate_Step1[0].GetColor("_Color").a, 3);
        Assert.Equal(1, s.level.EdActionMate_Step2[0].GetColor("_Color").a, 3);
        Assert.Equal("Lv5Scene_STM0005", TestWorld.Scene());
        TestWorld.RewardToMap(5);
        // Leaving the level gives the shared ending materials back their starting alpha.
        Assert.Equal(1, s.level.EdActionMate_Step1[0].GetColor("_Color").a);
        Assert.Empty(EngineLoop.Errors);
    }
}
