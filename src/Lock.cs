/*
 * Defines the two lock messages and Lock, the base for unlockable UI items. Lock registers for
 * messages 24001–24003 with LockManager at start and unregisters them on destroy. Message 24002
 * hands the store flags to OnSetUnlockMsgCall, and 24003 re-runs CheckLock and unlocks if it
 * passes. Unlocking runs the subclass animation in UnLockAction and then destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class SetLockMsg:MsgBase
{
    public SetLockMsg()
    {
        msgID = 24001;
    }
}

public class SetUnLockMsg : MsgBase
{
    public int state;

    /// <summary>
    /// state carries the store flag bits, as LockManager sends them after a save.
    /// </summary>
    public SetUnLockMsg(int state)
    {
        msgID = 24002;

        this.state = state;
    }
}

public class Lock : LockBase
{
    private Image lockImage;
    public UnityEvent onUnlock;


    private ushort[] lockMsgIDs;

    protected const string c_Alert = "The rewarding ads is not avaliable,please check your network settings & try again later.";

    public Lock()
    {

    }

    protected void Start()
    {
        base.Start();

        lockMsgIDs = new ushort[]{
            24001,24002,24003
        };

        RegistSelf(this, lockMsgIDs);
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            case 24001:

                break;
            case 24002:
                SetUnLockMsg msg = (SetUnLockMsg)tmpMsg;
                OnSetUnlockMsgCall(msg.state);
                break;
            case 24003:
                if (CheckLock())
                {
                    StartCoroutine(_unLockAction());
                }
                break;
        }
    }

    protected virtual void OnUnLock()
    {
        StartCoroutine(_unLockAction());
        if (onUnlock != null)
            onUnlock.Invoke();
    }

    IEnumerator _unLockAction()
    {
        // This guard means repeated triggers, such as message 24003 after OnUnLock, run the
        // animation and the destroy only once.
        if (isUnLock)
        {
            yield break;
        }

        isUnLock = true;
        yield return UnLockAction();
        
        Destroy(gameObject);
    }

    protected virtual IEnumerator UnLockAction()
    {
        yield return 0;
    }

    public virtual void OnBtnClickEvent(UnityAction onUnlock)
    {
        
    }

    public virtual void SetUnLock()
    {

    }

    protected virtual void OnSetUnlockMsgCall(int state)
    {

    }

    protected void OnDestroy()
    {
        base.OnDestroy();
        // lockMsgIDs is still null if Start never ran, so unregistering is skipped in that case.
        if(lockMsgIDs != null)
            UnRegistSelf(this , lockMsgIDs);
    }

    protected virtual bool CheckLock()
    {
        return false;
    }
}
