/*
 * Runs the vase step. When the tool action fires, every child sprite gets an outline whose colour
 * pulses, and a click handler is armed. A click opens Lv2Tool5Panel with a callback that receives
 * the chosen flower state. State -1 is ignored. State 0 hides the flower and leaves the vase
 * clickable. A higher state shows the matching flower sprite and stops the pulse. It then plays
 * the particle effect and voice, sends the mission message and calls the stored completion
 * callback.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Lv2Tool5 : ActionToolCharacter
{

    public Color hideLightColor;
    public Color lowLightColor;
    public GameObject flowerGO;
    public GameObject petalGO;

    public Particle2DSystem ps;

    /// <summary>
    /// Every OutLineAction coroutine shares this flag. ChangeFlower clears it to end the pulsing.
    /// </summary>
    private bool lightAction = false;
    private int flowerState = 0;
    private UnityAction onComplete;
    private bool isAction;
    private UnityAction OnClick;
    /// <summary>
    /// Renderer.material gives each renderer its own material instance. Outlines start at width 0
    /// until the tool is activated.
    /// </summary>
    protected new void Start()
    {
        base.Start();
        SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
        foreach (var sr in srs)
        {
            sr.material.SetFloat("_Outline", 0f);
        }
    }
    protected override void OnToolActionCall(params object[] objs)
    {
        // Only the first activation counts, because isAction is never cleared.
        if (isAction)
        {
            return;
        }
        isAction = true;
        // objs[0] is expected to be the completion callback that EDAction calls at the end.
        onComplete = objs[0] as UnityAction;
        SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
        foreach (var sr in srs)
        {
            sr.material.SetFloat("_Outline", 0.012f);
            // One pulse coroutine is started per child renderer.
            StartCoroutine(OutLineAction(sr.material));
        }
        // Clicks do nothing until this delegate is set. ChangeFlower clears it once a real flower
        // is chosen.
        OnClick = delegate
        {
            StartCoroutine(Lv5Action());
        };
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void OnClickAction()
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }
    private IEnumerator Lv5Action()
    {
        // The third init parameter is the callback Lv2Tool5Panel reads in OnInit. The first two
        // are null.
        PanelBase.OpenPanel<Lv2Tool5Panel>("Lv2Tool5Panel", PanelLayer.Tips, 0f,
        new object[]{ null,null, new UnityAction<int>((state) => 
        {
            flowerState = state;
            ChangeFlower(flowerState);
        })});
        yield return 0;
    }

    private IEnumerator OutLineAction(Material mate)
    {

        lightAction = true;
        // The first tween goes to hideLightColor. After that the colour alternates between
        // lowLightColor and hideLightColor, 0.5 s each.
        Tweener tw = mate.DOColor(hideLightColor, "_OutlineColor", 0.5f);
        Color col = lowLightColor;
        yield return new WaitForSeconds(0.5f);
        // The flag is checked only between tweens, so pulsing stops within one 0.5 s tween after
        // it is cleared.
        while (lightAction)
        {
            tw = mate.DOColor(col, "_OutlineColor", 0.5f);
            yield return tw.WaitForCompletion();
            col = col == hideLightColor ? lowLightColor : hideLightColor;
        }
        tw.Kill();
    }
    private void ChangeFlower(int flowerIndex)
    {
        // -1 means the panel closed before its flower was taken apart. Nothing changes.
        if (flowerIndex == -1) return;
        // State 0 means no item was picked. The flower and petals are hidden, but the click stays
        // armed so the panel can be opened again.
        if (flowerIndex == 0)
        {
            flowerGO.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            petalGO.SetActive(false);
            return;
        }
        petalGO.SetActive(false);
        flowerGO.GetComponent<SpriteRenderer>().color = Color.white;
        // For example, state 3 loads the preloaded sprite Flower3, the same sprite the panel
        // showed.
        Sprite sp = PreloadingData.GetPreLoadingData_Sprite("Flower" + flowerIndex);
        flowerGO.GetComponent<SpriteRenderer>().sprite = sp;
        lightAction = false;
        // The step is done: later taps on the vase open no panel.
        OnClick = null;
        SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
        foreach (var s in srs)
        {
            s.material.SetFloat("_Outline", 0f);
        }
        StartCoroutine(EDAction());
    }

    
    private IEnumerator EDAction()
    {
        SendMsg(new PlayAudioMsg("particles3", AudioPlayTag.Once));
        ps.Play();
        SendMsg(new PlayAudioMsg("10 - Smells good!", AudioPlayTag.Once));
        // The mission message and the completion callback wait 1.5 s after the effect starts.
        yield return new WaitForSeconds(1.5f);
        SendMsg(new SceneCharacter_AddMissionPointMsg(5, 1));
        onComplete();
    }

}
