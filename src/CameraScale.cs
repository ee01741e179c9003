/*
 * Zooms a camera onto lookPoint and back with DOTween. Activied records the camera's position and
 * orthographic size, then tweens to lookPoint and orthoSize over dt seconds; UnActivied tweens
 * back to the recorded values. The isActivie flag makes a repeated call in the same state start
 * nothing, and each switch first stops the other coroutine.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CameraScale : MonoBehaviour {

	public float orthoSize = 3f;
	public float dt = 1f;
	public Transform lookPoint;
	Camera _camera;
	Vector3 opos;
	float oSize; 

	bool isActivie = false;
	DG.Tweening.Tweener twMove;
	DG.Tweening.Tweener twSize;

	void Start(){

		_camera = GetComponent<Camera>();

		if(_camera == null)
			_camera = Camera.main;
		

		if(lookPoint == null){
			lookPoint = transform;
		}

		GameObject mapObj = GameObject.Find ("Game");

		if (mapObj != null) {
			//此处是重点，不然比例脚本会竞争。
			mapObj.GetComponent<Native2DLayerScaler> ().enabled = false;	
		}

	}

	public void Activied(){
		if(!isActivie){
			StopAllCoroutines();
			StartCoroutine( DoAction());
		}
		isActivie = true;
	}

	public void UnActivied(){
		if(isActivie){
			StopAllCoroutines();
			StartCoroutine(DoReAction());
		}
		isActivie = false;
	}

	IEnumerator  DoAction(){
		if(twMove != null){
			// Kill(true) completes a running tween first, so an unfinished return snaps to the
			// original view before that view is recorded again.
			twMove.Kill(true);
		}
		if(twSize != null)
			twSize.Kill(true);
		opos = _camera.transform.position;
		oSize = _camera.orthographicSize;

		Vector3 vec3 = lookPoint.position;
		// Takes z from this object rather than from lookPoint, so only x and y follow the target.
		vec3.z = transform.position.z;
		twMove = _camera.transform.DOMove(vec3, dt);
		twSize = _camera.DOOrthoSize(orthoSize, dt);
		yield return twSize.WaitForCompletion();
		twMove = null;
		twSize = null;
	}


	IEnumerator DoReAction(){
		if(twMove != null){
			twMove.Kill(true);
		}
		if(twSize != null)
			twSize.Kill(true);
		
		twMove = _camera.transform.DOMove(opos, dt);
		twSize = _camera.DOOrthoSize(oSize, dt);
		
		yield return twSize.WaitForCompletion();
		twMove = null;
		twSize = null;
	}
}
