/*
 * Base for player-side components. Registering, unregistering and sending all go through
 * PlayerManager's Instance, and OnDestroy unregisters the IDs stored in msgIDs.
 */
using UnityEngine;

public class PlayerBase : MonoBase
{
    public ushort[] msgIDs;

    public PlayerBase ()
    {

    }

    public override void ProcessEvent (MsgBase tmpMsg)
    {

    }

    public void RegistSelf (MonoBase mono, params ushort[] msgs)
    {
        PlayerManager.Instance.RegistMsg (mono, msgs);
    }

    public void UnRegistSelf (MonoBase mono, params ushort[] msgs)
    {
        PlayerManager.Instance.UnRegistMsg (mono, msgs);
    }

    // 消息分发（统一接口）
    public void SendMsg (MsgBase msg)
    {
        PlayerManager.Instance.SendMsg (msg);
    }

    /// <summary>
    /// IDs that were registered but never stored in msgIDs stay registered after this object is
    /// destroyed.
    /// </summary>
    void OnDestroy ()
    {
        if (msgIDs != null) {
            UnRegistSelf (this, msgIDs);
        }
    }
}
