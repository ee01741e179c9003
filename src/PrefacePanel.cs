/*
 * A story popup. After the show animation it plays Stroy_Audio and closes itself once time equal
 * to the clip's length has passed. The close button sets skip, closes the panel, removes its
 * listener and stops the audio.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class PrefacePanel : PopPanelBase
{
    UIBehaivour closeBtn;
    void Start()
    {
        closeBtn = GetUIBehaivorByName("Preface_CloseBtn");
        closeBtn.AddButtonListener(OnCloseClick);
    }

    void OnCloseClick()
    {
        // Set before Close, so the polling loop in PopShowAction stops and doesn't call Close a
        // second time.
        skip = true;
        Close();
        closeBtn.RemoveButtonListener(OnCloseClick);
		SendMsg(new StopAudioMsg("Stroy_Audio"));
    }

    protected override void OnInit(params object[] initParams)
    {
        // Set before base.OnInit, so the name is already assigned when the base initialization
        // runs.
        this.panelBGName = "PrefacePanelBG";
        base.OnInit(initParams);
    }

    bool skip;
    protected override IEnumerator PopShowAction()
    {
        yield return base.PopShowAction();
        AudioCallBack cb = new AudioCallBack();
        float t = 0;
        // The callback stores the clip length in t, and the wait loop below compares against t.
        cb.backAudioIndex += new UnityEngine.Events.UnityAction<int, AudioClip>((id, clip) =>
        {
            t = clip.length;
        });
        SendMsg(new PlayAudioMsg("Stroy_Audio", cb));
        float timer = 0;
        // Checks every 0.1 s. Example: with a 12.3 s clip, about 123 checks pass before the panel
        // closes itself.
        while (timer < t && !skip)
        {
            timer+=0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        if(!skip)
        {
            Close();
        }
    }
}
