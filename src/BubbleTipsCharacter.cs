/*
 * Shows a hint finger under this object on message 15095, hides it on 15096, and spins the object
 * about Z while the finger is shown. Each animation is three chained 0.3 s scale tweens, and
 * curTwe holds the current link so a new call can kill it. After Hide runs, isFinish makes
 * ProcessEvent ignore every later message, so the hint cannot come back.
 */
using DG.Tweening;
using UnityEngine;

public class BubbleTipsCharacter : CharacterBase 
{
    bool isFinish;
    bool isAction;

    Transform finger;

    public float roteteSpeed = 1;

    Vector3 maxScale = new Vector3(1.2f, 1.2f, 1f);
    Vector3 minScale = new Vector3(0.8f, 0.8f, 1f);
    Tweener curTwe;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        if (isFinish) return;
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case 15095:
                Show();
                break;

            case 15096:
                Hide();
                break;
        }
    }

    void Start()
    {
        msgIDs = new ushort[]
        {
            15095,
            15096,
        };
        RegistSelf(this, msgIDs);
        finger = transform.GetChild(0);
        // The finger starts at scale zero and stays invisible until Show.
        finger.transform.localScale = Vector3.zero;
    }

    void Show()
    {
        if(curTwe != null)
        {
            curTwe.Kill();
            isAction = false;
        }
        // Rotation starts only after the last link finishes, about 0.9 s after the message,
        // because isAction is set in the final callback.
        curTwe = finger.DOScale(maxScale, 0.3f).OnComplete(delegate {

            curTwe = finger.DOScale(minScale, 0.3f).OnComplete(delegate {

                curTwe = finger.DOScale(Vector3.one, 0.3f).OnComplete(delegate {
                    curTwe = null;
                    isAction = true;
                });
            });
        });
    }

    void Hide()
    {
        if (curTwe != null)
        {
            curTwe.Kill();
        }
        isFinish = true;
        isAction = false;
        curTwe = finger.DOScale(minScale, 0.3f).OnComplete(delegate {

            curTwe = finger.DOScale(maxScale, 0.3f).OnComplete(delegate {

                curTwe = finger.DOScale(Vector3.zero, 0.3f).OnComplete(delegate {
                    curTwe = null;
                });
            });
        });
    }

    void Update()
    {
        if (isAction)
        {
            // roteteSpeed is added in degrees per second about Z on top of the current Euler
            // angles each frame.
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0, 0, Time.deltaTime * roteteSpeed));
        }
    }
}
