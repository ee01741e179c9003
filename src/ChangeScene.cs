/*
 * In debug mode, either saves the Full store flag or resets the saved flags at start, then always
 * loads HomeScene with LuanchPanel.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {

    public bool debugMode;
    public bool NoAdsAndALL;
	// Use this for initialization
	void Start () {
        if (debugMode)
        {
            if (NoAdsAndALL)
            {
                LockManager.SaveLockState(StorePanelState.Full);
            }
            else
            {
                LockManager.ResetLockState();
            }
        }
        LoadScene.LoadSceneStart("HomeScene", "LuanchPanel");        
	}
}
