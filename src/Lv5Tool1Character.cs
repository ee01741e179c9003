/*
 * A scene sprite with two cleaning stages. The first ClearAction call cross-fades it to the step2
 * sprite over 1 s, using a temporary clone that fades in while the original fades out. When that
 * fade finishes, the object moves to layer Tool2, gains the Tool2OnHover handler, shows particles,
 * sends mission point 1 and retargets its Arrow_2 child to tag 3. Each later OnHover call then
 * fades the sprite, and reaching zero alpha sends mission point 2 once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Lv5Tool1Character : ActionToolCharacter
{
    #region 私有变量
    /// <summary>
    /// Alpha lost per second of summed deltaTime in Tool2OnHover. From alpha 1 it takes hover calls
    /// whose deltaTime adds up to about 1 / 0.33 ≈ 3.03 s.
    /// </summary>
    private float speed = 0.33f;

    private bool step1Complete;

    #endregion
    #region 公共参数
    public ParticleSystem ps;
    public Sprite step2;

    #endregion

    #region 状态机

    /// <summary>
    /// Empty until ClearAction's fade completes, so hovering does nothing before the first stage is
    /// done.
    /// </summary>
    UnityAction onHover;

    SpriteRenderer sr;

    #endregion
    #region 公共 方法
    public void ClearAction()
    {
        // The guard makes the clone, the fade and the += on onHover happen only once, so
        // Tool2OnHover is never added twice.
        if (step1Complete)
        {
            return ;
        }
        step1Complete = true;

        // The clone is a child of this object at local zero and unit scale, so it sits exactly
        // over the original during the cross-fade.
        GameObject go = Instantiate(gameObject, transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        SpriteRenderer sr1 =  go.GetComponent<SpriteRenderer>();

        SpriteRenderer sr2 = GetComponent<SpriteRenderer>();
        sr1.sprite = step2;
        sr1.color = new Color(1,1,1,0);
        sr1.DOFade(1, 1f);
        // When the fade ends, the original shows step2 at full alpha, so the clone can be
        // destroyed without a visible change.
        sr2.DOFade(0, 1f).OnComplete(()=> {
            sr2.sprite = step2;
            sr2.color = new Color(1, 1, 1, 1);
            gameObject.layer = LayerMask.NameToLayer("Tool2");
            onHover += Tool2OnHover;

            ParticleSystem ps = Instantiate(this.ps,transform);
            ps.gameObject.SetActive(true);
            ps.transform.localPosition = Vector3.zero;
            ps.Play();
            SendMsg(new PlayAudioMsg("shine_2",AudioPlayTag.None));
            Destroy(ps.gameObject,5);
            Destroy(go);
            SendMsg(new SceneCharacter_AddMissionPointMsg(1, transform));
            // Finds the child by the exact name Arrow_2. A missing child makes Find return null
            // and the GetComponent call throw.
            transform.Find("Arrow_2").GetComponent<ArrowCharacter>().arrowTag = ArrowCharacterTag.ArrowCharacterTag_3;
        });
    }
    #endregion

    #region 回调
    #endregion

    protected override void OnHover(GameObject go)
    {
        base.OnHover(go);
        if (onHover != null)
        {
            onHover();
        }
    }

    bool step2IsComplete;
    /// <summary>
    /// The sprite color is read, lowered and written back on each call, so the fade builds up
    /// across calls.
    /// </summary>
    void Tool2OnHover()
    {
        if (step2IsComplete)
        {
            return;
        }
        SendMsg(new PlayAudioMsg("wipe",AudioPlayTag.Once));
        if (sr == null)
        {
            sr = GetComponent<SpriteRenderer>();
        }
        Color color = sr.color;
        color.a -= speed * Time.deltaTime;
        if (color.a <= 0)
        {
            color.a = 0f;
            step2IsComplete = true;
            SendMsg(new SceneCharacter_AddMissionPointMsg(2, transform));
            ParticleSystem ps = Instantiate(this.ps, transform);
            ps.gameObject.SetActive(true);
            ps.transform.localPosition = Vector3.zero;
            SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.None));
            ps.Play();
            Destroy(ps.gameObject, 5f);
            SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_3));
            // On completion arrow tag 3 is hidden and the child arrow is retagged to 12.
            transform.Find("Arrow_2").GetComponent<ArrowCharacter>().arrowTag = ArrowCharacterTag.ArrowCharacterTag_12;
        }
        sr.color = color;
    }
}
