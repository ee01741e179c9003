/*
 * Video-ad lock for levels. If the Level flag or a per-character 24-hour key applies, it runs
 * onUnlock and removes itself at once. Otherwise it plays an appear animation and then opens the
 * mini store, unless the player has already tapped it. An unlock message carrying the Level bit
 * also finishes it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class SceneVideoLock : VideoLock
{
    bool isShowMiniStorePanel = false;

    protected new void Start()
    {
        LockType = StorePanelState.Level;
        base.Start();

        // The character index is appended after base.Start, so the CheckLock inside
        // VideoLock.Start used the key without it, while the check below uses the full key.
        lockID = lockID + GlobalData.GetInt("CharacterIndex");

        if (CheckLock())
        {
            onUnlock.Invoke();
            Destroy(gameObject);
        }
        else
        {
            StartCoroutine(ShowLock());
        }
    }


    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!isUnLock)
        {
            isShowMiniStorePanel = true;
            PanelBase.OpenPanel<MiniStorePanel>("MiniStorePanel", PanelLayer.Tips, 0, new UnityEngine.Events.UnityAction(SetUnLock),1);
        }
    }


    protected IEnumerator ShowLock()
    {
        // The original scale is saved so the pop can overshoot by 0.1 on X and Y, for example 1 to
        // 1.1 and back to 1.
        Vector3 vec3 = item.transform.localScale;

        Color col = GetComponent<Image>().color;
        float alpha = col.a;
        col.a = 0;
        GetComponent<Image>().color = col;

        item.transform.localScale = new Vector3(0,0,1);

        yield return GetComponent<Image>().DOFade(alpha, 1).WaitForCompletion();
        yield return item.transform.DOScale(vec3 + new Vector3(0.1f,0.1f,0f), 0.3f).WaitForCompletion();
        yield return item.transform.DOScale(vec3, 0.3f).WaitForCompletion();

        yield return new WaitForSeconds(0.5f);

        if (!isShowMiniStorePanel)
        {
            PanelBase.OpenPanel<MiniStorePanel>("MiniStorePanel", PanelLayer.Tips, 0, new UnityEngine.Events.UnityAction(SetUnLock), 1);
        }
    }

    /// <summary>
    /// 当解锁期时候解锁场景
    /// </summary>
    /// <param name="state"></param>
    protected override void OnSetUnlockMsgCall(int state)
    {
        if ((4 & state) != 0)
        {
            Debug.Log("!!!!!!!!!!!!!Level UnLock!!!!!!!!!!!!");
            SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.Once));
            onUnlock.Invoke();
            Destroy(gameObject);
        }
    }
}
