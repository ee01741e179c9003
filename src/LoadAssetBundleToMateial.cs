/*
 * Puts a texture received from the asset-bundle preloading base into a named material slot. It
 * remembers the slot's previous texture, so OnDisable puts the old one back and OnEnable reapplies
 * the new one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadAssetBundleToMateial : PreLoadingAssetBundleDataBase
{
    public Material targetMateial;
    public string textureNameOnMateial = "_MainTex";
    private Texture srcTex;
    private Texture dstTex;
    public bool showDebugInfo;

    void OnDisable()
    {
        if (targetMateial && srcTex)
            targetMateial.SetTexture(textureNameOnMateial, srcTex);
    }

    void OnEnable()
    {
        if (targetMateial && dstTex)
            targetMateial.SetTexture(textureNameOnMateial, dstTex);

    }

    protected new void Start()
    {
        // With no material assigned, the Renderer's material instance is taken; base.Start runs
        // only if a material was found.
        if (targetMateial == null)
        {
            targetMateial = GetComponent<Renderer>().material;
        }

        if (targetMateial != null)
        base.Start();

    }

    protected override void RecvAsset(object[] vals)
    {
        base.RecvAsset(vals);
        Texture tempTexture = vals[0] as Texture;
        if (tempTexture == null)
        {
            if (showDebugInfo)
                Debug.Log(name + " Texture is null!! type is ---" + vals[0]);
            return;
        }
        
        StartCoroutine(LateChange(.1f, tempTexture));
    }

    IEnumerator LateChange(float dt,Texture tex)
    {
        yield return new WaitForSeconds(dt);
        if (showDebugInfo)
            Debug.Log(srcTex + " - " + targetMateial);

        // srcTex is read at swap time, so it holds whatever was in the slot just before, and
        // OnDisable restores that texture.
        srcTex = targetMateial.GetTexture(textureNameOnMateial);
        targetMateial.SetTexture(textureNameOnMateial, tex);
        dstTex = tex;

        // Message 3152 is sent only after a swap; a null texture returns in RecvAsset before this
        // coroutine starts.
        SendMsg(new MsgBase(3152));
    }
}
