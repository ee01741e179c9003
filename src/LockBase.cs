/*
 * Base for lock components. Registering, unregistering and sending messages all go through the
 * LockManager singleton, and on destroy it unregisters whatever IDs a subclass stored in msgIDs.
 */
using UnityEngine;

public class LockBase : MonoBase
{
    protected bool isUnLock = false;
    public ushort[] msgIDs;
    public string lockID;
    public LockBase()
    {

    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {

    }

    protected void Start()
    {
        RegistThisLock();
    }

    public void RegistSelf(MonoBase mono, params ushort[] msgs)
    {
        LockManager.Instance.RegistMsg(mono, msgs);
    }

    /// <summary>
    /// The single-ID overloads wrap the ID in a one-element array and forward it to the params
    /// versions.
    /// </summary>
    public void RegistSelf(MonoBase mono, ushort msg)
    {
        RegistSelf(mono, new ushort[]{msg});
    }

    public void UnRegistSelf(MonoBase mono, params ushort[] msgs)
    {
        LockManager.Instance.UnRegistMsg(mono, msgs);
    }

    public void UnRegistSelf(MonoBase mono, ushort msg)
    {
        UnRegistSelf(mono, new ushort[] { msg });
    }

    public void SendMsg(MsgBase msg)
    {
        LockManager.Instance.SendMsg(msg);
    }

    public void SendMsg(ushort msgid)
    {
        SendMsg(new MsgBase(msgid));
    }

    protected virtual void OnDestroy()
    {
        // Only IDs that a subclass put in msgIDs are unregistered here.
        if(msgIDs != null)
            UnRegistSelf(this, msgIDs);

        UnRegisThisLock();
    }

    private void RegistThisLock()
    {
    }

    private void UnRegisThisLock()
    {

    }
}
