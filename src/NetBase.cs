/// <summary>
/// Base of the network components. Their IDs are in the net family (9000-11999), so MonoBase's
/// RegistSelf registers them at NetManager.
/// </summary>
public class NetBase : MonoBase
{
}
