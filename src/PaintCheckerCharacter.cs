/*
 * Takes paint messages for its brush or eraser tag and passes pointer positions to a
 * RenderTexturePainter and, when present, a PaintCompleteChecker on the same object. Start caches
 * both and registers five message IDs. ProcessEvent drops any message that is not a
 * PaintCheckerMsgBase or whose pTag matches neither tag. It routes draw, end-draw and click
 * messages while isRecvDrawMsg is true, and texture and color messages at any time, to overridable
 * handlers. After each Drawing message the checker's progress is compared with
 * percentageOfComplete to fire onCompleteCall once.
 */
using UnityEngine;
using UnityEngine.Events;

public class PaintCheckerCharacter : TiggerCharacter
{
    //画笔
    public PaintCheckerCharacterTag paintTag;

    //橡皮
    public PaintCheckerCharacterTag eraserTag;

    //使用的绘制检测器，不是必须的
    protected PaintCompleteChecker paintChecker;

    //使用的绘制工具
    protected RenderTexturePainter paintTexture;

    //检测到绘制完毕后的，一次性要处理事情的方法，不是必须的
    public UnityEngine.Events.UnityEvent onCompleteCall;

    //绘制的比例，超过该比例就认为它是绘制完毕
    [Range(0.01f, 1f)]
    public float percentageOfComplete = 0.9f;

    /// <summary>
    /// Subclasses can clear this to ignore Drawing, EndDraw and ClickDraw messages while still
    /// taking texture and color changes.
    /// </summary>
    protected bool isRecvDrawMsg = true;


    /// <summary>
    /// Set by Reset and cleared by any drawing or click, so repeated Reset calls with no drawing in
    /// between do nothing.
    /// </summary>
    protected bool isReset;

    private ushort[] paintCheckerMsgID; 

