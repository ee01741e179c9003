/*
 * Shows a finished makeup look by reading five tool-action arguments as sprites for brow,
 * eyeshadow, liner, blusher and lip, and fading each renderer in over 0.4 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Lv3Character_Control : ActionToolCharacter
{
    public SpriteRenderer brow;
    public SpriteRenderer eyeshadow;
    public SpriteRenderer liner;
    public SpriteRenderer blusher;
    public SpriteRenderer lip;

    protected override void OnToolActionCall(params object[] objs)
    {
        base.OnToolActionCall(objs);
        // Arguments are read by position, in the same order Lv3Tool2Panel sends its five tool
        // images. Fewer than five arguments throw, and an argument that is not a Sprite becomes
        // null through the as cast.
        brow.sprite = objs[0] as Sprite;
        brow.DOFade(1, 0.4f);

        eyeshadow.sprite = objs[1] as Sprite;
        eyeshadow.DOFade(1, 0.4f);

        liner.sprite = objs[2] as Sprite;
        liner.DOFade(1, 0.4f);

        blusher.sprite = objs[3] as Sprite;
        blusher.DOFade(1, 0.4f);

        lip.sprite = objs[4] as Sprite;
        lip.DOFade(1, 0.4f);
    }
}
