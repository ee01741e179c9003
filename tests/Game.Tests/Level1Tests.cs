/*
 * Plays level 1 from loading to the map using simulated drags. BuildLv1 creates the scene objects
 * inside the load callback, and HairPopup and PackingPopup register the popups the level opens;
 * the test then works through the five missions in order. Hold and DragOnto convert world
 * positions to screen points with TestWorld.Screen. Hold keeps the pointer down until a condition
 * holds, while DragOnto presses, drags and releases in one call. MissionProbe records mission
 * points and ticks, checked after each stage and at the end.
 */
using System;
using DragonBones;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level 1 ("Lv1Scene_STM0005"): comb, toothbrush, outfit, shoes, packing, then the map.
/// </summary>
public class Level1Tests
{
    /// <summary>
    /// Handles the test reads back; set by BuildLv1 inside the scene-load callback, so they are
    /// null until the level has loaded.
    /// </summary>
    class Lv1
    {
        public MissionProbe probe;
        public UnityArmatureComponent armature;
        public Transform clothing, shoes;
        public GameObject bag, hair, back2;
        public GameObject comb, brush, outfit, shoesTool;
    }

    /// <summary>The scene as built in the editor; the targets' events are its Inspector wiring.</summary>
    static Lv1 BuildLv1()
    {
        Lv1 s = new Lv1();
        TestWorld.MainCamera();
        Transform canvas = TestWorld.Canvas();
        s.probe = new GameObject("Probe").AddComponent<MissionProbe>();
        SceneControl_Lv1 level = new GameObject("SceneControl").AddComponent<SceneControl_Lv1>();
        // Five missions, one point each.
        level.MissionPoint = new[] { 1, 1, 1, 1, 1 };
        level.sceneName = "lv1scene";

        GameObject ch = new GameObject("Character");
        s.armature = ch.AddComponent<UnityArmatureComponent>();
        // Clothing and shoes each get a visible Before sprite and a hidden After sprite for the
        // change to swap between.
        s.clothing = Outfit(ch.transform, "Clothing");
        s.shoes = Outfit(ch.transform, "Shoes");
        s.bag = new GameObject("Bag");
        s.bag.transform.SetParent(ch.transform);
        s.bag.SetActive(false);
        CharacterControl_Lv1 character = ch.AddComponent<CharacterControl_Lv1>();
        character._animation = s.armature;
        character.clothing = s.clothing;
        character.shoes = s.shoes;
        character.bag = s.bag;

        // Targets are stacked by y (hair at 3, teeth at 1, clothing at -1.5, shoes at -4), each
        // matching the row of its tool.
        s.hair = TestWorld.Box("Hair", 0, 3, 3, 1.5f);
        Lv1Tool1_Character hair = s.hair.AddComponent<Lv1Tool1_Character>();
        hair.Tool1 = new GameObject("Tool1");
        hair.back1 = new GameObject("back1");
        hair.back2 = s.back2 = new GameObject("back2");
        s.back2.SetActive(false);
        hair.ps = new GameObject("HairPs").AddComponent<Particle2DSystem>();
        TestWorld.Box("Teeth", 0, 1, 2, 1);
        // Each target's onEnter calls the character's change method directly, as the scene's
        // wiring does.
        TestWorld.Box("ClothingTarget", 0, -1.5f, 3, 2).AddComponent<TiggerOnAction>().onEnter.AddListener(character.ChangeClothing);
        TestWorld.Box("ShoesTarget", 0, -4, 3, 1).AddComponent<TiggerOnAction>().onEnter.AddListener(character.ChangeShoes);

        // Each tool at the left of the row of its target.
        s.comb = TestWorld.Tool<Lv1Tool1>(canvas, "Comb", -7, 3, 6);
        s.brush = TestWorld.Tool<LV1Tool2>(canvas, "Toothbrush", -7, 1);
        s.brush.GetComponent<LV1Tool2>().ps = new GameObject("BrushPs").AddComponent<ParticleSystem>();
        s.outfit = TestWorld.Tool<Lv1Tool3>(canvas, "Outfit", -7, -1.5f);
        s.shoesTool = TestWorld.Tool<Lv1Tool3>(canvas, "ShoesTool", -7, -4);
        return s;
    }

