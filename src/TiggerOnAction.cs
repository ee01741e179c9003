/*
 * Passes the TiggerCharacter hover begin, hover and hover-out callbacks on to Inspector-assignable
 * UnityEvents after calling the base. This lets components such as Lv1Pop_Tool1 subscribe to them
 * instead of subclassing.
 */
using UnityEngine;
using UnityEngine.Events;

public class TiggerOnAction : TiggerCharacter
{
    public UnityEvent onEnter;
    public UnityEvent onHover;
    public UnityEvent onExit;

    protected override void OnCharacterHover(MsgBase msg)
    {
        base.OnCharacterHover(msg);
        if (onHover != null)
            onHover.Invoke();
    }

    protected override void OnCharacterHoverBegin(MsgBase msg)
    {
        base.OnCharacterHoverBegin(msg);
        if (onEnter != null)
            onEnter.Invoke();
    }

    protected override void OnCharacterHoverOut(MsgBase msg)
    {
        base.OnCharacterHoverOut(msg);
        if (onExit != null)
            onExit.Invoke();
    }
}
