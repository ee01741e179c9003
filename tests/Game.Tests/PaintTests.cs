/*
 * Tests painting driven by dragged tools. Target builds a 2 by 2 unit collider with a
 * RenderTexturePainter, a PaintCompleteChecker and a PaintCheckerCharacter subtype tagged Face,
 * Brush and Eraser. Tool builds a draggable PaintCheckerToolBase with its own paint tag, trigger
 * tag and eraser flag, and Stroke drags a tool across the target. The tests judge what the target
 * accepted from the painter's Strokes and the checker's Progress. They hear the replace and lotion
 * steps through MsgCenter listeners.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Painting with a coverage check through a dragged paint tool, the replace painter's
/// stamp, and the lotion rub-in with its tip bubble and touch panel.
/// </summary>
public class PaintTests
{
    /// <summary>
    /// The eraser test expects a stroke only from a tool whose PaintTag matches the target's paint
    /// or eraser tag, and coverage only from a tool whose trigger tag matches Face.
    /// </summary>
    const PaintCheckerCharacterTag Brush = PaintCheckerCharacterTag.PaintCheckerCharacterTag_1;
    const PaintCheckerCharacterTag Eraser = PaintCheckerCharacterTag.PaintCheckerCharacterTag_2;
    const TiggerCharacterTag Face = TiggerCharacterTag.TiggerCharacterTag_1;

    // A 2 x 2 unit target at the origin (200 x 200 px under the test camera).
    static T Target<T>(string name) where T : PaintCheckerCharacter
    {
        GameObject go = new GameObject(name);
        go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        go.AddComponent<RenderTexturePainter>();
        go.AddComponent<PaintCompleteChecker>();
        T target = go.AddComponent<T>();
        target.tiggerTag = Face;
        target.paintTag = Brush;
        target.eraserTag = Eraser;
        return target;
    }

    static PaintCheckerToolBase Tool(PaintCheckerCharacterTag tag, TiggerCharacterTag tTag, bool eraser)
    {
        GameObject go = new GameObject("Tool");
        go.AddComponent<UGUIDrag>();
        PaintCheckerToolBase tool = go.AddComponent<PaintCheckerToolBase>();
        tool.isStartDraw = true;
        tool.PaintTag = tag;
        tool.tiggerTag = tTag;
        tool.isEraser = eraser;
        return tool;
    }

    // One horizontal stroke across the target at height y, starting from where the tool rests.
    static void Stroke(Component tool, float y)
    {
        // Half a second passes before each stroke. The tool is put at x -1.5, just left of the
        // target's -1 edge, then dragged to x 1.5.
        EngineLoop.Run(0.5f);
        tool.transform.position = new Vector3(-1.5f, y, 0);
        TestWorld.Drag(tool.gameObject, TestWorld.Screen(new Vector3(-1.5f, y)), TestWorld.Screen(new Vector3(1.5f, y)));
    }

    [Fact]
    public void DraggedBrushPaintsUntilCoverageCompletesOnce()
    {
        TestWorld.Boot();
        TestWorld.MainCamera();
        PaintCheckerCharacter target = Target<PaintCheckerCharacter>("Cheek");
        int completed = 0;
        target.onCompleteCall.AddListener(() => completed++);
        PaintCheckerToolBase brush = Tool(Brush, Face, false);
        EngineLoop.Step();

        // Each stroke covers a band 80 px high: two of them stay below 90 %, the third covers it all.
        Stroke(brush, -0.7f);
        Stroke(brush, 0f);
        PaintCompleteChecker checker = target.GetComponent<PaintCompleteChecker>();
        // The bands at -0.7 and 0 give a progress of 0.7 without completing, and the band at 0.7
        // completes it. The fourth stroke is still drawn but does not fire onCompleteCall again,
        // leaving four strokes.
        Assert.Equal(0.7f, checker.Progress, 3);
        Assert.False(target.isComplete);
        Assert.Equal(0, completed);
        Stroke(brush, 0.7f);
        Stroke(brush, 0f);
        Assert.True(target.isComplete);
        Assert.Equal(1, completed);
        RenderTexturePainter painter = target.GetComponent<RenderTexturePainter>();
        Assert.Equal(4, painter.Strokes.Count);
        Assert.False(painter.Strokes[0].erase);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void EraserStrokeErasesAndOnlyTheTargetsOwnTriggerTagFeedsTheChecker()
    {
        TestWorld.Boot();
        TestWorld.MainCamera();
        PaintCheckerCharacter target = Target<PaintCheckerCharacter>("Cheek");
        // The eraser has the Eraser paint tag but another trigger tag; the other brush has the
        // Face trigger tag but a paint tag the target does not use.
        PaintCheckerToolBase eraser = Tool(Eraser, TiggerCharacterTag.TiggerCharacterTag_2, true);
        PaintCheckerToolBase otherBrush = Tool(PaintCheckerCharacterTag.PaintCheckerCharacterTag_3, Face, false);
        EngineLoop.Step();

        Stroke(eraser, 0f);
        Stroke(otherBrush, 0f);
        RenderTexturePainter painter = target.GetComponent<RenderTexturePainter>();
        // Only the eraser's stroke is drawn, as an erase with more than five points, and nothing
        // reaches the checker.
        Assert.Single(painter.Strokes);
        Assert.True(painter.Strokes[0].erase);
        Assert.True(painter.Strokes[0].points.Count > 5);
        Assert.Equal(0f, target.GetComponent<PaintCompleteChecker>().Progress);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void ReplacePainterStampsTheTempCanvasOntoTheMainOneAtStrokeEnd()
    {
        TestWorld.Boot();
        TestWorld.MainCamera();
        ReplacePainterCharacter target = null;
        bool mainErased = false;
        int tempPoints = 0;
        float blendDuring = 0;
        MsgListener.Listen(m =>
        {
            mainErased = target.mainPainter.Strokes[0].erase;
            tempPoints = target.tempPainter.Strokes[0].points.Count;
            blendDuring = target.tempPainter.canvasMat.GetFloat("_BlendSrc");
        }, (ushort)PaintCheckerMsgEnum.EndDraw);
        target = Target<ReplacePainterCharacter>("Lips");
        target.mainPainter = new GameObject("Main").AddComponent<RenderTexturePainter>();
        target.tempPainter = new GameObject("Temp").AddComponent<RenderTexturePainter>();
        // The temp painter sits off the origin at (0.5, 0.2), so the stamp's first point is
        // checked against that position on screen.
        target.tempPainter.transform.position = new Vector3(0.5f, 0.2f, 0);
        PaintCheckerToolBase brush = Tool(Brush, Face, false);
        EngineLoop.Step();

        Stroke(brush, 0f);
        // Seen as the stroke ends (this listener hears before the target): the main painter erased
        // what the temp painter painted, with the stroke's blend.
        Assert.True(mainErased);
        // During the stroke the temp painter held 10 points and its material's _BlendSrc read 5;
        // afterwards the temp strokes are cleared and the blend values read 1 and 0.
        Assert.Equal(10, tempPoints);
        Assert.Equal(5f, blendDuring);
        // The main painter ends with two strokes: the erase seen at EndDraw, then a non-erase
        // stamp drawn with the temp canvas material. The stamp also lifts the checker past 0.3.
        Assert.Equal(2, target.mainPainter.Strokes.Count);
        RenderTexturePainter.Stroke stamp = target.mainPainter.Strokes[1];
        Assert.False(stamp.erase);
        Assert.Same(target.tempPainter.canvasMat, stamp.drawMat);
        Assert.Equal(TestWorld.Screen(target.tempPainter.transform.position), (Vector2)stamp.points[0]);
        Assert.Empty(target.tempPainter.Strokes);
        Assert.Equal(1f, target.tempPainter.canvasMat.GetFloat("_BlendSrc"));
        Assert.Equal(0f, target.tempPainter.canvasMat.GetFloat("_BlendDst"));
        Assert.True(target.GetComponent<PaintCompleteChecker>().Progress > 0.3f);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void LotionRubsInFromTheFirstDropUntilTheTouchPanelTurnsOff()
    {
        TestWorld.Boot();
        TestWorld.MainCamera();
        int done = 0, panelOff = 0, rubs = 0;
        // Counts the three message ids separately: 3093 as done, the panel's unactive message as
        // panel off, and the rest as rubs.
        MsgListener.Listen(m =>
        {
            if (m.msgID == 3093) done++;
            else if (m.msgID == TipsTouchPanel_UnactiveTouchPanelMsg.Msg_ID) panelOff++;
            else rubs++;
        }, 3093, TipsTouchPanel_UnactiveTouchPanelMsg.Msg_ID, 15122);

        GameObject lotionGo = new GameObject("Lotion");
        lotionGo.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        SpriteRenderer[] lotions = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject l = new GameObject("lotion" + (i + 1));
            l.transform.SetParent(lotionGo.transform, false);
            lotions[i] = l.AddComponent<SpriteRenderer>();
            // All three lotion layers start fully transparent.
            lotions[i].color = new Color(1, 1, 1, 0);
        }
        lotionGo.AddComponent<LotionCharacter>();
        GameObject bubble = new GameObject("Bubble");
        Transform finger = new GameObject("Finger").transform;
        finger.SetParent(bubble.transform, false);
        bubble.AddComponent<BubbleTipsCharacter>();
        GameObject panel = new GameObject("TipsTouchPanel");
        panel.AddComponent<TipsTouchPanel>();
        GameObject bottle = new GameObject("Bottle");
        bottle.transform.position = new Vector3(-4, 0, 0);
        bottle.AddComponent<UGUIDrag>();
        bottle.AddComponent<ToolBase>();
        EngineLoop.Step();

        // Before the first drop the panel is off: a rub does nothing.
        TestWorld.Drag(panel, Vector2.zero, Vector2.one, 5);
        Assert.Equal(0, rubs);

        // Dropping the bottle from (-4, 0) onto the lotion at the origin shows lotion1 at full
        // alpha and, within a second, grows the bubble's finger to full scale.
        TestWorld.Drag(bottle, TestWorld.Screen(bottle.transform.position), TestWorld.Screen(Vector3.zero));
        EngineLoop.Run(1f);
        Assert.Equal(1f, lotions[0].color.a);
        Assert.Equal(Vector3.one, finger.localScale);

        // About 50 rubs for each cross-fade 1 → 2 → 3 and for lotion3 to fade out.
        TestWorld.Drag(panel, Vector2.zero, new Vector2(300, 0), 200);
        // The long drag ends the rub-in once: one done message, one panel-off message, and all
        // three layers transparent. The finger then shrinks to zero within a second.
        Assert.Equal(1, done);
        Assert.Equal(1, panelOff);
        Assert.Equal(0f, lotions[2].color.a);
        Assert.Equal(0f, lotions[0].color.a);
        Assert.Equal(0f, lotions[1].color.a);
        EngineLoop.Run(1f);
        Assert.Equal(Vector3.zero, finger.localScale);

        // The panel is off again: later rubs send nothing.
        int before = rubs;
        TestWorld.Drag(panel, Vector2.zero, Vector2.one, 5);
        Assert.Equal(before, rubs);
        Assert.Empty(EngineLoop.Errors);
    }
}