    static Transform Outfit(Transform parent, string name)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent);
        new GameObject("Before", typeof(SpriteRenderer)).transform.SetParent(t);
        GameObject after = new GameObject("After", typeof(SpriteRenderer));
        after.transform.SetParent(t);
        after.SetActive(false);
        return t;
    }

    /// <summary>The comb popup: the hair image, the trigger the comb hovers, a particle.</summary>
    static void HairPopup()
    {
        GameObject p = TestWorld.Prefab("Lv1Pop_Tool1");
        TestWorld.UI(p.transform, "Lv1Pop_Hair", typeof(Image));
        GameObject trigger = TestWorld.UI(p.transform, "Lv1PanelTigger", typeof(BoxCollider2D), typeof(TiggerOnAction));
        trigger.transform.localPosition = new Vector3(0, 3, 0);
        trigger.GetComponent<BoxCollider2D>().size = new Vector2(2, 1);
        p.AddComponent<Lv1Pop_Tool1>().ps = TestWorld.UI(p.transform, "Ps", typeof(Particle2DUGUI)).GetComponent<Particle2DUGUI>();
        // Registers art hair_2 to hair_5; combing must bring the popup's hair image to hair_5.
        for (int i = 2; i <= 5; i++)
            TestWorld.Art("hair_" + i);
    }

    /// <summary>The packing popup: five items above their five blocks in the bag.</summary>
    static void PackingPopup()
    {
        GameObject p = TestWorld.Prefab("Lv1Pop_Tool5");
        for (int i = 1; i <= 5; i++)
        {
            // Items sit at x = 1.5 + 1.5·i (3, 4.5, 6, 7.5 and 9) at y 3, each with its block
            // directly below at y 0.
            TestWorld.UI(p.transform, "Tool5_Tool" + i, typeof(Image), typeof(UGUIDrag), typeof(ToolBase)).transform.localPosition = new Vector3(1.5f + 1.5f * i, 3, 0);
            TestWorld.UI(p.transform, "ToolBlock" + i, typeof(BoxCollider2D), typeof(TiggerOnAction)).transform.localPosition = new Vector3(1.5f + 1.5f * i, 0, 0);
        }
    }

    /// <summary>Presses tool, drags it onto to and holds it there until until holds.</summary>
    static void Hold(GameObject tool, Vector3 to, Func<bool> until, float maxSeconds)
    {
        PointerEventData e = TestWorld.Press(tool, TestWorld.Screen(tool.transform.position));
        Vector2 from = e.position;
        for (int i = 1; i <= 5; i++)
        {
            // Five equal steps, the last exactly on the target, each followed by a frame.
            e.position = from + (TestWorld.Screen(to) - from) * (i / 5f);
            ExecuteEvents.Execute(tool, e, ExecuteEvents.dragHandler);
            EngineLoop.Step();
        }
        // Holds the pointer down until the condition is met, failing if maxSeconds pass first,
        // then releases and steps one frame.
        Assert.True(EngineLoop.RunUntil(until, maxSeconds));
        TestWorld.Release(tool, e);
        EngineLoop.Step();
    }

    static void DragOnto(GameObject tool, Transform target)
    {
        TestWorld.Drag(tool, TestWorld.Screen(tool.transform.position), TestWorld.Screen(target.position));
    }

    [Fact]
    public void Level1_PlaysFromLvStartToTheMap_WithProgressSaved()
    {
        TestWorld.Boot();
        TestWorld.LevelPanels();
        HairPopup();
        PackingPopup();
        Lv1 s = null;
        TestWorld.Load("Lv1Scene_STM0005", () => s = BuildLv1());

        // The preface closes by itself (no story clip); then the character's intro.
        Assert.True(EngineLoop.RunUntil(() => s != null && s.armature.lastAnimationName == "newAnimation", 5));

        // The comb over the hair opens the popup; combing its trigger brings the hair to hair_5.
        Image hairImage = null;
        Hold(s.comb, s.hair.transform.position, () =>
        {
            GameObject pop = GameObject.Find("Lv1Pop_Tool1");
            // Keeps the last image found after the popup is gone, so the condition can still see
            // hair_5.
            hairImage = pop != null ? pop.transform.Find("Lv1Pop_Hair").GetComponent<Image>() : hairImage;
            return hairImage != null && hairImage.sprite != null && hairImage.sprite.name == "hair_5";
        }, 8);
        Assert.Contains(1, s.probe.points);
        // After combing, the comb no longer takes raycasts, back2 is shown and the hair's collider
        // is off.
        Assert.False(s.comb.GetComponent<Image>().raycastTarget);
        Assert.True(s.back2.activeSelf);
        Assert.False(s.hair.GetComponent<BoxCollider2D>().enabled);

        // The toothbrush held over the teeth: brushing, mission 2, then idle on release.
        string whileHeld = null;
        Hold(s.brush, new Vector3(0, 1, 0), () =>
        {
            // Recorded on every polled frame, so it holds the animation playing at the moment
            // mission 2 is reached.
            whileHeld = s.armature.lastAnimationName;
            return s.probe.points.Contains(2);
        }, 20);
        Assert.Equal("newAnimation_shuaya", whileHeld);
        // After release the character returns to its idle animation.
        Assert.Equal("newAnimation_putong", s.armature.lastAnimationName);

        // Outfit and shoes: their targets change the clothes, missions 3 and 4.
        DragOnto(s.outfit, GameObject.Find("ClothingTarget").transform);
        DragOnto(s.shoesTool, GameObject.Find("ShoesTarget").transform);
        Assert.True(EngineLoop.RunUntil(() => s.probe.points.Contains(4), 2));
        // The clothing's After sprite fades fully in and the shoes' Before sprite fades fully out.
        Assert.Equal(1f, s.clothing.Find("After").GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal(0f, s.shoes.Find("Before").GetComponent<SpriteRenderer>().color.a, 3);

        // Packing: each item dropped in its block counts (the blocks' events on this instance).
        GameObject packing = TestWorld.WaitFor("Lv1Pop_Tool5", 1);
        Lv1Pop_Tool5 pack = packing.GetComponent<Lv1Pop_Tool5>();
        for (int i = 1; i <= 5; i++)
        {
            BoxCollider2D block = packing.transform.Find("ToolBlock" + i).GetComponent<BoxCollider2D>();
            block.GetComponent<TiggerOnAction>().onEnter.AddListener(() =>
            {
                // Disabling the block before counting keeps a block from being counted twice.
                block.enabled = false;
                pack.AddCompleteCount();
            });
        }
        EngineLoop.Run(1.5f);
        for (int i = 1; i <= 5; i++)
            DragOnto(packing.transform.Find("Tool5_Tool" + i).gameObject, packing.transform.Find("ToolBlock" + i));
        // Once all five items are counted, the bag appears on the character.
        Assert.True(s.bag.activeSelf);

        TestWorld.WaitFor("RewardPopPanel", 2);
        // Ticks arrive in mission order, 1 to 5.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, s.probe.ticks);
        // ProgressSceneIndex is still 0 before the reward leads on to the map.
        Assert.Equal(0, PlayerPrefs.GetInt("ProgressSceneIndex"));
        TestWorld.RewardToMap(1);
        Assert.Empty(EngineLoop.Errors);
    }
}
