/*
 * Scales a target transform between zero and one in answer to hover, Show and Hide calls and a
 * narrowing message. Start picks the target and collapses it to zero. With isLerpScale set, each
 * Show or Hide moves the scale one rate step through a tween, firing events before the tween
 * starts and again on reaching either end; otherwise Show and Hide tween straight to full or zero
 * size. isScaling, isMin and isMax gate the steps, so only one tween runs at a time and no step
 * passes an end.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class Box2DTiggerScale : TiggerCharacter {
	
	public float tweenTime = 0.4f;
	public bool childIsTarget;
	public Transform Target;
	[Range(0, 1)]
	public float rate;
	public TiggerCharacterTag NarrowTag;
	public bool isLerpScale;

	bool isScaling;

	protected bool isMax;
	protected bool isMin;

	public UnityEvent onValueAdd;
	public UnityEvent onValueSub;
	public UnityEvent onScaleMin;
	public UnityEvent onScaleMax;

	public UnityAction<bool> OnValueChange;

	public override void ProcessEvent(MsgBase tmpMsg){
		TiggerCharacterMsgBase msg = tmpMsg as TiggerCharacterMsgBase;
		// Any trigger message that names this object and carries NarrowTag shrinks the target by
		// one step and never reaches the base handler.
		if(msg != null && msg.name == gameObject.name && msg.tTag == NarrowTag){
			LerpScale_Narrow();
		}else{
			base.ProcessEvent (tmpMsg);
		}
	}


	protected new void Start(){

		base.Start ();

		if(Target == null){
			if(childIsTarget){
				Target = transform.GetChild(0);
			}else{
				Target = transform;
			}
		}


		// Z stays at 1 here, but the lerp steps set all three axes to the same value.
		Target.localScale = new Vector3(0f, 0f, 1f);

		isMin = true;
	}

	public void Show(){
		if (isLerpScale) {
			LerpScale_Enlarge ();
		} else {
			Target.DOScale(new Vector3(1f, 1f, 1f), tweenTime);
		}
	}

	public void Hide(){
		if (isLerpScale) {
			LerpScale_Narrow ();
		} else {
			Target.DOScale(new Vector3(0f, 0f, 1f), tweenTime);
		}
		
	}

	protected override void OnCharacterHover(MsgBase msg){
		TiggerCharacter_OnHoverMsg onDrag = msg as TiggerCharacter_OnHoverMsg;
		if (onDrag.tTag == tiggerTag) {
			Show ();
		} else {
			Hide ();
		}
	}

	protected void LerpScale_Enlarge(){
		if (isScaling || isMax)
			return;
		isMin = false;
		Vector3 currScale = Target.localScale;
		if (currScale.x < Vector3.one.x) {
			isScaling = true;
			// Example with rate 0.3: the scale goes 0 → 0.3 → 0.6 → 0.9 → 1, with the last step
			// clamped by Mathf.Min. isMax is set in the completion callback once x reaches 1.
			float targetScale = Mathf.Min (1, currScale.x + rate);
			if(OnValueChange != null) OnValueChange (true);
			if(onValueAdd != null) onValueAdd.Invoke();
			Target.DOScale (new Vector3 (targetScale, targetScale, targetScale), tweenTime).OnComplete(()=>{
				isScaling = false;
				if(Target.localScale.x >= 1.0f){
					isMax = true;
					if(onScaleMax != null)	onScaleMax.Invoke();
					Target.localScale = Vector3.one;
				}
			});
		}
	} 

	protected void LerpScale_Narrow(){
		if (isScaling || isMin)
			return;
		isMax = false;
		Vector3 currScale = Target.localScale;
		if (currScale.x > Vector3.zero.x) {
			isScaling = true;
			float targetScale = Mathf.Max (0, currScale.x - rate);
			if(OnValueChange != null) OnValueChange (false);
			if(onValueSub != null) onValueSub.Invoke();
			Target.DOScale (new Vector3 (targetScale, targetScale, targetScale), tweenTime).OnComplete (()=>{
				isScaling = false;
				if(Target.localScale.x <= 0.001f){
					isMin = true;
					if(onScaleMin != null) onScaleMin.Invoke();
					Target.localScale = Vector3.zero;
				}
			});
		}
	}

}
