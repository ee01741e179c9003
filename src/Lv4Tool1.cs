/*
 * Drives a two-phase tool: each OnToolActionCall moves step from 0 up to 4, either sliding the
 * tool into view or sending it off to x = 7. While the tool is in view, a hover at step 1 runs
 * DoAction to unscrew the hovered object, and a hover at step 3 runs DoAction_2 to screw an object
 * back onto its parent. Both actions return to oPos, the rest position captured after the first
 * entry, and both use RoateAction to animate turning. The drag handlers and drop mask are swapped
 * between phases, so each phase shows its own hint arrow and reports its own mission point (1,
 * then 3).
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Lv4Tool1 : ActionToolCharacter
{
	public Transform point;


    /// <summary>
    /// Phase counter: 0 enter, 1 unscrew, 2 re-enter, 3 screw back, 4 done. OnToolActionCall raises
    /// it and OnHoverSomething reads it.
    /// </summary>
    int step;
    Image image;
    /// <summary>
    /// Local rest position recorded after the step-0 entry; both actions put the tool back here.
    /// </summary>
    Vector2 oPos;
    /// <summary>
    /// Inactive copy of the object DoAction removes; the null check means only the first run
    /// creates it.
    /// </summary>
    GameObject screw;

    Sprite _tool1_1;
    Sprite _tool1_2;

    /// <summary>
    /// Loaded from PreloadingData on first access and cached; a null result is looked up again on
    /// the next access.
    /// </summary>
    Sprite tool1_1
    {
        get
        {
            if(_tool1_1 == null)
            {
                _tool1_1 = PreloadingData.GetPreLoadingData_Sprite("Lv4Tool1_1");
            }
            return _tool1_1;
        }
    }
    Sprite tool1_2
    {
        get
        {
            if (_tool1_2 == null)
            {
                _tool1_2 = PreloadingData.GetPreLoadingData_Sprite("Lv4Too1_2");
            }
            return _tool1_2;
        }
    }

    /// <summary>
    /// At step 4 or higher no branch matches, so later calls do nothing.
    /// </summary>
    protected override void OnToolActionCall(params object[] objs)
    {
        if(step == 0)
        {
            //出场
            SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.Once, false, callBack: null));
            // oPos and the drag handlers are set in the completion callback, so oPos is the
            // tween's end point, not its start.
            transform.DOLocalMove(new Vector2(0, -3.15f), 0.5f).OnComplete(() =>
            {
                Debug.Log(transform.localPosition);
                oPos = transform.localPosition;
                SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_7));
                GetComponent<SpriteDrag>().OnBeginDragAction += _OnBeginDrag;
                GetComponent<SpriteDrag>().OnEndDragAction += _OnEndDrag;
            }
            );
            step++;
        }
        else if (step == 1 || step ==3)
        {
            //出场
            SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.Once, false, callBack: null));
            // Turning off drag and collider before leaving keeps the tool from being grabbed or
            // hovered while it sits off screen at x = 7.
            GetComponent<SpriteDrag>().enabled = false;
            GetComponent<BoxCollider2D>().enabled = false;
            transform.DOMoveX(7, 1.0f);
            step++;
        }
        else if(step == 2)
        {
            // Replaces the first-phase handlers with the second-phase ones, so dragging now shows
            // arrow 8 instead of arrow 4.
            GetComponent<SpriteDrag>().OnBeginDragAction -= _OnBeginDrag;
            GetComponent<SpriteDrag>().OnEndDragAction -= _OnEndDrag;
            GetComponent<SpriteDrag>().OnBeginDragAction += _OnBeginDrag_2;
            GetComponent<SpriteDrag>().OnEndDragAction += _OnEndDrag_2;
            //出场
            SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.Once, false, callBack: null));
            transform.DOLocalMove(new Vector2(0, -3.15f), 0.5f).OnComplete(() =>
            {
                SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_7));
                // Drag and collider were switched off at step 1; they come back only once the tool
                // is back in place.
                GetComponent<SpriteDrag>().enabled = true;
                GetComponent<BoxCollider2D>().enabled = true;
            }
            );
            GetComponent<SpriteRenderer>().color = Color.white;
            LayerMask mask = new LayerMask();
            // 1024 is 1 << 10, so drops are raycast only against layer 10, the layer DoAction puts
            // on the object it removes.
            mask.value = 1024;
            GetComponent<SpriteDrag>().dropRayCastMask = mask;
            step++;
        }
    }
    protected override void OnHoverSomething(Collider2D col)
    {
        if (step == 1)
        {

            // Hovers at steps 0, 2 and 4 are ignored.
            StartCoroutine(DoAction(col.gameObject));
        }
        else if (step == 3)
        {
            StartCoroutine(DoAction_2(col.gameObject));

        }
    }

    /// <summary>
    /// Hides the tool, snaps it beside go, carries go with it while turning, then drops go back
    /// under its old parent and returns the tool to oPos. Retagging go's Arrow_4 child to tag 8
    /// lets the second-phase arrow messages reach it.
    /// </summary>
    IEnumerator DoAction(GameObject go)
    {
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_4));
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_7));

        go.transform.Find("Arrow_4").gameObject.GetComponent<ArrowCharacter>().arrowTag = ArrowCharacterTag.ArrowCharacterTag_8;

        Transform pgo = go.transform.parent;
        SpriteDrag sd = GetComponent<SpriteDrag>();
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        // Drag stays off for the whole sequence, so the tool can't be pulled away mid-animation.
        sd.enabled = false;

        yield return sr.DOFade(0, 0.2f).WaitForCompletion();

        GameObject root = GameObject.Find("Game");
        // The offset is scaled by the Game root's x scale; for example, scale 0.5 gives (0.675,
        // -0.45). An object named Game must exist.
        transform.position = go.transform.position + new Vector3(1.35f,-0.9f,0) * root.transform.localScale.x;
        yield return sr.DOFade(1, 0.2f).WaitForCompletion();
        go.transform.SetParent(transform);
        go.transform.localPosition = point.localPosition;
        // Layer 10 is the layer the step-2 drop mask tests against.
        go.layer = 10;

        SendMsg(new PlayAudioMsg("screw", AudioPlayTag.Once, false, callBack: null));
        // RoateAction runs about 1.2 s, the 0.5 s wait plus the 0.7 s move below.
        StartCoroutine(RoateAction());

        yield return new WaitForSeconds(0.5f);

        yield return transform.DOLocalMove(transform.localPosition + new Vector3(0.2f, -0.2f, 0), 0.7f).WaitForCompletion();
        // go is handed back to pgo after the move, so it keeps the shifted position the tool
        // carried it to.
        go.transform.SetParent(pgo);

        sr.DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        if (screw == null)
        {
            screw = Instantiate(go);
            screw.SetActive(false);
        }

        transform.localPosition = oPos;
        yield return sr.DOFade(1, 0.5f).WaitForCompletion();
        sd.enabled = true;
        yield return new WaitForSeconds(0.2f);

        SendMsg(new SceneCharacter_AddMissionPointMsg(1, 1));
    }
    /// <summary>
    /// Twelve frames 0.1 s apart: even counts show tool1_1 and odd counts show tool1_2, so the
    /// sprite left showing at the end is tool1_2.
    /// </summary>
    IEnumerator RoateAction()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
     
        int count = 0;
        while (count < 12)
        {
            if (count % 2 == 0)
            {
                sr.sprite = tool1_1;
            }
            else
            {
                sr.sprite = tool1_2;
            }
            count++;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// The reverse of DoAction: the hovered object is fixed to the tool at point, turned while the
    /// tool moves back by (-0.2, 0.2) beside its parent, and left at the parent's origin.
    /// </summary>
    IEnumerator DoAction_2(GameObject colgo)
    {
        SendMsg(new ArrowCharacter_HideMsg( ArrowCharacterTag.ArrowCharacterTag_8));
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_7));

        colgo.transform.Find("Arrow_4").gameObject.SetActive(false);
        colgo.GetComponent< BoxCollider2D>().enabled = false;
        SpriteDrag sd = GetComponent<SpriteDrag>();
        sd.enabled = false;
        GameObject swGo = colgo;
        // From here on, colgo is the parent and swGo is the hovered object.
        colgo = swGo.transform.parent.gameObject;
        swGo.SetActive(true);
        swGo.transform.SetParent( point);
        swGo.transform.localPosition = Vector3.zero;
        swGo.transform.localScale = Vector3.one;
        // Fetched after reparenting, so swGo's renderers fade in together with the tool's.
        SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < srs.Length; i++)
        {
            srs[i].color = new Color(1.0f, 1.0f, 1.0f, 0);
            srs[i].DOFade(1, 0.5f);
        }
        GameObject root = GameObject.Find("Game");
        transform.position = colgo.transform.position + new Vector3(1.35f, -0.9f, 0) * root.transform.localScale.x;
     
        Vector3 opos = transform.localPosition;
        // Starts shifted by (0.2, -0.2) and tweens back to opos, the opposite of the DoAction
        // move.
        transform.localPosition += new Vector3(0.2f, -0.2f, 0);

        yield return new WaitForSeconds(0.5f);

        SendMsg(new PlayAudioMsg("screw", AudioPlayTag.Once, false, callBack: null));
        StartCoroutine(RoateAction());

        yield return transform.DOLocalMove(opos, 0.8f).WaitForCompletion();
        yield return new WaitForSeconds(0.5f);
        swGo.transform.SetParent(colgo.transform);
        swGo.transform.localPosition = Vector3.zero;
        // Fetched again after swGo has left the tool, so only the tool's own renderers fade out
        // and back in.
        srs = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < srs.Length; i++)
        {
            srs[i].DOFade(0, 0.5f);
        }
        yield return new WaitForSeconds(0.5f);
    
        transform.localPosition = oPos;

        for (int i = 0; i < srs.Length; i++)
        {
            srs[i].DOFade(1, 0.5f);
        }

        sd.enabled = true;
        SendMsg(new SceneCharacter_AddMissionPointMsg(3, 1));

    }



    void _OnBeginDrag(SpriteDrag sd)
    {
        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_4));

        SendMsg(new PlayAudioMsg("CatchTool", AudioPlayTag.None, false));

    }
    void _OnEndDrag(SpriteDrag sd)
    {
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_4));


    }

    void _OnBeginDrag_2(SpriteDrag sd)
    {
        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_8));
        SendMsg(new PlayAudioMsg("CatchTool", AudioPlayTag.None, false));
    }

    void _OnEndDrag_2(SpriteDrag sd)
    {
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_8));


    }

}
