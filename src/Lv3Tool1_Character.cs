/*
 * Completes a combing step by time spent hovering. Each hover call adds to a timer, and once the
 * timer passes the limit the before sprites fade out, the after sprite fades in, sounds play and
 * mission point 1 is reported.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Lv3Tool1_Character : ToolBase
{
    public GameObject before;
    public GameObject after;

    float timer = 0;
    float speed = 0.5f;
    float limit = 2;
    bool isComplete;

    protected override void OnHover(GameObject go)
    {
        if (isComplete) return;

        SendMsg(new PlayAudioMsg("combing"));

        // The timer grows by frame time scaled by speed, so with speed 0.5 and limit 2 about four
        // seconds of hovering are needed.
        timer += Time.deltaTime * speed;
        if (timer > limit)
        {
            isComplete = true;
            StartCoroutine(CompleteAction());

            SendMsg(new PlayAudioMsg("shine_2"));
            SendMsg(new StopAudioMsg("combing"));
            SendMsg(new PlayAudioMsg("2 - That's good!"));
            SendMsg(new ToolActionMsg(1));
        }
    }

    private IEnumerator CompleteAction()
    {
        SpriteRenderer[] arrBsp = before.transform.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < arrBsp.Length; i++)
        {
            arrBsp[i].DOFade(0, 1);
        }
        yield return after.GetComponent<SpriteRenderer>().DOFade(1, 1).WaitForCompletion();
        // The mission point is sent only after the after sprite's fade has finished.
        SendMsg(new SceneCharacter_AddMissionPointMsg(1, transform, 1));
    }
}
