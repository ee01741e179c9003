/*
 * Forwards each message delivered to OnMsgCallBack straight to ProcessEvent, an empty virtual hook
 * that subclasses override to handle their own message IDs.
 */
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterBase : MonoBase
{
    protected override void OnMsgCallBack(MsgBase msg)
    {
        ProcessEvent(msg);
    }

    public virtual void ProcessEvent(MsgBase tmpMsg)
    {
    }
}
