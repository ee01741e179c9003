/*
 * Hides this button when LockManager reports ShowShop, checking in Start and each time a
 * ReflashShopBtn message arrives. Hiding sets any CanvasGroup's alpha to 0 and stops it blocking
 * raycasts, and on objects without an Image it makes the SpriteRenderer transparent. In other lock
 * states nothing is changed, and nothing here shows the button again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopBtnAction : UIBase
{
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);

        ushort msgID = tmpMsg.msgID;

        switch (msgID)
        {
            default:
                break;
            case (ushort)UIMsgEnum.ReflashShopBtn:
                    {
                        HideThis();
                    }
                break;

        }
    }

    void Start()
    {
        msgIDs = new ushort[]
        {
        (ushort)UIMsgEnum.ReflashShopBtn
        };

        RegistSelf(this, msgIDs);

        HideThis();
    }

    #region 核心业务逻辑

    void HideThis()
    {
        if (LockManager.GetLockState() == LockStateEnum.ShowShop)
        {
            var img = GetComponent<Image>();

            if (img == null)
            {
                GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            }
            var canGroup = GetComponent<CanvasGroup>();

            if (canGroup != null)
            {
                canGroup.alpha = 0;
                canGroup.blocksRaycasts = false;
            }
        }
    }

    #endregion
}
