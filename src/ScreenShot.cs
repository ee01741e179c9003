using UnityEngine;
using UnityEngine.UI;

public class ScreenShot : CharacterBase
{

    /// <summary>
    /// Holds the latest capture. The returned sprite uses this texture.
    /// </summary>
    private Texture2D tex2d;

    public Sprite ShotTextureToSprite()
    {
        //添加一个摄像机
        Camera camera = this.GetAndAddComponent<Camera>();
        // The camera is enabled only for the capture and disabled afterwards, so it does not keep
        // rendering every frame.
        camera.enabled = true;
        camera.orthographic = true;

        //设置无数据层
        int layers = 1 << 5;

        //设置摄像机的裁剪层
        camera.cullingMask = camera.cullingMask & ~layers;

        //获取自身的图片组件
        Image image = GetComponent<Image>();

        //获取图片
        Sprite temp = ShotClipWithImage(image, camera);

        camera.enabled = false;

        return temp;
    } 

    #region 截屏系列，未修改版本
    //按照整个屏幕截取
    Sprite ShotScreenWithImage(Image shotFrame , Camera camera)
    {
        //截取整个视图
        Rect rect = new Rect(new Vector2(0, 0), new Vector2(Screen.width, Screen.height));

        tex2d = CaptureCamera(camera, rect);

        return Sprite.Create(tex2d, rect, new Vector2(0.5f, 0.5f));
    }

    //根据特定大小截取摄像机的视图
    Sprite ShotClipWithImage(Image shotFrame, Camera camera)
    {
        Rect rect = new Rect(new Vector2(0, 0), new Vector2(Screen.width, Screen.height));

        tex2d = CaptureCamera(camera, rect);

        // The frame's screen position in the capture camera's own view, whose pixels are cropped.
        Vector2 temp = camera.WorldToScreenPoint(shotFrame.transform.position);

        float aspect = shotFrame.rectTransform.rect.size.x / shotFrame.rectTransform.rect.size.y;

        // The crop is full screen height, with width set by the Image's aspect. On a 1920x1080
        // screen with a 400x300 frame the crop is 1440x1080; a frame wider than the screen takes
        // the full width instead, an 800x300 one 1920x720.
        Vector2 size = new Vector2(Screen.height * aspect, Screen.height);
        if (size.x > Screen.width)
            size = new Vector2(Screen.width, Screen.width / aspect);

        // Moves from the frame's centre to the rect's bottom-left corner, because Rect starts at
        // its corner.
        temp.x = temp.x - size.x / 2;

        temp.y = temp.y - size.y / 2;

        Rect rect2 = new Rect(temp, size);

        return Sprite.Create(tex2d, rect2, new Vector2(0.5f, 0.5f));
    }

    //截取摄像机指定区域的视图并，生成贴图
    Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        //设置原始渲染texture
        RenderTexture temp = new RenderTexture((int)rect.width, (int)rect.height, 0);

        camera.targetTexture = temp;

        camera.Render();

        //设置为摄像机正在渲染的texture
        RenderTexture.active = temp;

        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);

        //进行读取
        screenShot.ReadPixels(rect, 0, 0);

        screenShot.Apply();

        //恢复原始渲染texture
        camera.targetTexture = null;

        RenderTexture.active = null;

        //清除缓存
        Destroy(temp);

        return screenShot;
    }
    #endregion
}
