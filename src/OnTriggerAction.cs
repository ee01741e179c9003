/*
 * Relays 2D trigger enter, stay and exit callbacks to inspector events, but only for colliders
 * whose tag equals this component's tag field. Each callback fires a parameterless event and one
 * that receives the other collider.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class OnTriggerAction : MonoBehaviour {

	/// <summary>
	/// Hides Component.tag; the comparisons use this field, not the GameObject's tag.
	/// </summary>
	public new string tag;

	public UnityEvent onTriggerEndter;
	public UnityEvent onTriggerExit;
	public UnityEvent onTriggerStay;

	public OnTriggerEvent_BackCollider2D onTriggerEnter_collidel = new OnTriggerEvent_BackCollider2D();
	public OnTriggerEvent_BackCollider2D onTriggerExit_collidel = new OnTriggerEvent_BackCollider2D();
	public OnTriggerEvent_BackCollider2D onTriggerStay_collidel = new OnTriggerEvent_BackCollider2D();

	void OnTriggerEnter2D(Collider2D other) {
		if (tag == other.tag) {
			if (onTriggerEndter != null) onTriggerEndter.Invoke ();
			if (onTriggerEnter_collidel != null) onTriggerEnter_collidel.Invoke (other);
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (tag == other.tag) {
			if (onTriggerExit != null) onTriggerExit.Invoke ();
			if (onTriggerExit_collidel != null) onTriggerExit_collidel.Invoke (other); 
		}
	}

	void OnTriggerStay2D(Collider2D other) {
		if (tag == other.tag) {
			if (onTriggerStay != null) onTriggerStay.Invoke ();
			if(onTriggerStay_collidel != null) onTriggerStay_collidel.Invoke(other);
		}
	}

}

/// <summary>
/// A concrete subclass lets Unity serialize UnityEvent&lt;Collider2D&gt; and show it in the
/// Inspector.
/// </summary>
public class OnTriggerEvent_BackCollider2D : UnityEvent<Collider2D>{
}
