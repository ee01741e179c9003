/*
 * A click toggles a SecondPopPanel. The first click sends a slide-left message, waits half a
 * second and opens the panel; the next click closes it. Each panel button swaps the character
 * sprite to a "Tool3_" variant with a particle burst and marks a change. When the panel closes
 * after at least one change, mission point 3 is reported once, a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Lv3Tool3 : ToolBase
{
    public GameObject ps;

    private PanelBase panel;

    bool isComplete = false;
    bool changed;

    public SpriteRenderer characterSprite;

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        StartCoroutine(OnClickAction());
    }

    private IEnumerator OnClickAction()
    {
        if (panel != null)
        {
            panel.Close();
            panel = null;
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            SendMsg(new ST_LeftSlideSlash_ToLeftMsg());
            yield return new WaitForSeconds(0.5f);
            panel = PanelBase.OpenPanel<SecondPopPanel>("SecondPopPanel", PanelLayer.Front, 0, null, new UnityEngine.Events.UnityAction(() =>
            {
                SendMsg(new LeftPanel_ShowLeftPanelMsg(0));
                // changed is set only by OnBtnClick, so closing without a choice awards nothing,
                // and a later session can still award the point.
                if (!isComplete && changed)
                {
                    isComplete = true;
                    StartCoroutine(LateCallAction(() =>
                    {
                        SendMsg(new SceneCharacter_AddMissionPointMsg(3, characterSprite.transform, 1));
                    }, 1));
                }
            }), transform.parent.parent.parent, new UnityEngine.Events.UnityAction<MonoBehaviour>(OnBtnClick));
        }
    }

    protected void OnBtnClick(MonoBehaviour btn)
    {
        // The text after the button name's seventh character becomes the sprite suffix, so the
        // button names decide which Tool3_ sprite is loaded.
        string spriteIndex = btn.name.Substring(7); ;

        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.None));
        Sprite sp = PreloadingData.GetPreLoadingData_Sprite("Tool3_" + spriteIndex);
        GameObject ob = GameObject.Instantiate(ps, characterSprite.transform);
        ob.SetActive(true);
        ob.transform.localPosition = Vector3.zero;
        ob.GetComponent<ParticleSystem>().Play();
        Destroy(ob, 5);
        characterSprite.sprite = sp;
        characterSprite.DOFade(1, 0.3f);
        changed = true;
    }
}
