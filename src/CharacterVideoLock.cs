/*
 * Video-ad lock for character items. It uses the Character store flag and a prefixed key, and it
 * runs onUnlock and removes itself once either the flag or a recent ad reward applies.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class CharacterVideoLock : VideoLock
{


    protected new void Start()
    {
        // LockType and the prefixed lockID must both be set before base.Start, because
        // VideoLock.Start already calls CheckLock with them.
        LockType = StorePanelState.Character;
        lockID = "CharacterVideoLock" + lockID;
        base.Start();
        StartCoroutine(LateCheck());

    }

    IEnumerator LateCheck()
    {
        yield return new WaitForSeconds(0.1f);
        if (CheckLock())
        {
            onUnlock.Invoke();
            Destroy(gameObject);
        }
    }

    public override void OnBtnClickEvent(UnityAction onUnlock)
    {
        if (!isUnLock)
        {
            if (onUnlock != null)
                this.onUnlock.AddListener(onUnlock);

            PanelBase.OpenPanel<MiniStorePanel>("MiniStorePanel", PanelLayer.Tips, 0, new UnityAction(SetUnLock));
        }

    }

    /// <summary>
    /// 用于处理角色解锁时候的事件
    /// </summary>
    /// <param name="state"></param>
    protected override void OnSetUnlockMsgCall(int state)
    {
        // Bit 2 is the Character flag: state 0x3 (Gold and Character) passes, while 0x4 does not.
        if ((2 & state) != 0)
        {
            Debug.Log("!!!!!!!!!!!!!Character UnLock!!!!!!!!!!!!");
            onUnlock.Invoke();
            Destroy(gameObject);
        }
    }
}
