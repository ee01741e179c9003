/*
 * Requests one asset from an asset bundle for a subclass to receive. Start registers for
 * recvAssetMsg and, after 0.2 seconds, sends the load request along with a common-data message.
 * The reply is handed to RecvAsset, and a release of the bundle follows ten seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PreLoadingAssetBundleDataBase : AssetBase
{
    public string SceneName;
    public string BundleName;
    public string DataName;
    public bool IsSingle = true;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        // Only the reply ID is handled, and the cast assumes such messages are HunkAssetResBack.
        if (tmpMsg.msgID == recvAssetMsg)
        {
            AnalysisRecvMsg((HunkAssetResBack)tmpMsg);
        }
    }

    protected void Start()
    {
        msgIDs = new ushort[] { recvAssetMsg };
        RegistSelf(this, msgIDs);
        StartCoroutine(SendLoadAssetBundleAssetMsg(IsSingle, SceneName, BundleName, DataName));
    }

    private void AnalysisRecvMsg(HunkAssetResBack msg)
    {
        RecvAsset(msg.value);
        // The release is scheduled only after RecvAsset returns, so subclasses get to use the
        // values first.
        ReleaseAssetBundle();
    }
    /// <summary>
    /// Override point; the base ignores the values.
    /// </summary>
    protected virtual void RecvAsset(object[] vals) { }

    IEnumerator SendLoadAssetBundleAssetMsg(bool isSingle, string sceneName, string boundName, string dataName) { yield return new WaitForSeconds(0.2f); SendMsg(new HunkAssetRes(isSingle, sceneName, boundName, dataName, recvAssetMsg, 6001)); SendMsg(new MsgBase((ushort)UIMsgID.UI_CommonData_ResAll_GetAssets)); }

    public void ReleaseObject() { SendMsg(new HunkAssetRes(IsSingle, SceneName, BundleName, DataName, recvAssetMsg, 6002)); }

    public void ReleaseAssetBundle() { StartCoroutine(LateRelease()); }

    IEnumerator LateRelease()
    {
        yield return new WaitForSeconds(10f);
        SendMsg(new HunkAssetRes(IsSingle, SceneName, BundleName, DataName, recvAssetMsg, 6005));
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
