/// <summary>
/// The shop. One button a StorePanelState item, named "Buy" + the item (e.g. "BuyLevel"), asks the
/// store SDK to sell it; only a paid answer saves it with LockManager.SaveLockState. "CloseBtn" closes it.
/// </summary>
public class StorePanel : PopPanelBase
{
    void Start()
    {
        ListenButton("CloseBtn", Close);
        foreach (StorePanelState state in System.Enum.GetValues(typeof(StorePanelState)))
        {
            StorePanelState item = state;
            ListenButton("Buy" + item, () => OnBuyClick(item));
        }
    }

    void OnBuyClick(StorePanelState item)
    {
        PluginManager.Instance.BuyItem(item.ToString(), (paid) =>
        {
            if (paid)
                LockManager.SaveLockState(item);
        });
    }
}