    /// <summary>
    /// Once true, CheckComplete returns at once, so onCompleteCall fires only once unless this
    /// field is cleared from outside.
    /// </summary>
    public bool isComplete;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);

        PaintCheckerMsgBase msgBase = tmpMsg as PaintCheckerMsgBase;

        if(msgBase == null)
        {
            return;
        }

        //不是本脚本作用的消息，不处理
        if (msgBase.pTag != paintTag && msgBase.pTag != eraserTag)
        {
            return;
        }


        switch (msgBase.msgID)
        {
            // Only Drawing checks completion; EndDraw and ClickDraw do not, so a click alone never
            // fires onCompleteCall.
            case (ushort)PaintCheckerMsgEnum.Drawing:
                {
                    if (!isRecvDrawMsg)
                    {
                        return;
                    }
                    
                    //根据移动事件向绘制脚本发送消息
                    Drawing(msgBase);

                    //检测是否绘制完毕
                    CheckComplete();
                }
                break;
            case (ushort)PaintCheckerMsgEnum.EndDraw:
                {
                    if (!isRecvDrawMsg)
                    {
                        return;
                    }

                    //擦除和笔刷信息结束
                    EndDraw(msgBase);
                }
                break;
            case (ushort)PaintCheckerMsgEnum.ClickDraw:
                {
                    if (!isRecvDrawMsg)
                    {
                        return;
                    }
                    
                    //当单击绘制的时候，发送绘制消息的处理事件
                    ClickDraw(msgBase);
                }
                break;
            case (ushort)PaintCheckerMsgEnum.ChangeTexture:
                {
                    OnChangeTextureMsgCall(msgBase);
                }
                break;
            case (ushort)PaintCheckerMsgEnum.ChangeColor:
                {
                    OnChangeColorMsgCall(msgBase);
                }
                break;
        }
    }

    //useful variable properties
    protected PaintCompleteChecker PaintChecker
    {
        get
        {
            // The lazy lookup lets CheckerProgress work even when called before Start has cached
            // the component.
            if (paintChecker == null)
            {
                paintChecker = GetComponent<PaintCompleteChecker>();
            }

            return paintChecker;
        }
    }

    protected RenderTexturePainter PaintTexture
    {
        get
        {
            if (paintTexture == null)
            {
                paintTexture = GetComponent<RenderTexturePainter>();
            }

            return paintTexture;
        }
    }


    //初始化本类下的必要组件变量，并且注册消息
    protected void Start ()
	{
        base.Start();

	    paintChecker = GetComponent<PaintCompleteChecker>();

        paintTexture = GetComponent<RenderTexturePainter>();

	    paintCheckerMsgID = new ushort[]
	    {
	        (ushort)PaintCheckerMsgEnum.Drawing,
            (ushort)PaintCheckerMsgEnum.EndDraw,
            (ushort)PaintCheckerMsgEnum.ClickDraw,
            (ushort)PaintCheckerMsgEnum.ChangeTexture,
            (ushort)PaintCheckerMsgEnum.ChangeColor
        };

        RegistSelf(this, paintCheckerMsgID);
    }

    #region Inner Method

    /// <summary>
    /// 检测绘制的过程是不是结束了
    /// </summary>
    /// <returns></returns>
    protected virtual bool CheckComplete()
    {

        if (isComplete)
        {
            return isComplete;
        }

        // The test is strict: with percentageOfComplete 0.9, progress 0.9 does not complete but
        // 0.91 does. Without a checker progress stays 0, and since the threshold is at least 0.01,
        // completion is never reached.
        if (CheckerProgress() > percentageOfComplete)
        {
            isComplete = true;

            if (onCompleteCall != null)
            {
                onCompleteCall.Invoke();
            }

            return isComplete;
        }

        return isComplete;
    }

    //绘制行为
    protected virtual void Drawing(MsgBase msg)
    {
        PaintCheckerCharacter_OnDrawingMsg temp = msg as PaintCheckerCharacter_OnDrawingMsg;

        // isErase is set on every Drawing message, so the painter's mode follows whichever of
        // brush or eraser sent the latest one.
        if (temp.isEraser)
        {
            PaintTexture.isErase = true;
        }
        else
        {
            PaintTexture.isErase = false;
        }

        // The checker is fed only when the message's tTag equals this object's tiggerTag, while
        // the painter draws for any matching pTag; strokes aimed at another trigger still paint
        // here but don't count toward completion.
        if (paintChecker != null && temp.tTag == this.tiggerTag)
        {
            paintChecker.Drawing(temp.screenPos);
        }

        // The PaintTexture property above has already filled this field when the component exists.
        paintTexture.Drawing(temp.screenPos);

        // Any stroke makes the next Reset call act again.
        isReset = false;
    }

    protected virtual void EndDraw(MsgBase msg)
    {
        if (paintChecker != null)
        {
            paintChecker.EndDraw();
        }

        paintTexture.EndDraw();
    }

    //响应单击绘制的情况
    void ClickDraw(MsgBase msg)
    {
        PaintCheckerCharacter_OnClickDrawMsg temp = msg as PaintCheckerCharacter_OnClickDrawMsg;

        // Unlike Drawing, a click feeds the checker without comparing tTag.
        if (paintChecker != null)
        {
            paintChecker.ClickDraw(temp.screenPos);
        }

        paintTexture.ClickDraw(temp.screenPos);

        isReset = false;
    }

    /// <summary>
    /// 重置绘制检测和绘制属性
    /// </summary>
    protected void Reset(bool resetPaint = true,  bool resetChecker = true)
    {
        // The flags only choose what is cleared; the early return does not look at them, so
        // Reset(false, true) followed by Reset(true, false) with no drawing between skips the
        // second call entirely.
        if (isReset)
        {
            return;
        }

        isReset = true;

        if (paintChecker != null && resetChecker)
        {
            paintChecker.Reset();
        }
            
        if(paintTexture != null && resetPaint)
        {
            paintTexture.ResetCanvas();
        }
    }

    /// <summary>
    /// 绘制检测的进度
    /// </summary>
    /// <returns></returns>
    protected float CheckerProgress()
    {
        // Progress is 0 when no PaintCompleteChecker is attached.
        float temp = 0f;

        if (PaintChecker != null)
        {
            temp = PaintChecker.Progress;
        }

        return temp;
    }

    #endregion

    #region virtual Method
    /// <summary>
    /// Empty hook for subclasses; texture messages reach it even when isRecvDrawMsg is false.
    /// </summary>
    protected virtual void OnChangeTextureMsgCall(MsgBase msg)
    {
    }

    protected virtual void OnChangeColorMsgCall(MsgBase msg)
    {
    }
    #endregion

    #region msgProcess

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The array is null if Start never ran, and then there is nothing to unregister.
        if (paintCheckerMsgID != null)
        {
            UnRegistSelf(this, paintCheckerMsgID);
        }
    }
    #endregion

}

