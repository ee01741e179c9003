/*
 * Video-ad lock for a tool, whose store flag comes from the public lockType field. While locked,
 * it takes over a button, either the one on mainTool_Btn or one on itself, so that a click opens
 * the mini store. When it unlocks, it gives mainTool_Btn's button back its saved click handlers.
 * It also listens for message 24004, which calls the overridable ShowLock.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolVideoLock : VideoLock
{
    public StorePanelState lockType = StorePanelState.Tool;

    public UIBehaivour mainTool_Btn;

    private Vector3 oScale;

    private Transform LockItem;

    private bool notBtn;

    private Button.ButtonClickedEvent srcFunc;

    public ToolVideoLock()
    {

    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);

        switch (tmpMsg.msgID)
        {
            case 24004:
                ShowLock();
                break;
        }
    }

    protected new void Start()
    {
        // The character index is appended before base.Start, so the time-limit check in VideoLock
        // uses the per-character key.
        lockID = lockID + GlobalData.GetInt("CharacterIndex");

        // LockType has to be set before base.Start, because base.Start calls CheckLock.
        LockType = lockType;
        base.Start();
        // Storing the IDs in msgIDs lets LockBase.OnDestroy unregister 24004 as well.
        msgIDs = new ushort[]{
            24004
        };

        RegistSelf(this, msgIDs);

        if (CheckLock())
        {
            onUnlock.Invoke();
            Destroy(gameObject);
        }
        else
        {
            Button btn = null;

            if (mainTool_Btn != null)
            {
                btn = mainTool_Btn.GetComponent<Button>();
                if (btn == null)
                {
                    btn = this.GetAndAddComponent<Button>();
                }
                // The button's own handlers are kept aside and a fresh event put in their place,
                // so a tap only opens the store until SetUnLock or a purchase restores them.
                srcFunc = btn.onClick;
                btn.onClick = new Button.ButtonClickedEvent();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(ClickLock);
            }
            else
            {
                btn = this.GetAndAddComponent<Button>();
                btn.onClick.AddListener(ClickLock);
            }
        }

        LockItem = transform.Find("Item");

        LockItem.GetComponent<Image>().raycastTarget = false;


        oScale = LockItem.localScale;
    }

    void ClickLock()
    {
        if (!isUnLock)
        {
            int index = 0;
            // Passes index 1 for Level locks and 0 otherwise, the same index SceneVideoLock
            // passes.
            if (lockType == StorePanelState.Level)
            {
                index = 1;
            }
            PanelBase.OpenPanel<MiniStorePanel>("MiniStorePanel", PanelLayer.Tips, 0, new UnityEngine.Events.UnityAction(SetUnLock), index);
        }
    }

    public override void SetUnLock()
    {
        // base.SetUnLock starts the reward video if CheckLock fails; the saved handlers are put
        // back right after that call returns.
        base.SetUnLock();

        if (mainTool_Btn != null)
        {
            Button btn = mainTool_Btn.GetComponent<Button>();
            if (btn != null)
            {
                mainTool_Btn.RemoveButtonListener(ClickLock);
                btn = mainTool_Btn.GetComponent<Button>();
                btn.onClick = srcFunc;
            }
        }
    }

    protected virtual void ShowLock()
    {

    }

    /// <summary>
    /// 当锁头工具解锁时候解锁
    /// </summary>
    /// <param name="state"></param>
    protected override void OnSetUnlockMsgCall(int state)
    {
        // Any shared bit unlocks: a Tool lock (0x8) opens for state 0x9 but not for 0x10.
        if (((int)lockType & state) != 0)
        {
            Debug.Log("!!!!!!!!!!!!!Tool UnLock!!!!!!!!!!!!");
            if (mainTool_Btn != null && srcFunc != null) mainTool_Btn.GetComponent<Button>().onClick = srcFunc;
            onUnlock.Invoke();
            Destroy(gameObject);
        }
    }
}
