/// <summary>
/// UI family IDs. ReflashShopBtn is the 3138 LockManager sends when the lock state changes.
/// </summary>
public enum UIMsgEnum : ushort
{
    ReflashShopBtn = 3138
}
