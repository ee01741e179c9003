/*
 * Paints through two painters: a stroke erases on mainPainter and draws on tempPainter. At
 * end-draw, mainPainter does a click draw at tempPainter's screen position using tempPainter's
 * canvas material, and then tempPainter is cleared. BeginDraw runs on the first Drawing after each
 * EndDraw, guarded by isDrawBegin, and sets brush scale, material cutoffs and tempPainter's blend
 * factors. Texture messages set both painters' source texture.
 */
using UnityEngine;


public class ReplacePainterCharacter : PaintCheckerCharacter
{
    //绘制的主要的Painter
    public RenderTexturePainter mainPainter;

    //绘制的副Painter
    public RenderTexturePainter tempPainter;

    //只初始化一次
    protected bool isDrawBegin;

	// Use this for initialization
	protected void Start () {
        base.Start();
    }

    #region Inner Method

    //绘制开始
    protected virtual void BeginDraw(bool isErser)
    {
        // Recomputed at each stroke start: a tempPainter scale of 1.0 gives mainPainter 0.9.
        mainPainter.brushScale = tempPainter.brushScale * 0.9f;

        mainPainter.penMat.SetFloat("_Cutoff", 0.99f);
        tempPainter.penMat.SetFloat("_Cutoff", 0.99f);

        mainPainter.isErase = true;
        // These blend values last only for the stroke; EndDraw puts back 1 and 0.
        tempPainter.canvasMat.SetFloat("_BlendSrc", 5);
        tempPainter.canvasMat.SetFloat("_BlendDst", 10);
    }

    //绘制行为
    protected override void Drawing(MsgBase msg)
    {
        PaintCheckerCharacter_OnDrawingMsg temp = msg as PaintCheckerCharacter_OnDrawingMsg;

        // Passing tTag on keeps the checker fed only for this trigger's own tag, as in the base
        // receiver.
        Drawing(temp.screenPos,temp.tTag,temp.isEraser);
    }

    protected virtual void Drawing(Vector2 screenPos, TiggerCharacterTag tTag = TiggerCharacterTag.None, bool isErser = false)
    {

        if (!isDrawBegin)
        {
            BeginDraw(isErser);

            isDrawBegin = true;
        }

        mainPainter.Drawing(screenPos);

        // An eraser stroke still erases mainPainter but adds nothing to tempPainter.
        if (!isErser)
        {
            tempPainter.Drawing(screenPos);
        }

        if (paintChecker != null && tTag == this.tiggerTag)
        {
            paintChecker.Drawing(screenPos);
        }

        isReset = false;
    }

    protected override void EndDraw(MsgBase msg)
    {
        EndDraw();
    }

	protected virtual void EndDraw()
	{
        if (paintChecker != null)
        {
            paintChecker.EndDraw();
        }

        mainPainter.EndDraw();
        tempPainter.EndDraw();
        tempPainter.canvasMat.SetFloat("_BlendSrc", 1);
        tempPainter.canvasMat.SetFloat("_BlendDst", 0);
        mainPainter.isErase = false;

        // This runs after the blend factors and erase flag are restored, so it uses the restored
        // settings; the clear that follows empties tempPainter for the next stroke.
        mainPainter.ClickDraw(Camera.main.WorldToScreenPoint(tempPainter.transform.position), Camera.main, mainPainter.renderTexture , 1 , tempPainter.canvasMat);

        tempPainter.ClearCanvas();

        isDrawBegin = false;
    }

    //改变主绘制体和颜色绘制体的贴图
    protected void ChangeTexture(Texture2D tex)
    {
        mainPainter.sourceTexture = tex;
        tempPainter.sourceTexture = tex;
    }
    #endregion

    #region msgProcess
    protected override void OnChangeTextureMsgCall(MsgBase msg)
    {
        PaintCheckerCharacter_ChangeTextureMsg temp = (PaintCheckerCharacter_ChangeTextureMsg)msg;

        ChangeTexture(temp.texture);

    }
    #endregion
}
