/// <summary>
/// Base of the components that ask AssetManager for assets. recvAssetMsg is this instance's own
/// reply ID in the asset family (6100-8999, below them the request kinds), so an answer reaches
/// only the one that asked. It is given in Awake, before any Start; MonoBase registers it at
/// AssetManager by its family.
/// </summary>
public class AssetBase : MonoBase
{
    private static ushort nextRecvAssetMsg = 6100;

    protected ushort recvAssetMsg;

    protected void Awake()
    {
        recvAssetMsg = nextRecvAssetMsg;
        nextRecvAssetMsg = (ushort)(nextRecvAssetMsg >= 8999 ? 6100 : nextRecvAssetMsg + 1);
    }
}
