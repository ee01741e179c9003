/*
 * A brush tool that fills a hover timer while it is dragged over colliders. Pressing or dragging
 * it sends 15198, which starts the character's brushing animation. Releasing it or ending the drag
 * sends 15199, stops the particles and stops the brush sound. Once the timer passes Limit, the
 * tool ends its own drag, makes its Image ignore raycasts, invokes _onComplete and awards mission
 * point 2 one second later. ScaleCamera and ReScaleCamera tween the main camera between a close-up
 * (size 2, y 3) and the default view (size 5, y 0).
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LV1Tool2 : ToolBase
{
    public ParticleSystem ps;
    /// <summary>
    /// 限制
    /// </summary>
    public float Limit = 10;
    /// <summary>
    /// With Limit 10 and speed 0.6, about 10 / 0.6 ≈ 16.7 s of hover completes the tool.
    /// </summary>
    public float speed = 0.6f;
    private float timer;
    private bool isComplete;
    public UnityEvent _onComplete;
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        SendMsg(new MsgBase(15198));
		SendMsg(new PlayAudioMsg("2 - EEEEE",AudioPlayTag.Once));
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        SendMsg(new MsgBase(15198));
        SendMsg(new PlayAudioMsg("2 - EEEEE", AudioPlayTag.Once));
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        SendMsg(new MsgBase(15199));
        ps.Stop();
        SendMsg(new StopAudioMsg("brush"));
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        SendMsg(new MsgBase(15199));
        ps.Stop();
        SendMsg(new StopAudioMsg("brush"));
    }
    protected override void OnHover(Collider2D[] col)
    {
        if (isComplete)
            return;
        base.OnHover(col);
        // Time builds up only on frames where the base drag logic reports a hover, so pausing over
        // empty space keeps the progress made so far.
        timer += Time.deltaTime*speed;
        if (timer > Limit)
        {
            isComplete = true;
            ps.Stop();
            // Ends the drag through UGUIDrag as if the user had let go, then turns off raycasts so
            // the tool can no longer be grabbed.
            this.GetComponent<UGUIDrag>().OnEndDrag(new PointerEventData(EventSystem.current));
            GetComponent<Image>().raycastTarget = false;
            if (_onComplete != null)
            {
                _onComplete.Invoke();
            }
            // col is captured by the lambda, and col[0] is read one second later, so the hover
            // array must hold at least one collider.
            StartCoroutine(LateCallAction(() =>
            {
                SendMsg(new SceneCharacter_AddMissionPointMsg(2, col[0].transform,1));
            }, 1f));
        }
        else
        {
            // Particles and the brush sound are triggered again on every hover frame until
            // completion.
            ps.Play();
            SendMsg(new PlayAudioMsg("brush", AudioPlayTag.Once));
        }
    }

    protected override void OnHoverOut()
    {
        base.OnHoverOut();
        ps.Stop();
        SendMsg(new StopAudioMsg("brush"));
    }

    Tweener cameraSize;
    Tweener cameraMove;
    protected void ScaleCamera()
    {
        GameObject.Find("Game").GetComponent<Native2DLayerScaler>().enabled = false;

        cameraSize = Camera.main.DOOrthoSize(2, 0.4f).OnComplete(() =>
        {
            cameraSize = null;
        });
        cameraMove = Camera.main.transform.DOLocalMoveY(3, 0.4f).OnComplete(() =>
         {
             cameraMove = null;
         });
    }

    /// <summary>
    /// Running tweens are killed first, so the new tweens don't compete with an unfinished zoom on
    /// the same camera properties.
    /// </summary>
    protected void ReScaleCamera()
    {
        if (cameraSize != null)
        {
            cameraSize.Kill();
        }
        if (cameraMove != null)
            cameraMove.Kill();

        GameObject.Find("Game").GetComponent<Native2DLayerScaler>().enabled = false;

        cameraSize = Camera.main.DOOrthoSize(5, 0.4f);
        cameraMove = Camera.main.transform.DOLocalMoveY(0, 0.4f);
    }
}
