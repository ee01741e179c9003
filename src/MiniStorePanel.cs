using UnityEngine.Events;

/// <summary>
/// The small shop a lock opens. initParams: [0] the lock's unlock-by-ad action, run only when the
/// player presses "FreeBtn" (never on show); [1] mode (1 for level locks) is not used. "StoreBtn" opens
/// StorePanel; "CloseBtn" closes it.
/// </summary>
public class MiniStorePanel : PopPanelBase
{
    UnityAction onFree;

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        onFree = showCallBack;
        showCallBack = null;
    }

    void Start()
    {
        ListenButton("CloseBtn", Close);
        ListenButton("FreeBtn", OnFreeClick);
        ListenButton("StoreBtn", OnStoreClick);
    }

    void OnStoreClick()
    {
        OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips);
    }

    void OnFreeClick()
    {
        Close();
        if (onFree != null)
            onFree();
    }
}
