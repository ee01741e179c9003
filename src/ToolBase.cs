/*
 * The base class for draggable UI tools. The pointer and drag handlers broadcast the tool's tip
 * sprite, messages 3011 and 3012, and begin, drag and end messages carrying the tool's world
 * position. OnHover and OnDrop take the colliders under the tool. For each collider they send a
 * hover or drop message with its name and the Point position, then call a per-collider hook for
 * subclasses. Each message object is created lazily once and reused, so every send changes the
 * same instance. The three message classes at the end fix the IDs 15009, 15010 and 15011.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class ToolBase : CharacterBase
{
    public int toolIndex;
    public string tipPreLoadingName;
    public TiggerCharacterTag tiggerTag;

    private Transform _movePos;
    /// <summary>
    /// The MoveInPos child's world position is read once and cached, so moving that child later
    /// does not change where MoveIn goes.
    /// </summary>
    protected Vector3 moveInPos
    {
        get
        {
            if (_movePos == null)
            {
                _movePos = transform.Find("MoveInPos");
                if (_movePos == null)
                {
                    Debug.Log("null!!!");
                }
                _moveInPos = _movePos.position;
            }
            return _moveInPos;
        }
    }

    private Transform _parent;
    private Transform frontParent
    {
        get
        {
            if (_parent == null)
            {

            }
            return _parent;
        }
    }
    private Vector3 _moveInPos;
    public float moveInTime = 0.5f;
    /// <summary>
    /// Raycasts stay off while the tween runs, so the tool cannot be grabbed mid-move. When the
    /// tween finishes they are turned back on and 3011 is sent.
    /// </summary>
    protected virtual void MoveIn()
    {
        var graph = transform.GetComponent<Image>();
        graph.raycastTarget = false;
        transform.DOMove(moveInPos, moveInTime).OnComplete(() =>
        {
            graph.raycastTarget = true;
            SendMsg(new MsgBase(3011));
        });
        SendMsgChangeTip();
    }

    protected void FallDown(bool b)
    {
        StartCoroutine(FallDown());
    }

    /// <summary>
    /// A 0.2 s hop up by 0.2 units and a 0.2 s drop to 3.5 units below the start, then a snap to
    /// local position (-766, -322) before raycasts are turned back on.
    /// </summary>
    protected virtual IEnumerator FallDown()
    {
        var graph = transform.GetComponent<Image>();
        graph.raycastTarget = false;
        var curPosY = transform.position.y;
        yield return transform.DOMoveY(curPosY + 0.2f, 0.2f).WaitForCompletion();
        yield return transform.DOMoveY(curPosY - 3.5f, 0.2f).WaitForCompletion();
        transform.localPosition = new Vector3(-766, -322);
        graph.raycastTarget = true;
    }

    private Transform _point;
    /// <summary>
    /// Falls back to the tool's own transform when there is no Point child. The position is re-read
    /// on every access, unlike moveInPos.
    /// </summary>
    protected Vector3 PointPos
    {
        get
        {
            if (_point == null)
            {
                _point = transform.Find("Point");
                if (_point == null)
                {
                    _point = transform;
                }
            }
            return _point.transform.position;
        }
    }

    #region overdrag
    /// <summary>
    /// The position is written into the shared begin-drag message before it is sent. OnBeginDrag
    /// repeats this whole sequence, so a press followed by a drag sends it twice.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
        SendMsgChangeTip();
        SendMsg(new MsgBase(3011));
        ToolBeginDragMsg.worldPos = transform.position;
        SendMsg(new PlayAudioMsg("CatchTool",AudioPlayTag.Once));
        SendMsg(ToolBeginDragMsg);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        SendMsgChangeTip();
        SendMsg(new MsgBase(3011));
		SendMsg(new PlayAudioMsg("CatchTool",AudioPlayTag.Once));
        ToolBeginDragMsg.worldPos = transform.position;
        SendMsg(ToolBeginDragMsg);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        ToolDragingMsg.worldPos = transform.position;
        SendMsg(ToolDragingMsg);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        SendMsg(ToolEndDragMsg);
        SendMsg(new MsgBase(3012));
    }

    /// <summary>
    /// Also sends the end-drag message, so a press and release without any drag still reports an
    /// end. A drag that ends with a pointer-up can send it twice.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        SendMsg(ToolEndDragMsg);
    }
    #endregion

    protected void SendMsgChangeTip()
    {
        var sp = PreloadingData.GetPreLoadingData_Sprite(tipPreLoadingName);
        SendMsg(new ChangePopTipsSripteMsg(sp));
    }

    protected void ToolIsComplete()
    {
    }


    protected TiggerCharacter_OnHoverMsg onHoverMsg;
    /// <summary>
    /// tiggerTag is read only when the message is first created, so changing the tag later does not
    /// reach this message.
    /// </summary>
    protected TiggerCharacter_OnHoverMsg OnHoverMsg
    {
        get
        {
            if (onHoverMsg == null)
            {
                onHoverMsg = new TiggerCharacter_OnHoverMsg(string.Empty,tiggerTag);
            }

            return onHoverMsg;
        }
    }

    protected virtual void OnHover(GameObject go)
    {

    }

    /// <summary>
    /// The same message object is overwritten for each collider. A receiver that keeps a reference
    /// sees only the last collider's name.
    /// </summary>
    protected virtual void OnHover(Collider2D[] col)
    {
            for (int i = 0; i < col.Length; i++)
            {
                OnHoverMsg.name = col[i].gameObject.name;
                OnHoverMsg.worldPos = PointPos;
                SendMsg(OnHoverMsg);
                OnHoverSomething(col[i]);
            }
    }

    protected virtual void OnHoverSomething(Collider2D col)
    {

    }



    protected TiggerCharacter_OnHoverOutMsg onHoverOutMsg;
    /// <summary>
    /// Unlike the hover getter, this one refreshes worldPos on every access, so hover-out always
    /// reports the current Point position.
    /// </summary>
    protected TiggerCharacter_OnHoverOutMsg OnHoverOutMsg
    {
        get
        {
            if (onHoverOutMsg == null)
            {
                onHoverOutMsg = new TiggerCharacter_OnHoverOutMsg(string.Empty,tiggerTag);
            }
            onHoverOutMsg.worldPos = PointPos;
            return onHoverOutMsg;
        }
    }

    protected virtual void OnHoverOut()
    {
        SendMsg(OnHoverOutMsg);
    }

    protected TiggerCharacter_OnDropMsg onDropMsg;
    protected TiggerCharacter_OnDropMsg OnDropMsg
    {
        get
        {
            if (onDropMsg == null)
            {
                onDropMsg = new TiggerCharacter_OnDropMsg(string.Empty,tiggerTag);
            }

            return onDropMsg;
        }
    }

    protected virtual void OnDrop(GameObject go)
    {

    }

    /// <summary>
    /// Sends one drop message per collider in array order, then calls OnDropSomething for that
    /// collider. An empty array sends nothing.
    /// </summary>
    protected virtual void OnDrop(Collider2D[] col)
    {
            for (int i = 0; i < col.Length; i++)
            {
                OnDropMsg.name = col[i].gameObject.name;
                OnDropMsg.worldPos = PointPos;
                SendMsg(OnDropMsg);
                OnDropSomething(col[i]);
            }

    }
    protected virtual void OnDropSomething(Collider2D col)
    {

    }

    /// <summary>
    /// Begin and drag messages start at Vector3.zero, and the handlers set the real position before
    /// every send.
    /// </summary>
    private ToolBase_ToolBeginDragMsg _ToolBeginDragMsg;
    protected ToolBase_ToolBeginDragMsg ToolBeginDragMsg
    {
        get
        {
            if (_ToolBeginDragMsg == null)
            {
                _ToolBeginDragMsg = new ToolBase_ToolBeginDragMsg(Vector3.zero);
            }

            return _ToolBeginDragMsg;
        }
    }

    private ToolBase_ToolDragingMsg _ToolDragingMsg;
    protected ToolBase_ToolDragingMsg ToolDragingMsg
    {
        get
        {
            if (_ToolDragingMsg == null)
            {
                _ToolDragingMsg = new ToolBase_ToolDragingMsg(Vector3.zero);
            }
            return _ToolDragingMsg;
        }
    }

    private ToolBase_ToolEndDragMsg _ToolEndDragMsg;
    protected ToolBase_ToolEndDragMsg ToolEndDragMsg
    {
        get
        {
            if (_ToolEndDragMsg == null)
            {
                _ToolEndDragMsg = new ToolBase_ToolEndDragMsg();
            }
            return _ToolEndDragMsg;
        }
    }
}

public class ToolBase_ToolBeginDragMsg : MsgBase
{
    public Vector3 worldPos;
    public ToolBase_ToolBeginDragMsg(Vector3 worldPos)
    {
        this.msgID = 15009;
        this.worldPos = worldPos;
    }
}

public class ToolBase_ToolDragingMsg : MsgBase
{
    public Vector3 worldPos;

    public ToolBase_ToolDragingMsg(Vector3 worldPos)
    {
        this.msgID = 15010;
        this.worldPos = worldPos;
    }
}

public class ToolBase_ToolEndDragMsg : MsgBase
{
    public ToolBase_ToolEndDragMsg()
    {
        this.msgID = 15011;
    }
}
