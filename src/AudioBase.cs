/*
 * Routes message registration, unregistration and sending for audio components through
 * AudiosManager.Instance, which is only set once that manager's Awake has run.
 */
using UnityEngine;

public class AudioBase : MonoBase
{
    public ushort[] msgIDs;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
    }

    public void RegistSelf(MonoBase mono, params ushort[] msgs)
    {
        AudiosManager.Instance.RegistMsg(mono, msgs);
    }

    public void UnRegistSelf(MonoBase mono, params ushort[] msgs)
    {
        AudiosManager.Instance.UnRegistMsg(mono, msgs);
    }

    public void SendMsg(MsgBase msg)
    {
        AudiosManager.Instance.SendMsg(msg);
    }

    /// <summary>
    /// Unregisters only the IDs a subclass stored in msgIDs.
    /// </summary>
    protected virtual void OnDestroy() { if (msgIDs != null) UnRegistSelf(this, msgIDs); }
}
