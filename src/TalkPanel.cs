/*
 * A dialogue pop-up driven by two messages. Start finds its Text, Icon and NameIcon children and
 * registers for TalkPanel_SayMsg and TalkPanel_CloseMsg. A say message updates icon visibility and
 * sprites, then restarts a typewriter tween with the new text. A close message runs the fade-out,
 * which unregisters, fades and destroys the panel. OnInit must run before Start for its third
 * parameter to hide the icon frame.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TalkPanel : PopPanelBase
{
    UIBehaivour text;
    UIBehaivour icon;
    UIBehaivour nameIcon;
    Tweener twText;
    bool showIcon = true;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case TalkPanel_SayMsg.Msg_ID:
                OnTalkPanel_SayMsgCall((TalkPanel_SayMsg)tmpMsg);
                break;
            case TalkPanel_CloseMsg.Msg_ID:
                Close();
                break;
        }
    }

    void Start()
    {
        text = GetUIBehaivorByName("Text");
        icon = GetUIBehaivorByName("Icon");
        nameIcon = GetUIBehaivorByName("NameIcon");

        msgIDs = new ushort[] { TalkPanel_SayMsg.Msg_ID, TalkPanel_CloseMsg.Msg_ID };
        RegistSelf(this, msgIDs);
        text.SetText("");
        // Hides Icon's parent, so a later message that re-enables Icon still leaves it inside an
        // inactive parent.
        if (!showIcon)
            icon.transform.parent.gameObject.SetActive(false);
    }

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        if (initParams != null && initParams.Length > 2)
        {
            // The third parameter is unboxed as int, so any other type throws
            // InvalidCastException. A value of 0 hides the icon frame; any other value changes
            // nothing.
            int index = (int)initParams[2];
            if (index == 0)
                showIcon = false;
        }

    }

    protected override IEnumerator PopShowAction()
    {
        CanvasGroup canvas = GetAndAddComponent<CanvasGroup>();
        canvas.alpha = 0;
        yield return canvas.DOFade(1, 0.2f).WaitForCompletion();

        if (showCallBack != null)
            showCallBack();
    }
    protected override IEnumerator OnCloseAction()
    {
        // Unregisters and clears msgIDs before the 0.2 s fade, then destroys the panel after the
        // close callback has run.
        UnRegistSelf(this, msgIDs);
        msgIDs = null;
        CanvasGroup canvas = GetAndAddComponent<CanvasGroup>();
        yield return canvas.DOFade(0, 0.2f).WaitForCompletion();
        if (closeCallBack != null)
            closeCallBack();
        Destroy(gameObject);
    }
    void OnTalkPanel_SayMsgCall(TalkPanel_SayMsg msg)
    {
        // This runs on every message. Only the bool constructor can set noIcon, so messages built
        // with any other constructor show both icons again.
        if (msg.noIcon)
        {
            if (icon != null)
                icon.gameObject.SetActive(false);
            if (nameIcon != null)
                nameIcon.gameObject.SetActive(false);
        }
        else
        {
            if (icon != null)
                icon.gameObject.SetActive(true);
            if (nameIcon != null)
                nameIcon.gameObject.SetActive(true);
        }

        // A null sprite leaves the previous one in place, so sprites carry over between lines
        // until replaced.
        if (msg.icon != null && icon != null)
            icon.SetImageSprite(msg.icon);
        if (msg.nameIcon != null && nameIcon != null)
            nameIcon.SetImageSprite(msg.nameIcon);

        if (twText != null)
        {
            // Stops the previous line's tween so it does not keep writing into the Text while the
            // new line types.
            twText.Kill();
            twText = null;
        }

        text.SetText("");

        // Reveals msg.text over msg.duration seconds with rich text on. OnComplete clears twText
        // so the next message finds nothing to kill.
        twText = text.GetComponent<Text>().DOText(msg.text, msg.duration, true).OnComplete(() =>
        {
            twText = null;
        });
    }

}
public class TalkPanel_SayMsg : MsgBase
{
    public const ushort Msg_ID = 3153;
    public string text;
    public Sprite icon;
    public Sprite nameIcon;
    public float duration;
    public bool noIcon;
    public UnityAction onPlayComplete;
    public TalkPanel_SayMsg(string text, float duration, Sprite icon, Sprite nameIcon)
    {
        msgID = Msg_ID;
        this.text = text;
        this.icon = icon;
        this.nameIcon = nameIcon;
        this.duration = duration;
    }
    public TalkPanel_SayMsg(string text, Sprite icon = null, Sprite nameIcon = null)
    {
        msgID = Msg_ID;
        this.text = text;
        this.icon = icon;
        this.nameIcon = nameIcon;
        this.duration = 0.1f;
    }
    public TalkPanel_SayMsg(string text, float duration)
    {
        msgID = Msg_ID;
        this.text = text;
        this.icon = null;
        this.nameIcon = null;
        this.duration = duration;
    }
    public TalkPanel_SayMsg(string text,bool noIcon, float duration = 0.1f)
    {
        msgID = Msg_ID;
        this.text = text;
        this.icon = null;
        this.nameIcon = null;
        this.duration = duration;
        this.noIcon = noIcon;
    }
}
public class TalkPanel_CloseMsg : MsgBase
{
    public const ushort Msg_ID = 3154;
    public TalkPanel_CloseMsg()
    {
        msgID = Msg_ID;
    }
}
