/*
 * On hover, cross-fades from the before sprite to the after sprite over half a second with a wipe
 * sound, then disables its BoxCollider2D so hovering cannot trigger it again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class Lv3Clothing : ToolBase
{
    public SpriteRenderer before;
    public SpriteRenderer after;

    protected override void OnHover(GameObject go)
    {
        base.OnHover(go);
        after.gameObject.SetActive(true);
        after.color = new Color(1, 1, 1, 0);
        SendMsg(new PlayAudioMsg("wipe"));
        after.DOFade(1, 0.5f);
        before.DOFade(0, 0.5f);
        GetComponent<BoxCollider2D>().enabled = false;
    }
}
