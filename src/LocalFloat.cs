/*
 * Bobs the object along X or Y around the local position captured in Start, following the cosine
 * of an angle that grows by perRadian per second. With isLocal set, it moves along the object's
 * own up or right axis instead of changing one coordinate.
 */
using UnityEngine;

public class LocalFloat : MonoBehaviour {

	public bool isInverse;	//反向？
	public enum Aixs{
		X,
		Y
	}

	public Aixs aixs = Aixs.Y;
	private float radian = 0;
	private int inverse = 1;
	public float perRadian = 0.03f;
	public float radius = 0.8f;

	public bool isLocal;
	Vector3 oldPos;


	// 当脚本初始化的时候调用  
	void Start () {
		oldPos = transform.localPosition;
		if(isInverse){
			inverse = -1;
		}
		
	}  
	  
	void Update () {
		Floating();
	}

	void Floating()  
	{  

		radian += perRadian * Time.deltaTime;

		// cos(0) is 1, so on the first frame the object sits radius away from its start, for
		// example 0.8 up with the defaults; isInverse flips the direction.
		float offset = Mathf.Cos(radian) * radius;
		Vector3 pos = transform.localPosition;

		if (aixs == Aixs.Y) {	//Y上波动轨迹
			if(!isLocal)
				pos.y = oldPos.y + offset * inverse;
			else
				pos = oldPos + transform.up * offset * inverse;
		}else{	//X上波动轨迹
			if(!isLocal)
				pos.x = oldPos.x + offset * inverse;
			else
				pos = oldPos + transform.right * offset * inverse;
		}
		transform.localPosition = pos;
		
	}  
}
