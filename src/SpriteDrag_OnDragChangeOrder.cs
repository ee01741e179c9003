using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;


/// <summary>
/// 拖拽物体的顺序调节器,拖拽脚本的补充部分
/// </summary>
public class SpriteDrag_OnDragChangeOrder : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	    return;
	}

    // Update is called once per frame
    void Update()
    {
        return;
    }
}
