/*
 * A combing popup. Holding the pointer over the hair trigger advances a progress counter, and each
 * full unit of progress cross-fades the hair to the next preloaded sprite. TiggerOnAction.onHover
 * calls OnHairHover every hover frame. At step 5 the popup calls the completion callback from
 * initParams[2], plays its particles outside the panel and closes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using G2DX;

public class Lv1Pop_Tool1 : PopPanelBase
{
    public Particle2DUGUI ps;
    /// <summary>
    /// Taken from initParams[2] in OnInit, and called without a null check when combing finishes.
    /// </summary>
    UnityAction compelteCB;
    UIBehaivour hair;
    /// <summary>
    /// A transparent copy of the hair image placed on top of the original, used as the incoming
    /// layer of each cross-fade.
    /// </summary>
    GameObject tmpHair;
    UIBehaivour panelTigger;

    float progress;
    bool isComplete;
    float speed = 1f;
    /// <summary>
    /// Starts at 1, so the sprites hair_2 to hair_5 are shown in turn, and the fourth advance ends
    /// the task.
    /// </summary>
    int step = 1;
    /// <summary>
    /// Lets the combing sound play once per step, and is re-armed whenever the step advances.
    /// </summary>
    bool combAudio = true;
    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        compelteCB = initParams[2] as UnityAction;
    }
    protected void Start()
    {
        hair = GetUIBehaivorByName("Lv1Pop_Hair");
        panelTigger = GetUIBehaivorByName("Lv1PanelTigger");
        panelTigger.GetComponent<TiggerOnAction>().onHover.AddListener(OnHairHover);
        InitTempHair();
    }
    void InitTempHair()
    {
        tmpHair = GameObject.Instantiate(hair.gameObject);
        tmpHair.transform.SetParent(hair.transform.parent);
        tmpHair.transform.localPosition = hair.transform.localPosition;
        tmpHair.transform.localScale = Vector3.one;
        tmpHair.GetComponent<Image>().color = new Color(1, 1, 1, 0);
		SendMsg(new PlayAudioMsg("1 - There it goes",AudioPlayTag.Once));
    }


    void OnHairHover()
    {
        if (isComplete)
            return;
        if(combAudio)
        {
            SendMsg(new PlayAudioMsg("combing",AudioPlayTag.Once));
            combAudio = false;
        }
        // With speed 1, each step needs just over 1 s of hover, so finishing takes about 4 s in
        // total.
        progress += speed * Time.deltaTime;
        if (progress > 1)
        {
            progress = 0;
            step++;
            combAudio = true;
            SendMsg(new PlayAudioMsg("shine_2",AudioPlayTag.None));
            StartCoroutine(ChangeHairImage(step));
            if (step == 5)
            {
                isComplete = true;
                compelteCB();
                ps.Play();
                // The particle system is moved to the panel's parent before Close, so it keeps
                // playing after the panel is gone and is destroyed 5 s later.
                ps.transform.SetParent(this.transform.parent);
                GameObject.Destroy(ps.gameObject, 5);
                Close();
            }
        }
    }

	
    /// <summary>
    /// Fades the copy in with the new sprite, then fades the original out. It then swaps them back:
    /// the original becomes opaque with the new sprite and the copy becomes transparent, ready for
    /// the next step.
    /// </summary>
    IEnumerator ChangeHairImage(int step)
    {
        var sp = PreloadingData.GetPreLoadingData_Sprite("hair_" + step);
        tmpHair.GetComponent<Image>().sprite = sp;
        tmpHair.GetComponent<Image>().DOFade(1, 0.4f);
        yield return new WaitForSeconds(0.1f);
        yield return hair.GetComponent<Image>().DOFade(0, 0.4f).WaitForCompletion();
        hair.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        tmpHair.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        hair.GetComponent<Image>().sprite = sp;
    }

    protected override IEnumerator OnCloseAction()
    {
        // The 1 s wait covers the final cross-fade (0.1 s delay plus 0.4 s fade) before the base
        // close runs.
        yield return new WaitForSeconds(1f);
        yield return base.OnCloseAction();
    }
}
