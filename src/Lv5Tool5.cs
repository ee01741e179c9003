/*
 * A draggable UI tool that sprays a point and then goes back to where it was picked up. The first
 * press or drag plays a voice line once and records the anchored position. When the tool action
 * arrives with a target GameObject, DoAction locks dragging and flies the tool to that object. It
 * squashes twice with particles and spray sounds, then ends the drag. Finally it fades out,
 * reparents, restores the position, fades in, disables raycasts and sends mission point 5.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Lv5Tool5 : ActionToolCharacter
{
    public Transform oparent;
    public Particle2DUGUI ps;

    #region 私有变量
    private Vector2 oVec2Pos;
    /// <summary>
    /// Set on the first PlayAudio call, so the voice line plays only on the first press or drag.
    /// </summary>
    private bool audio_b;
    #endregion


    #region 状态机
    private void Start()
    {
        base.Start();
        oparent = transform.parent;
    }
    #endregion

    #region 回调
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        oVec2Pos = GetComponent<RectTransform>().anchoredPosition;
        PlayAudio();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        oVec2Pos = GetComponent<RectTransform>().anchoredPosition;
        PlayAudio();
    }
    protected override void OnToolActionCall(params object[] objs)
    {
        // objs[0] must be a GameObject. Otherwise `as` yields null and the next line throws.
        // Lv5Tool5Character sends point.gameObject in ToolActionMsg 5. Unlike Lv5Tool1, this
        // override does not call the base method.
        GameObject go = objs[0] as GameObject;
        StartCoroutine(DoAction(go.transform.position));
    }
    #endregion


    #region 私有方法
    protected IEnumerator DoAction(Vector3 pos)
    {
        UGUIDrag ub = GetComponent<UGUIDrag>();
        // Disabled for the whole animation and enabled again only after the fade-in.
        ub.enabled = false;
        yield return transform.DOMove(pos, 0.8f).WaitForCompletion();

        Vector3 scale = transform.localScale;
        SendMsg(new PlayAudioMsg("spray", AudioPlayTag.None));
        ps.Play();
        // Each pulse scales to the starting scale plus (0.1, -0.2, 0) over 0.2 s and then back.
        // For example, (1, 1, 1) goes to (1.1, 0.8, 1) and returns. The particles and sound run
        // only during the squash half.
        yield return transform.DOScale(scale +new Vector3(+0.1f,-0.2f),0.2f).WaitForCompletion();
        ps.Stop(false);
        yield return transform.DOScale(scale + new Vector3(+0,0), 0.2f).WaitForCompletion();
        SendMsg(new PlayAudioMsg("spray", AudioPlayTag.None));
        ps.Play();
        yield return transform.DOScale(scale + new Vector3(+0.1f, -0.2f), 0.2f).WaitForCompletion();
        ps.Stop(false);
        yield return transform.DOScale(scale + new Vector3(+0, -0), 0.2f).WaitForCompletion();
        ub.OnEndDrag(new PointerEventData(EventSystem.current));

        yield return GetComponent<Image>().DOFade(0, 0.4f).WaitForCompletion();
        // The move happens while the image is transparent. The anchored position is then set
        // relative to the restored parent.
        transform.SetParent(oparent);
        transform.GetComponent<RectTransform>().anchoredPosition = oVec2Pos;
        yield return GetComponent<Image>().DOFade(1, 0.4f).WaitForCompletion();
        ub.enabled = true;
        // Raycasts end up off even though UGUIDrag is enabled, so the tool cannot be picked up
        // again.
        transform.GetComponent<Image>().raycastTarget = false;
        SendMsg(new SceneCharacter_AddMissionPointMsg(5,1));
    }


    void PlayAudio()
    {
        if (audio_b)
        {
            return;
        }

        audio_b = true;
        SendMsg(new PlayAudioMsg("4 - Oh I smell like a huge cup of coffee", AudioPlayTag.Once));
    }
    #endregion
}
