/*
 * In Start, replaces the sprite on the attached SpriteRenderer, or on the Image when there is no
 * SpriteRenderer, with the preloaded sprite looked up by name. With isAssetName set, the name is
 * taken from the sprite already assigned, overwriting the field. An empty name leaves the sprite
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

//从预加载数据中读取图片并赋给自身
public class ReadPreloadingDataToSprite : MonoBehaviour
{
    public bool useNativeSize;

    public bool isAssetName;

    /// <summary>
    /// The new modifier hides Object.name, so this field is the lookup key, not the GameObject's
    /// name.
    /// </summary>
    public new string name;

	void Start ()
	{
        if (GetComponent<SpriteRenderer>() != null) SpriteAction(); else ImageAction();
	}

    //SpriteRenderer 的图片替换
    void SpriteAction()
    {
        if (isAssetName && GetComponent<SpriteRenderer>().sprite != null)
        {
            name = GetComponent<SpriteRenderer>().sprite.name;
        }

        if (!string.IsNullOrEmpty(name))
        {
            GetComponent<SpriteRenderer>().sprite = PreloadingData.GetPreLoadingData_Sprite(name);
        }
    }

    //Image 的图片替换
    void ImageAction()
    {
        if (isAssetName && GetComponent<Image>().sprite != null)
        {
            name = GetComponent<Image>().sprite.name;
        }

        if (!string.IsNullOrEmpty(name))
        {
            GetComponent<Image>().sprite = PreloadingData.GetPreLoadingData_Sprite(name);

            if (useNativeSize)
            {
                GetComponent<Image>().SetNativeSize();
            }
        }
    }

    void OnEnable()
    {
    }
}
