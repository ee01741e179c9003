/*
 * Pulses the object's x and y scale around the scale captured in Start, stepping once per frame in
 * Update while isActive is set. OnEnable turns the pulse on, and OnDisable turns it off and
 * restores the captured scale.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

[SerializeField]
public class BreathingScale : MonoBehaviour{

	public bool isActive = true;
	int dir = 1;
	public bool singleDir;
	public float range;
	public float rate;
	Vector3 SrcScale;
	float timer;

	DG.Tweening.Tweener currTween;

	void Start(){
		SrcScale = transform.localScale;
	}

	protected IEnumerator ScaleAction(){
		while(isActive){
			currTween = transform.DOScale(SrcScale + new Vector3(dir * range, dir * range), rate);
			yield return currTween.WaitForCompletion();
			dir *= -1;
		}
	}

	public void UnActive(){
		isActive = false;
		if(currTween != null){
			currTween.Kill();
			currTween = null;
		}
	}

	public void Update(){
		Breathing();
	}

	public void OnEnable(){
		isActive = true;
	}

	public void OnDisable(){
		isActive = false;
		transform.localScale = SrcScale;
	}

	public void Breathing(){
		if(isActive){
			if(transform.localScale.x > SrcScale.x + range){
				dir = -1;
			}else if(singleDir && transform.localScale.x < SrcScale.x){
				dir = 1;
			}else if(transform.localScale.x < SrcScale.x - range){
				dir = 1;
			}
			// Example: with source x 1, range 0.1 and rate 10, the scale grows 0.1 per second
			// until x passes 1.1. It then shrinks until it drops below 0.9, or below 1 when
			// singleDir is set.
			float delta = dir *  Time.deltaTime * rate / 100;
			transform.localScale += new Vector3(delta, delta);
		}
	}

}
