/*
 * Extends a draggable tool so that, once isStartDraw is set, every drag event sends a drawing
 * message with the screen position of drawPoint, or of the tool itself when drawPoint is empty.
 * Releasing the drag sends an end-draw message whether or not isStartDraw is set. Each message
 * object is created once and reused, with its fields overwritten before each send.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PaintCheckerToolBase : ToolBase
{
    public bool isStartDraw;

    public bool isEraser;

    public PaintCheckerCharacterTag PaintTag;

    public Transform drawPoint;

    private PaintCheckerCharacter_OnDrawingMsg _DrawingMsg;

    private PaintCheckerCharacter_OnEndDrawMsg _EndDrawMsg;

    private PaintCheckerCharacter_OnClickDrawMsg _ClickDrawMsg;

    /// <summary>
    /// Converts through Camera.main on every read, so the position follows the tool as it moves.
    /// </summary>
    private Vector3 DrawPoint
    {
        get
        {
            if (drawPoint == null)
            {
                return UnityEngine.Camera.main.WorldToScreenPoint(transform.position);
            }
            return UnityEngine.Camera.main.WorldToScreenPoint(drawPoint.position);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);

        if (!isStartDraw) { return; }
        DrawingMsg.isEraser = isEraser;
        DrawingMsg.screenPos = DrawPoint;
        DrawingMsg.pTag = PaintTag;
        SendMsg(DrawingMsg);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        EndDrawMsg.pTag = PaintTag;
        SendMsg(EndDrawMsg);
    }

    /// <summary>
    /// tiggerTag is captured only when the message is first built; later sends refresh the eraser
    /// flag, the position and PaintTag, but not tiggerTag.
    /// </summary>
    private PaintCheckerCharacter_OnDrawingMsg DrawingMsg
    {
        get
        {
            if (_DrawingMsg == null)
            {
                _DrawingMsg = new PaintCheckerCharacter_OnDrawingMsg(Vector3.zero, PaintTag, tiggerTag, false);
            }
            return _DrawingMsg;
        }
    }

    private PaintCheckerCharacter_OnEndDrawMsg EndDrawMsg
    {
        get
        {
            if (_EndDrawMsg == null)
            {
                _EndDrawMsg = new PaintCheckerCharacter_OnEndDrawMsg(PaintTag, tiggerTag);
            }
            return _EndDrawMsg;
        }
    }

    private PaintCheckerCharacter_OnClickDrawMsg ClickDrawMsg
    {
        get
        {
            if (_ClickDrawMsg == null)
            {
                _ClickDrawMsg = new PaintCheckerCharacter_OnClickDrawMsg(Vector3.zero,PaintTag, tiggerTag);
            }
            return _ClickDrawMsg;
        }
    }

    /// <summary>
    /// Marks the draw point in the editor with a sphere of radius 0.5, using the same fallback to
    /// the tool position.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(drawPoint == null ? transform.position : drawPoint.position, 0.5f);
    }
}
