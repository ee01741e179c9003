/*
 * Moves the map's character marker one step at a time: SimpleMove kills any running tween, slides
 * the cached RectTransform linearly to the target anchored position over moveTweenTime, then
 * stores nextIndex in currIndex and passes the level, button and final callback to onComplete so
 * the caller can chain the next step.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class CharacterTag : MonoBehaviour
{
    public float moveTweenTime = 1f;
    RectTransform _rt;
    RectTransform rt
    {
        get
        {
            if (_rt == null)
            {
                _rt = GetComponent<RectTransform>();
            }
            return _rt;
        }
    }


    public int currIndex;

    Tweener curTween;

    public void SimpleMove(Vector2 pos, int nextIndex, int lvIndex, MonoBehaviour btn, UnityAction<int, MonoBehaviour, UnityAction<int, MonoBehaviour>> onComplete, UnityAction<int, MonoBehaviour> onCompleteCallBack)
    {
        if (curTween != null)
        {
            curTween.Kill();
        }
        curTween = rt.DOAnchorPos(pos, moveTweenTime).SetEase(Ease.Linear).OnComplete(()=> {
            currIndex = nextIndex;
            curTween = null;
            if (onComplete != null)
            {
                onComplete(lvIndex, btn, onCompleteCallBack);
            }
        });
    }
}
