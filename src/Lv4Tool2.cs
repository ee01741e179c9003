/*
 * Each action call runs one sequence: the board slides toward the tool and fades out, then
 * Lv4Tool2Panel opens. Once the panel's callback fires, the board is reset to its origin, made
 * fully opaque again, and mission point 2 is reported.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lv4Tool2 : ActionToolCharacter
{
    public Transform board;

    protected override void OnToolActionCall(params object[] objs)
    {
        StartCoroutine(DoAction());
    }

    IEnumerator DoAction()
    {
        SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.Once, false, callBack: null));
        yield return new WaitForSeconds(0.4f);

        SendMsg(new PlayAudioMsg("2 - Oh the wires are burned", AudioPlayTag.Once, false, callBack: null));

        // The target is the tool's local position plus (0.3, 0.3), read in the board's parent
        // space.
        board.DOLocalMove(transform.localPosition + new Vector3(0.3f, 0.3f, 0), 1.0f);
        yield return new WaitForSeconds(0.6f);
        SpriteRenderer [] srs = board.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < srs.Length; i++)
        {
            srs[i].DOFade(0, 0.6f);
        }
        yield return new WaitForSeconds(0.6f);
        bool goOn = false;
        PanelBase.OpenPanel<Lv4Tool2Panel>("Lv4Tool2Panel", PanelLayer.Front, 0, null, null,new UnityEngine.Events.UnityAction(() =>
        {
            goOn = true;
        })) ;
        goOn = false;
        // Polled every 0.1 s, so the sequence resumes up to 0.1 s after the panel's callback
        // fires.
        while (!goOn)
        {
            yield return new WaitForSeconds(0.1f);
        }
        SendMsg(new PlayAudioMsg("particles3", AudioPlayTag.Once, false));
        board.transform.localPosition = Vector3.zero;
        for (int i = 0; i < srs.Length; i++)
        {
            srs[i].color = new Color(1.0f,1.0f,1.0f,1f);
        }
        SendMsg(new SceneCharacter_AddMissionPointMsg(2, 1));
    }
}
