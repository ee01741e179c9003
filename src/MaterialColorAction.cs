using UnityEngine;

/// <summary>
/// 用于存储一个材质的动画 , 如 NGUI 目标描边颜色在 目标颜色 和 现有颜色 两个颜色中选择渐变
/// </summary>
public class MaterialAction : MonoBehaviour
{
    public Material material;
    public string nameStr;
}

public class MaterialColorAction : MaterialAction
{
    public bool isFade;
    public Color srcColor;
    public Color dstColor;
    public float speed = 1.0f;
    private float _t;
    private int dir = 1;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        FadeAction();
    }

    void FadeAction()
    {

        if (isFade)
        {
            // _t is clamped to 0..1 and reverses at each end; at speed 1 a full src→dst→src cycle
            // takes about 2 s.
            _t += Time.deltaTime * dir * speed;
            if (_t > 1)
            {
                dir = -1;
                _t = 1;
            }
            else
                if (_t < 0)
                {
                    dir = 1;
                    _t = 0;
                }

            Color color = Color.Lerp(srcColor, dstColor, _t);
            // Writes the fixed property "_OutlineColor".
            material.SetColor("_OutlineColor", color);

        }
    }
}
