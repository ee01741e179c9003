/*
 * A popup with five tools. During the show animation each tool starts at its matching ToolBlock
 * position and then slides back to its layout position. AddCompleteCount is public and not called
 * here. The fifth call awards mission point 5, closes the popup and runs the callback from
 * initParams[2].
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;

public class Lv1Pop_Tool5 : PopPanelBase
{
    int maxCount = 5;
    int curCount;
    bool isComplete;
    UnityAction onComplete;
    void Start()
    {

    }
    UIBehaivour[] tools;
    UIBehaivour[] blocks;
    /// <summary>
    /// The layout positions are saved in arrVec2 before the tools are moved onto the blocks, so the
    /// tweens after the base show can return them.
    /// </summary>
    protected override IEnumerator PopShowAction()
    {
        tools = new UIBehaivour[5];
        blocks = new UIBehaivour[5];
        arrVec2 = new Vector2[5];

        // The UI names are 1-based (Tool5_Tool1 to Tool5_Tool5), and the arrays are 0-based, hence
        // i - 1.
        for (int i = 1; i < 6; i++)
        {
            tools[i - 1] = GetUIBehaivorByName("Tool5_Tool" + i);
        }
        for (int i = 1; i < 6; i++)
        {
            blocks[i - 1] = GetUIBehaivorByName("ToolBlock" + i);
        }

        for (int i = 0; i < 5; i++)
        {
            arrVec2[i] = tools[i].GetRectTransform().anchoredPosition;
            tools[i].GetRectTransform().anchoredPosition = blocks[i].GetRectTransform().anchoredPosition;
        }

        yield return base.PopShowAction();


        // The slides are staggered by 0.1 s, each with its own swish sound, so the 0.3 s tweens
        // overlap.
        for (int i = 0; i < 5; i++)
        {
            tools[i].GetRectTransform().DOAnchorPos(arrVec2[i], 0.3f).SetEase(Ease.Linear);
			SendMsg(new PlayAudioMsg("swish3",AudioPlayTag.None));
            yield return new WaitForSeconds(0.1f);
        }
    }

    Vector2[] arrVec2;

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        onComplete = initParams[2] as UnityAction;
    }

    public void AddCompleteCount()
    {
        curCount++;
        // Uses >=, so a sixth or later call also passes this check.
        if (curCount >= maxCount)
        {
            isComplete = true;
            SendMsg(new SceneCharacter_AddMissionPointMsg(5,1));
            Close();
            if (onComplete != null)
                onComplete();
        }
    }
}
