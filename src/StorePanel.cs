using UnityEngine;

/// <summary>
/// The shop. Its "CloseBtn" closes it; purchases go through the store SDK, which saves them with
/// LockManager.SaveLockState.
/// </summary>
public class StorePanel : PopPanelBase
{
    void Start()
    {
        ListenButton("CloseBtn", Close);
    }
}
