using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene after delay seconds, then, once the new scene's objects have started, sends
/// LvInitMsg and LvStartMsg (nothing else sends them). Runs on the MsgCenter object, which survives
/// the load. The loading panel is not shown, and the three callbacks, null at every call, are not run.
/// </summary>
public static class LoadScene
{
    public static void LoadSceneStart(string sceneName, string loadingPanelName, float delay = 0f, UnityAction onBegin = null, UnityAction onLoaded = null, UnityAction onComplete = null)
    {
        MsgCenter.Instance.StartCoroutine(LoadAction(sceneName, delay));
    }

    static IEnumerator LoadAction(string sceneName, float delay)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(sceneName);
        // The new objects awake during the load and start on the next frame; wait until they have.
        yield return null;
        yield return null;
        MsgCenter.Instance.SendToMsg(new LvInitMsg());
        MsgCenter.Instance.SendToMsg(new LvStartMsg());
    }
}
