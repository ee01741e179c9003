/*
 * A draggable UI tool that sprays one hovered target per use and then goes back to where it was
 * picked up. Pressing or starting a drag records the anchored position and shows arrow tag 2.
 * Releasing hides the arrow. The first hover while idle starts DoAction. DoAction disables
 * dragging, moves and tilts onto the target, sprays, and calls ClearAction on the target. It then
 * ends the drag, fades out, reparents to the original parent, restores the recorded position and
 * fades back in. The IsAction flag keeps a second hover from starting another DoAction. After the
 * third finished use the image stops taking raycasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Lv5Tool1 : ActionToolCharacter
{
    /// <summary>
    /// Start overwrites this with the parent the tool has when it starts, so DoAction can reparent
    /// to it after the drag.
    /// </summary>
    public Transform oparent;
    public Particle2DUGUI ps;

    #region 私有变量

    /// <summary>
    /// Set by OnHoverSomething and cleared only on the last line of DoAction, so a hover during the
    /// whole animation is ignored.
    /// </summary>
    private bool IsAction = false;
    private Vector3 pos;
    /// <summary>
    /// Written on both pointer down and begin drag, so it holds the position from the latest press.
    /// DoAction restores it after reparenting.
    /// </summary>
    private Vector2 oVec2Pos;
    /// <summary>
    /// Counts finished DoAction runs.
    /// </summary>
    private int count;
    #endregion

    #region 协成
    #endregion 

    #region 状态机
    private void Start()
    {
        base.Start();
        oparent = transform.parent;
    }

    #region 回调
    protected override void OnHoverSomething(Collider2D col)
    {
        base.OnHoverSomething(col);
        if (IsAction)
        {
            return;
        }
        IsAction = true;
        // The GameObject is passed so DoAction can call ClearAction on it by name.
        StartCoroutine(DoAction(col.transform.position, col.gameObject));
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        oVec2Pos = GetComponent<RectTransform>().anchoredPosition;
        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_2));
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        oVec2Pos = GetComponent<RectTransform>().anchoredPosition;
        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_2));
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_2));
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_2));
    }
    #endregion
    #endregion


    #region 公共 方法

    #endregion

    #region 私有方法
    private IEnumerator DoAction(Vector3 wpos, GameObject target)
    {

        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_2));
        UGUIDrag ug = GetComponent<UGUIDrag>();
        ug.enabled = false;
        RectTransform rt = GetComponent<RectTransform>();
        // The 0.3 s move is not awaited. It runs alongside the 0.3 s rotation, which is awaited,
        // so both end together. The tool lands 0.6 right of and 0.2 below the target in world
        // units.
        rt.DOMove(wpos + new Vector3(0.6f, -0.2f, 0),0.3f);
        yield return rt.DOLocalRotate(new Vector3(0, 0, 30), 0.3f).WaitForCompletion();

        ps.Play();
        SendMsg(new PlayAudioMsg("spray", AudioPlayTag.None));
        // Unity's SendMessage calls a method named ClearAction on any component of the target,
        // such as Lv5Tool1Character.ClearAction. With default options Unity logs an error if no
        // component has one.
        target.SendMessage("ClearAction");
        yield return new WaitForSeconds(0.4f);
        SendMsg(new PlayAudioMsg("spray", AudioPlayTag.None));
        yield return new WaitForSeconds(0.4f);
        ps.Stop(false);
        rt.DOLocalRotate(new Vector3(0, 0, 0), 0.4f);

        ug.enabled = true;
        // A fresh PointerEventData is passed so UGUIDrag runs its end-drag handling even though
        // the user never released a drag.
        ug.OnEndDrag(new PointerEventData(EventSystem.current));

        yield return GetComponent<Image>().DOFade(0,0.4f).WaitForCompletion();
        // Reparenting happens while the image is fully transparent, and the anchored position is
        // then set relative to oparent.
        transform.SetParent(oparent);
        rt.anchoredPosition = oVec2Pos;
        yield return GetComponent<Image>().DOFade(1, 0.4f).WaitForCompletion();

        count++;
        // For example, the first and second uses leave count at 1 and 2, so raycasts are
        // re-enabled. The third makes count 3 and turns them off, and the tool can no longer be
        // picked up.
        if (count == 3)
        {
            GetComponent<Image>().raycastTarget = false;
        }
        else
        {
            GetComponent<Image>().raycastTarget = true;
        }
        IsAction = false;
    }
    #endregion

    protected override void OnToolActionCall(params object[] objs)
    {
        base.OnToolActionCall(objs);
        // The tool action message also turns off raycasts, so the tool stops taking pointer input
        // from then on.
        GetComponent<Image>().raycastTarget = false;
    }
}
