/*
 * Shows an asset received from the preloading base on a SpriteRenderer. It accepts either a
 * Texture2D, which is wrapped in a new centred sprite, or a ready Sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadAssetBundleToSprite : PreLoadingAssetBundleDataBase
{
    public SpriteRenderer spriteRenderer;

	// Use this for initialization
    protected new void Start()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (spriteRenderer != null)
        base.Start();

	}

    /// <summary>
    /// 用于加载Load Main AssetBundle资源
    /// </summary>
    /// <param name="vals"></param>
    protected override void RecvAsset(object[] vals)
    {
        Texture2D tempTex = vals[0] as Texture2D;
        Sprite tempSprite = vals[0] as Sprite;
        // A 256x128 texture gives the sprite rect (0,0,256,128) with its pivot at the centre.
        if (tempTex != null)
        {
            Vector2 size = new Vector2(tempTex.width, tempTex.height);
            spriteRenderer.sprite = Sprite.Create(tempTex,
                                                new Rect(Vector2.zero, size),
                                                new Vector2(0.5f, 0.5f)
                                                );
        }
        else if (tempSprite != null)
        {
            spriteRenderer.sprite = tempSprite;
        }
        else
        {
            Debug.Log(name + " Load Asset is null! -- vals[0] == " + vals[0]);
        }
        // Message 3152 goes out in every case, including when the asset is neither type.
        SendMsg(new MsgBase(3152));
    }
}
