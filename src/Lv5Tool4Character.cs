/*
 * A hover-driven three-stage cross-fade. Each OnHover call adds deltaTime × speed to timer. When
 * timer passes limit, ChangeStep shows the next stage object, fades it in and fades the previous
 * one out. The second change marks the object complete and sends mission point 4. After that,
 * hovering is ignored.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lv5Tool4Character : ActionToolCharacter
{

    public GameObject step1;
    public GameObject step2;
    public GameObject step3;


    /// <summary>
    /// 1 after step2 is shown, 2 after step3 is shown. No further changes run because isComplete is
    /// set at 2.
    /// </summary>
    private int step;
    #region 私有变量
    private bool isComplete;

    #endregion

    #region 状态机
    private float timer = 0;
    private float speed = 2;
    /// <summary>
    /// With speed 2 and limit 5, a stage change needs hover calls whose deltaTime sums past 2.5 s.
    /// </summary>
    private float limit = 5;
    #endregion
    #region 回调
    protected override void OnHover(GameObject go)
    {
        if (isComplete)
        {
            return;
        }

        DoAction();
    }
    #endregion
    #region 公共 方法

    #endregion

    #region 私有方法
    private void DoAction()
    {
        timer += Time.deltaTime * speed;

        if (timer > limit)
        {
            StartCoroutine(ChangeStep());
            // Reset right after the coroutine starts, so the next stage needs another full 2.5 s
            // of hovering.
            timer = 0;
        }
    }

    IEnumerator ChangeStep()
    {
        step++;
        SpriteRenderer[] sps = null;
        if (step == 1)
        {
            step2.SetActive(true);
            sps = step2.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < sps.Length; i++)
            {
                // Every child renderer is made transparent before the fade-in, so the stage starts
                // invisible whatever its scene colors are.
                sps[i].color = new Color(1,1,1,0);
            }
            for (int i = 0; i < sps.Length; i++)
            {
                sps[i].DOFade(1, 0.5f);
            }
            // The old stage starts fading 0.2 s after the new one, so the two 0.5 s fades overlap
            // and no gap shows. The old stage object is only faded, not deactivated.
            yield return new WaitForSeconds(0.2f);
            sps = step1.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < sps.Length; i++)
            {
                sps[i].DOFade(0, 0.5f);
            }
        }
        else if (step == 2)
        {
            step3.SetActive(true);
            sps = step3.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < sps.Length; i++)
            {
                sps[i].color = new Color(1, 1, 1, 0);
            }
            for (int i = 0; i < sps.Length; i++)
            {
                sps[i].DOFade(1, 0.5f);
            }
            yield return new WaitForSeconds(0.2f);
            sps = step2.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < sps.Length; i++)
            {
                sps[i].DOFade(0, 0.5f);
            }
            // Set only after the second change, so hovering still drives the timer during the
            // first stage.
            isComplete = true;
            SendMsg(new SceneCharacter_AddMissionPointMsg(4,1));

        }
    }
    #endregion
}
