/// <summary>
/// Stored lock masks compared with LockManager.GetLockState(). ShowShop: everything bought, the shop button hides.
/// </summary>
public static class LockStateEnum
{
    public const int ShowShop = (int)StorePanelState.Full;
}
