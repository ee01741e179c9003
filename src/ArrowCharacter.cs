/*
 * Shows and hides a child copy of this object's sprite when an arrow message with a matching tag
 * arrives. Start registers IDs 15015 and 15016, hides the object's own SpriteRenderer and picks up
 * a DOTweenAnimation. OnShow and Hide toggle the child and play or pause that animation, and
 * OnDestroy unregisters the same IDs.
 */
using UnityEngine;
using DG.Tweening;


public class ArrowCharacter : CharacterBase {

	public ArrowCharacterTag arrowTag;

	private DOTweenAnimation _animation;
	ushort[] arrowMsgID;

	SpriteRenderer sp;

	GameObject arrow;
	/// <summary>
	/// Built lazily from sp, so it must not be read before Start has run. Sprite, sorting order,
	/// sorting layer and layer are copied once, when the child is created.
	/// </summary>
	protected GameObject Arrow{
		get{
			if(arrow == null){
				arrow = new GameObject("_arrow");
				SpriteRenderer sp_ = arrow.AddComponent<SpriteRenderer>();
				sp_.sprite = sp.sprite;
				sp_.sortingOrder = sp.sortingOrder;
				sp_.sortingLayerName = sp.sortingLayerName;
				arrow.layer = gameObject.layer;
				arrow.transform.SetParent(transform);
				arrow.transform.localScale = Vector3.one;
				arrow.transform.localPosition = Vector3.zero;
				arrow.transform.localRotation = Quaternion.identity;
				arrow.SetActive(false);
			}
			return arrow;
		}
	}

	public override void ProcessEvent(MsgBase tmpMsg){

		base.ProcessEvent (tmpMsg);

		ArrowCharacterMsgBase msg = tmpMsg as ArrowCharacterMsgBase;
		// The base handler has already seen every message; only the arrow actions below are
		// filtered by tag.
		if(msg == null || msg.ArrowTag != arrowTag)
			return;

		switch(tmpMsg.msgID){
		case 15015:
			OnShow();
			break;
		case 15016:
			Hide();
			break;
		}
	}


	void Start(){
		
		arrowMsgID = new ushort[]{
			15015,
			15016
		};
		RegistSelf(this, arrowMsgID);

		sp = GetComponent<SpriteRenderer>();
		sp.enabled = false;
		_animation = GetComponent<DOTweenAnimation>();
	}

	protected virtual void OnShow(){	
		Arrow.SetActive(true);
		if(_animation){
			_animation.DOPlay();
		}
	}

	protected virtual void Hide(){
		Arrow.SetActive(false);
		if(_animation){
			_animation.DOPause();
		}
	}


	protected override void OnDestroy(){
		
		base.OnDestroy ();

		if(arrowMsgID != null){
			UnRegistSelf(this, arrowMsgID);
		}
	}


}
