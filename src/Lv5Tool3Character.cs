/*
 * Fades the sprite while hovered. Alpha drops by 0.25 for each second of summed deltaTime, so from
 * alpha 1 it takes 4 s. At zero it sends mission point 3 once, and later hovers return early.
 * Unlike Lv5Tool1Character, it does not call base.OnHover.
 */
using UnityEngine;

public class Lv5Tool3Character : ActionToolCharacter
{
    #region 私有变量
    private float speed = 0.25f;

    private bool isComplete;
    #endregion

    #region 状态机

    SpriteRenderer sr;

    #endregion
    #region 回调
    protected override void OnHover(GameObject go)
    {
        if (isComplete)
        {
            return;
        }

        if (sr == null)
        {
            sr = GetComponent<SpriteRenderer>();
        }

        Color color = sr.color;
        color.a -= speed * Time.deltaTime;
        SendMsg(new PlayAudioMsg("wipe",AudioPlayTag.Once));
        if (color.a <= 0)
        {
            color.a = 0f;
            isComplete = true;
            SendMsg(new SceneCharacter_AddMissionPointMsg(3, transform));
        }

        sr.color = color;
    }
    #endregion
}
