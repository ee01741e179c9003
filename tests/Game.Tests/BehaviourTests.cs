/*
 * Builds small scenes through TestWorld, sends pointer events with ExecuteEvents and advances
 * simulated time with EngineLoop.Step and EngineLoop.Run, then checks transforms, colours,
 * listener counters and saved values after fixed amounts of time. Every test begins with
 * TestWorld.Boot and ends by requiring EngineLoop.Errors to be empty, so any error logged during
 * the run fails it. The static helpers are shared across tests. DragTo continues from whatever
 * position the PointerEventData returned by TestWorld.Press already holds, so successive calls
 * chain into one gesture. Tool and Angle set up and read state for the assertions.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Drag feedback, idle motion, camera zoom, input blocker, ads entry and rate prompt.
public class BehaviourTests
{
    /// <summary>
    /// Uses Vector3's == operator, which compares within a small tolerance instead of exactly, so
    /// rounding left by tweens and lerps does not fail the check; on failure the message prints
    /// both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(expected == actual, expected + " != " + actual);
    }

    /// <summary>Moves a pressed pointer to the world point in steps, a drag event and a frame each.</summary>
    static void DragTo(GameObject go, PointerEventData e, float x, float y, int steps = 10)
    {
        // Starts from the event's current position rather than the press point, so a second call
        // carries on from where the first stopped; with the default 10 steps each call sends 10
        // drag events.
        Vector2 from = e.position, to = TestWorld.Screen(x, y);
        for (int i = 1; i <= steps; i++)
        {
            // Step i lands at i/steps of the way, so the last step sits exactly on the target; a
            // steps value of 0 would skip the loop and send nothing.
            e.position = Vector2.Lerp(from, to, (float)i / steps);
            ExecuteEvents.Execute(go, e, ExecuteEvents.dragHandler);
            // One frame per drag event lets Update-driven components and 2D triggers react to each
            // intermediate position, not just the end point.
            EngineLoop.Step();
        }
    }

    /// <summary>
    /// Creates a ToolBase tool on a fresh canvas at world x,y and sets its tag; tag-matched
    /// components later react only to the tool whose tag equals theirs.
    /// </summary>
    static GameObject Tool(string name, TiggerCharacterTag tag, float x, float y)
    {
        GameObject go = TestWorld.Tool<ToolBase>(TestWorld.Canvas(), name, x, y);
        go.GetComponent<ToolBase>().tiggerTag = tag;
        return go;
    }

    [Fact]
    public void DragFeedback_FollowsPointerAndToolDragMessages()
    {
        TestWorld.Boot();
        TestWorld.MainCamera();
        // Soap carries TiggerCharacterTag_1, matching the box and arrow tags set below, while the
        // towel carries TiggerCharacterTag_2 for the non-matching case.
        GameObject soap = Tool("Soap", TiggerCharacterTag.TiggerCharacterTag_1, -4, 0);
        soap.tag = "Soap";
        // The collider is what the Zone, Drain and Box triggers detect as the tool moves through
        // them.
        soap.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        // A 200×150 sprite: the drag is expected to resize the RectTransform to this native size,
        // and release to restore 100×100.
        soap.GetComponent<Image>().sprite = Sprite.Create(new Texture2D(200, 150), new Rect(0, 0, 200, 150), new Vector2(0.5f, 0.5f));
        OnDragImageFade imageFade = soap.AddComponent<OnDragImageFade>();
        imageFade.startAlpha = 1f;
        imageFade.DragAlpha = 0.5f;
        soap.AddComponent<OnDragScaleNormal>();
        soap.AddComponent<OnDragShowArrow>().arrowTag = ArrowCharacterTag.ArrowCharacterTag_1;
        GameObject shadow = new GameObject("Shadow");
        OnDragCanvasFade canvasFade = soap.AddComponent<OnDragCanvasFade>();
        canvasFade.srcTarget = soap;
        canvasFade.dstTarget = shadow;
        canvasFade.normalAlpha = 1f;
        canvasFade.DragingAlpha = 0.3f;
        canvasFade.fadeTime = 0.2f;
        OnClickEvent clicks = soap.AddComponent<OnClickEvent>();
        // Counters for the OnClickEvent listeners; after three DragTo calls they must read 1
        // begin, 30 drags, 1 end and no click.
        int down = 0, drags = 0, up = 0, click = 0;
        clicks.OnDragBegin.AddListener(() => down++);
        clicks.OnDragEvent.AddListener((mono, e) => drags++);
        clicks.OnDragEnd.AddListener(() => up++);
        clicks.OnClick.AddListener(() => click++);
        GameObject towel = Tool("Towel", TiggerCharacterTag.TiggerCharacterTag_2, -4, -3);

        // Box and Zone sit at the origin, where the first drag ends, and Drain sits at x=2, where
        // the second drag ends; the third drag to x=4 takes the tool out of all of them.
        Box2DTiggerScale box = TestWorld.Box("Box", 0, 0).AddComponent<Box2DTiggerScale>();
        box.tiggerTag = TiggerCharacterTag.TiggerCharacterTag_1;
        box.childIsTarget = true;
        // Glow is the child scaled because childIsTarget is true; it should shrink slightly, to
        // between 0.95 and 1, while the matching tool hovers, and return to exactly 1 once the
        // tool leaves.
        Transform glow = new GameObject("Glow").transform;
        glow.SetParent(box.transform, false);
        TiggerOnAction zone = TestWorld.Box("Zone", 0, 0).AddComponent<TiggerOnAction>();
        int enter = 0, hover = 0, exit = 0;
        zone.onEnter.AddListener(() => enter++);
        zone.onHover.AddListener(() => hover++);
        zone.onExit.AddListener(() => exit++);
        OnTriggerAction drain = TestWorld.Box("Drain", 2, 0).AddComponent<OnTriggerAction>();
        drain.tag = "Soap";
        int inDrain = 0, outDrain = 0;
        drain.onTriggerEndter.AddListener(() => inDrain++);
        drain.onTriggerExit.AddListener(() => outDrain++);
        // Face sits at (5,3) under a Head parent, so moving the eye from Face to Head during a
        // drag, and back on release, can be seen.
        Transform face = new GameObject("Face").transform;
        face.SetParent(new GameObject("Head").transform);
        face.position = new Vector3(5, 3, 0);
        GameObject eye = new GameObject("Eye");
        eye.transform.SetParent(face, false);
        eye.AddComponent<EyeFollowTool>();
        GameObject arrow = new GameObject("Arrow");
        arrow.AddComponent<SpriteRenderer>();
        arrow.AddComponent<ArrowCharacter>().arrowTag = ArrowCharacterTag.ArrowCharacterTag_1;
        GameObject otherArrow = new GameObject("OtherArrow", typeof(SpriteRenderer));
        otherArrow.AddComponent<ArrowCharacter>().arrowTag = ArrowCharacterTag.ArrowCharacterTag_2;
        // One frame before the press so every component's Start has run.
        EngineLoop.Step();

        PointerEventData p = TestWorld.Press(soap, TestWorld.Screen(-4, 0));
        DragTo(soap, p, 0, 0);
        // 0.5 s is longer than the 0.2 s fadeTime, so the fades and tweens have finished before
        // their end values are asserted.
        EngineLoop.Run(0.5f);
        Image image = soap.GetComponent<Image>();
        Assert.Equal(0.5f, image.color.a, 3);
        Assert.Equal(new Vector2(200, 150), soap.GetComponent<RectTransform>().sizeDelta);
        // No CanvasGroup is added to the shadow here, so one must exist on it once the drag has
        // started for this read to succeed.
        Assert.Equal(0.3f, shadow.GetComponent<CanvasGroup>().alpha, 3);
        // Only the arrow of the tool's tag shows, in place of its own sprite.
        Assert.True(arrow.transform.Find("_arrow").gameObject.activeSelf);
        Assert.False(arrow.GetComponent<SpriteRenderer>().enabled);
        Assert.Null(otherArrow.transform.Find("_arrow"));
        Assert.InRange(glow.localScale.x, 0.95f, 1f);
        Assert.Equal(1, enter);
        // Hover fires on each frame the tool stays in the zone: 10 drag frames plus 0.5 s of
        // frames give well over 10, while enter fires once.
        Assert.True(hover > 10);
        // The eye leaves its face for the head and looks toward the tool, moveRadius at most.
        Assert.Equal("Head", eye.transform.parent.name);
        // Face at (5,3) and the tool near the origin: the eye ends exactly 1 unit from the face,
        // on the side of smaller x.
        Assert.Equal(1f, Vector3.Distance(eye.transform.position, face.position), 3);
        Assert.True(eye.transform.position.x < face.position.x);

        DragTo(soap, p, 2, 0);
        // Moving from x=0 to x=2 leaves Zone and enters Drain, and each count is still 1, so enter
        // and exit fire once per crossing, not once per frame.
        Assert.Equal(1, exit);
        Assert.Equal(1, inDrain);
        DragTo(soap, p, 4, 0);
        Assert.Equal(1, outDrain);
        // At x=4 the soap has left the box's reach, so the glow is back to full scale.
        Near(Vector3.one, glow.localScale);
        TestWorld.Release(soap, p);
        EngineLoop.Run(0.5f);
        Assert.Equal(1f, image.color.a, 3);
        Assert.Equal(new Vector2(100, 100), soap.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(1f, shadow.GetComponent<CanvasGroup>().alpha, 3);
        Assert.False(arrow.transform.Find("_arrow").gameObject.activeSelf);
        Assert.Same(face, eye.transform.parent);
        Near(Vector3.zero, eye.transform.localPosition);
        // Within the 0.5 s after release the tool returns to its starting point (-4,0).
        Near(new Vector3(-4, 0, 0), soap.transform.position);
        // Three DragTo calls of 10 steps each give 30 drag events, and the drag gesture produced
        // no click.
        Assert.Equal((1, 30, 1, 0), (down, drags, up, click));
        TestWorld.Click(soap);
        Assert.Equal(1, click);
        // The click comes after pointer-up: a tap ends at the resting alpha.
        EngineLoop.Run(0.5f);
        Assert.Equal(1f, image.color.a, 3);

        // Another tool's hover shrinks the box.
        p = TestWorld.Press(towel, TestWorld.Screen(-4, -3));
        // Before the first drag frame the eye already looks toward this tool, not where the last one was.
        EngineLoop.Run(0.2f);
        // From the face at (5,3) to the towel at (-4,-3) is (-9,-6); normalised and added to the
        // face position, this puts the eye one unit toward the towel.
        Near(face.position + new Vector3(-9, -6, 0).normalized, eye.transform.position);
        DragTo(towel, p, 0, 0);
        TestWorld.Release(towel, p);
        EngineLoop.Run(0.5f);
        // The non-matching tool collapses the glow's x and y to 0 while z stays 1, and the
        // collapse persists 0.5 s after release.
        Near(new Vector3(0, 0, 1), glow.localScale);

        // Press stops the breathing and starts the shaking; release does the reverse.
        GameObject shaker = TestWorld.UI(TestWorld.Canvas(), "Shaker");
        // Breathing (range 0.1, rate 30) drives scale while the object is not dragged; the shock
        // component (range 0.1, rate 5) drives position while it is.
        NotDragDoScaleLoop breathing = shaker.AddComponent<NotDragDoScaleLoop>();
        breathing.range = 0.1f;
        breathing.rate = 30f;
        OnDragShock shock = shaker.AddComponent<OnDragShock>();
        shock.range = 0.1f;
        shock.rate = 5f;
        // 0.2 s of breathing before the press, so the recorded rest position comes from the idle
        // state.
        EngineLoop.Run(0.2f);
        Vector3 rest = shaker.transform.localPosition;
        p = TestWorld.Press(shaker, TestWorld.Screen(0, 0));
        Vector3 scale = shaker.transform.localScale, pos = shaker.transform.localPosition;
        DragTo(shaker, p, 0, 0, 3);
        // During the three-step drag the scale stays frozen while the position shakes.
        Assert.Equal(scale, shaker.transform.localScale);
        Assert.NotEqual(pos, shaker.transform.localPosition);
        TestWorld.Release(shaker, p);
        EngineLoop.Step();
        // One frame after release the position is back at its pre-press rest.
        Assert.Equal(rest, shaker.transform.localPosition);
        scale = shaker.transform.localScale;
        pos = shaker.transform.localPosition;
        EngineLoop.Run(0.2f);
        // Afterwards breathing resumes on scale while the position stays still.
        Assert.NotEqual(scale, shaker.transform.localScale);
        Assert.Equal(pos, shaker.transform.localPosition);
        Assert.Empty(EngineLoop.Errors);
    }

    /// <summary>
    /// Maps eulerAngles.z from 0..360 into -180..180, so a swing to -10° reads as -10 rather than
    /// 350.
    /// </summary>
    static float Angle(Transform t)
    {
        float z = t.eulerAngles.z;
        return z > 180 ? z - 360 : z;
    }

    [Fact]
    public void IdleMotion_MovesSwapsAndTintsOverTime()
    {
        TestWorld.Boot();
        BreathingScale pulse = new GameObject("Pulse").AddComponent<BreathingScale>();
        pulse.range = 0.1f;
        pulse.rate = 30f;
        Transform snake = new GameObject("Snake").AddComponent<LoopSnake>().transform;
        LocalFloat bob = new GameObject("Bob").AddComponent<LocalFloat>();
        bob.perRadian = Mathf.PI;
        Transform arm = new GameObject("Arm").transform;
        // The arm starts at 90° and is later turned to 45°; the child hand with AlwayUp must keep
        // its up vector pointing at world up in both cases.
        arm.eulerAngles = new Vector3(0, 0, 90);
        Transform hand = new GameObject("Hand").AddComponent<AlwayUp>().transform;
        hand.SetParent(arm, false);
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(1, 2, 0);
        SetPosition follower = new GameObject("Follower").AddComponent<SetPosition>();
        follower.target = target.gameObject;
        SpriteRenderer sign = new GameObject("Sign").AddComponent<SpriteRenderer>();
        sign.sprite = TestWorld.Art();
        ChangeSprite change = sign.gameObject.AddComponent<ChangeSprite>();
        change.changeSprite = TestWorld.Art();
        MaterialColorAction outline = sign.gameObject.AddComponent<MaterialColorAction>();
        outline.material = sign.material;
        outline.srcColor = Color.red;
        outline.dstColor = Color.blue;
        outline.isFade = true;

        // Each min starts above and each max below any expected value, so the first sample
        // replaces them.
        float sMin = 9, sMax = -9, aMin = 99, aMax = -99, yMin = 9, yMax = -9, bMin = 9, bMax = -9;
        for (int i = 0; i < 105; i++)
        {
            EngineLoop.Step();
            sMin = Math.Min(sMin, pulse.transform.localScale.x);
            sMax = Math.Max(sMax, pulse.transform.localScale.x);
            aMin = Math.Min(aMin, Angle(snake));
            aMax = Math.Max(aMax, Angle(snake));
            yMin = Math.Min(yMin, bob.transform.localPosition.y);
            yMax = Math.Max(yMax, bob.transform.localPosition.y);
            // The outline fades from red to blue, so its blue channel sweeps from 0 to 1 across
            // the sampled frames.
            float b = outline.material.GetColor("_OutlineColor").b;
            bMin = Math.Min(bMin, b);
            bMax = Math.Max(bMax, b);
        }
        // With range 0.1 the pulse's scale peaks near 1.1 and dips near 0.9.
        Assert.InRange(sMax, 1.09f, 1.12f);
        Assert.InRange(sMin, 0.88f, 0.91f);
        // The snake's swing reaches exactly ±10°.
        Assert.Equal(10f, aMax, 2);
        Assert.Equal(-10f, aMin, 2);
        Assert.InRange(yMax, 0.79f, 0.8f);
        Assert.InRange(yMin, -0.8f, -0.79f);
        Assert.Equal((0f, 1f), (bMin, bMax));
        // The snake rests 4 s after each swing.
        EngineLoop.Run(2f);
        Assert.Equal(0f, Angle(snake), 3);

        arm.eulerAngles = new Vector3(0, 0, 45);
        target.position = new Vector3(-3, 1, 0);
        // Change swaps the sprite at once; the later check requires the very same Sprite object as
        // changeSprite.
        change.Change();
        EngineLoop.Step();
        Near(Vector3.up, hand.up);
        Near(target.position, follower.transform.position);
        Assert.Same(change.changeSprite, sign.sprite);
        pulse.enabled = false;
        // No frame runs between disabling and this check, so the scale is reset to one while the
        // component is being disabled.
        Near(Vector3.one, pulse.transform.localScale);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void CameraZoom_TweensMainCameraToLookPointAndSizeAndBack()
    {
        TestWorld.Boot();
        Camera cam = TestWorld.MainCamera();
        cam.transform.position = new Vector3(0, 0, -10);
        // The layer scaler is expected to be disabled after the first frame of this setup.
        Native2DLayerScaler scaler = new GameObject("Game").AddComponent<Native2DLayerScaler>();
        Transform look = new GameObject("Look").transform;
        look.position = new Vector3(3, 2, 0);
        CameraScale zoom = new GameObject("Zoom").AddComponent<CameraScale>();
        zoom.transform.position = new Vector3(0, 0, -10);
        zoom.lookPoint = look;
        zoom.orthoSize = 2f;
        EngineLoop.Step();
        Assert.False(scaler.enabled);

        // Activied moves the main camera to the look point's x,y with z kept at -10 and tweens its
        // size to 2; at 0.5 s the size is still between 2 and about 5.3, and by 1.1 s the tween is
        // done.
        zoom.Activied();
        EngineLoop.Run(0.5f);
        Assert.InRange(cam.orthographicSize, 2.01f, 5.3f);
        EngineLoop.Run(0.6f);
        Near(new Vector3(3, 2, -10), cam.transform.position);
        Assert.Equal(2f, cam.orthographicSize, 4);

        // UnActivied brings the camera back to its starting position and its size of 5.4.
        zoom.UnActivied();
        EngineLoop.Run(1.1f);
        Near(new Vector3(0, 0, -10), cam.transform.position);
        Assert.Equal(5.4f, cam.orthographicSize, 4);

        // Turned back mid-zoom, then on again mid-return: the next return still ends where the camera began.
        zoom.Activied();
        EngineLoop.Run(0.5f);
        zoom.UnActivied();
        EngineLoop.Run(0.2f);
        zoom.Activied();
        EngineLoop.Run(1.1f);
        zoom.UnActivied();
        EngineLoop.Run(1.1f);
        Near(new Vector3(0, 0, -10), cam.transform.position);
        Assert.Equal(5.4f, cam.orthographicSize, 4);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void InputBlocker_ShowInstantiatesThePrefab_RemoveTakesTheNewestOff()
    {
        TestWorld.Boot();
        GameObject prefab = new GameObject("BlockLayer2");
        // Registers the prefab under the name Show loads, so its instances appear as
        // "BlockLayer2(Clone)".
        Resources.Add("BlockLayer2", prefab);
        prefab.AddComponent<BlockLayer>();

        BlockLayer.Show();
        GameObject first = GameObject.Find("BlockLayer2(Clone)");
        // Renaming the first instance lets GameObject.Find pick out the second one.
        first.name = "First";
        BlockLayer.Show();
        GameObject second = GameObject.Find("BlockLayer2(Clone)");
        Assert.NotNull(second.GetComponent<BlockLayer>());

        // Remove with no delay destroys the newest layer by the next frame and leaves the earlier
        // one alone.
        BlockLayer.Remove();
        EngineLoop.Step();
        Assert.True(second == null);
        Assert.False(first == null);
        // With a 0.5 s delay the layer survives 0.4 s and is gone by 0.6 s; the prefab itself is
        // never destroyed.
        BlockLayer.Remove(0.5f);
        EngineLoop.Run(0.4f);
        Assert.False(first == null);
        EngineLoop.Run(0.2f);
        Assert.True(first == null);
        Assert.False(prefab == null);

        // A layer destroyed elsewhere leaves the stack: Remove takes the live one under it.
        BlockLayer.Show();
        GameObject live = GameObject.Find("BlockLayer2(Clone)");
        live.name = "Live";
        BlockLayer.Show();
        // The top layer is destroyed directly, without going through Remove.
        UnityEngine.Object.Destroy(GameObject.Find("BlockLayer2(Clone)"));
        EngineLoop.Step();
        BlockLayer.Remove();
        EngineLoop.Step();
        Assert.True(live == null);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RatePrompt_WhileRatePanelIs1_AndAdsEntry_UnlessAdsWereBought()
    {
        TestWorld.Boot();
        TestWorld.Prefab("RateUsPanel_Why", typeof(RatePanel));
        ShowRateUsPanel rate = new GameObject("Rate").AddComponent<ShowRateUsPanel>();
        // While RatePanel is unset, ShowRatePanel opens nothing.
        rate.ShowRatePanel();
        EngineLoop.Step();
        Assert.Null(GameObject.Find("RateUsPanel_Why"));
        GlobalData.SetInt("RatePanel", 1);
        rate.ShowRatePanel();
        // With RatePanel at 1 the panel exists right after the call, before any frame runs, and
        // 0.5 s later the saved value has moved to 2.
        Assert.NotNull(GameObject.Find("RateUsPanel_Why"));
        EngineLoop.Run(0.5f);
        Assert.Equal(2, GlobalData.GetInt("RatePanel"));

        // The home scene's entry is in HomeTests; the map's has no banner.
        TestWorld.Load("MapScene", () => new GameObject("GAAds").AddComponent<GAAds>().type = SceneType.Map);
        EngineLoop.Run(0.2f);
        // Assert.Single also fails if loading the map entered more than one module.
        Assert.Equal(("stroy_map", false), Assert.Single(ModuleManager.Entered));
        // Once ads are removed by purchase (the test's own switch), no scene enters its ad module.
        PluginManager.TestOnlyAdRemovedByIAP = true;
        LoadScene.LoadSceneStart("MapScene", "LoadingPanel");
        EngineLoop.Run(0.2f);
        // After the purchase switch is set, reloading the map adds no second entry.
        Assert.Single(ModuleManager.Entered);
        Assert.Empty(EngineLoop.Errors);
    }
}