#region msg
/// <summary>
/// pTag picks which receivers handle a message, and tTag decides whether a Drawing stroke counts
/// toward a receiver's checker.
/// </summary>
public class PaintCheckerMsgBase : MsgBase
{
    //所有刷子的tag
    public PaintCheckerCharacterTag pTag;

    //所有的tigger character的tag
    public TiggerCharacterTag tTag;

    public PaintCheckerMsgBase(PaintCheckerCharacterTag pTag, TiggerCharacterTag tTag)
    {
        this.pTag = pTag;

        this.tTag = tTag;
    }
}

//绘制行为
public class PaintCheckerCharacter_OnDrawingMsg : PaintCheckerMsgBase
{
    public Vector3 screenPos;

    public bool isEraser;

    /// <summary>
    /// isEraser defaults to false, so a drawing message is a brush stroke unless stated otherwise.
    /// </summary>
    public PaintCheckerCharacter_OnDrawingMsg(Vector3 screenPos, PaintCheckerCharacterTag pTag, TiggerCharacterTag tTag, bool isEraser = false) : base(pTag, tTag)
    {
        this.screenPos = screenPos;
        this.msgID = (ushort)PaintCheckerMsgEnum.Drawing;
        this.isEraser = isEraser;
    }
}

//绘制结束行为
public class PaintCheckerCharacter_OnEndDrawMsg : PaintCheckerMsgBase
{
    public PaintCheckerCharacter_OnEndDrawMsg(PaintCheckerCharacterTag tag,TiggerCharacterTag tTag) : base(tag,tTag)
    {
        this.msgID = (ushort)PaintCheckerMsgEnum.EndDraw;
    }
}

//单击绘制（对于绘制行为的补充）
public class PaintCheckerCharacter_OnClickDrawMsg : PaintCheckerMsgBase
{
    public Vector3 screenPos;

    public PaintCheckerCharacter_OnClickDrawMsg(Vector3 screenPos, PaintCheckerCharacterTag pTag, TiggerCharacterTag tTag) : base(pTag, tTag)
    {
        this.screenPos = screenPos;
        this.msgID = (ushort)PaintCheckerMsgEnum.ClickDraw;
    }
}

//改变绘制的贴图
public class PaintCheckerCharacter_ChangeTextureMsg : PaintCheckerMsgBase
{
    public Texture2D texture;

    /// <summary>
    /// Routed to OnChangeTextureMsgCall, which does nothing in the base receiver.
    /// </summary>
    public PaintCheckerCharacter_ChangeTextureMsg(Texture2D texture,PaintCheckerCharacterTag pTag, TiggerCharacterTag tTag) : base(pTag, tTag)
    {
        this.msgID = (ushort)PaintCheckerMsgEnum.ChangeTexture;

        this.texture = texture;
    }
}

//改变绘制的颜色
public class PaintCheckerCharacter_ChangeColorMsg : PaintCheckerMsgBase
{
    public Color color;

    /// <summary>
    /// Routed to OnChangeColorMsgCall, which does nothing in the base receiver.
    /// </summary>
    public PaintCheckerCharacter_ChangeColorMsg(Color color, PaintCheckerCharacterTag pTag, TiggerCharacterTag tTag) : base(pTag, tTag)
    {
        this.msgID = (ushort)PaintCheckerMsgEnum.ChangeColor;

        this.color = color;
    }
}
#endregion
