/*
 * Drives one draggable tableware piece. Starting a drag fades in a highlight chosen by the piece's
 * tag, and ending it fades the highlight out. When the piece hovers over a collider with the same
 * tag, it runs DoAction. DoAction releases Lv2Tool4Tableware's spawn wait, locks the piece and
 * hands it to that Lv2Tool4Block. It then jumps the piece to the block's push position, plays
 * inAudioName and parents the piece to the block.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Lv2Tool4TablewareUnit : ToolBase
{

    /// <summary>
    /// Highlight slot 0 is used for Cup, 1 for Knife and 2 for Plate. Any other tag shows no
    /// highlight.
    /// </summary>
    public SpriteRenderer[] lightSp;
    public string inAudioName;
    /// <summary>
    /// isAction is never reset, so each piece is placed at most once.
    /// </summary>
    private bool isAction;

    void Start()
    {
        SpriteDrag sd = GetComponent<SpriteDrag>();
        sd.OnBeginDragAction += ShowLight;
        sd.OnEndDragAction += HideLight;
    }

    protected override void OnHoverSomething(Collider2D col)
    {
        // Only a collider whose tag equals this piece's tag accepts it.
        if (isAction || tag != col.tag)
        {
            return;
        }
        isAction = true;

        StartCoroutine(DoAction(col.gameObject));

        
    }
    private IEnumerator DoAction(GameObject go)
    {
        Lv2Tool4Block block = go.GetComponent<Lv2Tool4Block>();

        // Clearing the shared flag lets the spawn loop go on to the next piece.
        Lv2Tool4Tableware.PushTableware();
        // Collider and drag are turned off before the move, so the placed piece can't be picked up
        // again.
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<SpriteDrag>().enabled = false;
        block.RecvTableware(gameObject);
        // Taking the block's sorting order before the jump makes the piece draw at that block's
        // layer while it lands.
        GetComponent<SpriteRenderer>().sortingOrder = block.Order;
        yield return transform.DOJump(block.GetPushPos(), 1f, 1, 0.5f).WaitForCompletion();
        SendMsg(new PlayAudioMsg(inAudioName, AudioPlayTag.Once));
        yield return transform.DOMove(block.GetPushPos(), 0.2f);
        // Dragging is already disabled here, so the highlight is faded out directly.
        HideLight(transform.GetComponent<SpriteDrag>());
        // Parenting to the block makes the piece follow the block afterwards.
        transform.SetParent(block.transform);
    }

    private void ShowLight(SpriteDrag sd)
    {
        if (tag == "Cup")
        {
            lightSp[0].enabled = true;
            // Alpha starts at 0, so the highlight fades in over 0.2 s.
            lightSp[0].color = new Color(1, 1, 1, 0);
            lightSp[0].DOFade(1, 0.2f);
        }
        else if (tag == "Knife")
        {
            lightSp[1].enabled = true;
            lightSp[1].color = new Color(1, 1, 1, 0);
            lightSp[1].DOFade(1, 0.2f);
        }
        else if (tag == "Plate")
        {
            lightSp[2].enabled = true;
            lightSp[2].color = new Color(1, 1, 1, 0);
            lightSp[2].DOFade(1, 0.2f);
        }
    }
    private void HideLight(SpriteDrag sd)
    {
        if (tag == "Cup")
        {
            // The renderer is disabled only after the fade-out completes.
            lightSp[0].DOFade(0, 0.2f).OnComplete(() =>
            {
                lightSp[0].enabled = false;
            });
        }
        else if (tag == "Knife")
        {
            lightSp[1].DOFade(0, 0.2f).OnComplete(() =>
            {
                lightSp[1].enabled = false;
            });
        }
        else if (tag == "Plate")
        {
            lightSp[2].DOFade(0, 0.2f).OnComplete(() =>
            {
                lightSp[2].enabled = false;
            });
        }
    }
}
