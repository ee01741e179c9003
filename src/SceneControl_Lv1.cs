using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Lv1
/// </summary>
public class SceneControl_Lv1 : LvBase
{
    //入场锁
    public GameObject scenelock;

    int toolCompleteCount;

    UnityAction allComplete;

    /// <summary>
    /// Order: wait for the preface panel, wait for the scene lock to go, the character's intro, the
    /// base tool flow; once tools 1 to 4 are done the packing popup opens, and its completion shows
    /// the bag; after all five, the reward, the saved progress and the map.
    /// </summary>
    protected override IEnumerator LvStart()
    {
        bool goOn = false;
        //开启任务面板
        PanelBase.OpenPanel<PrefacePanel>("PrefacePanel", PanelLayer.Tips, 0, new UnityAction(() =>
        {

        }), new UnityAction(() =>
        {
            goOn = true;
        }));
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (scenelock != null)
        {
            scenelock.SetActive(true);
            // Ends only when something destroys the lock.
            while (scenelock != null)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        //出场
        SendMsg(new MsgBase(15197));

        yield return base.LvStart();
        allComplete += () =>
        {
            goOn = true;
        };
        goOn = false;

        while (toolCompleteCount < 4)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // Packing comes last; the popup's completion callback shows the bag.
        PanelBase.OpenPanel<Lv1Pop_Tool5>("Lv1Pop_Tool5", PanelLayer.Tips, 0, null, null, new UnityAction(() =>
        {
            SendMsg(new Character_ActionMsg(TiggerCharacterTag.TiggerCharacterTag_5));
        }));

        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }

        //开启奖励面板
        PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Tips, 0, null, new UnityAction(() =>
        {
            goOn = true;
        }));
        goOn = false;
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }

        LvManager.LvComplete(0, 1);
        LoadScene.LoadSceneStart("MapScene", "LoadingPanel");
    }

    /// <summary>
    /// Counts tools 1 to 4; tool 5 is the packing popup.
    /// </summary>
    protected override void OnToolComplete(int toolIndex)
    {
        base.OnToolComplete(toolIndex);
        if (toolIndex < 5)
            toolCompleteCount++;
    }

    protected override void OnAllComplete()
    {
        base.OnAllComplete();
        if (allComplete != null)
            allComplete();
    }
}
