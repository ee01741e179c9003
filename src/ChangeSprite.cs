/*
 * Change swaps this object's SpriteRenderer sprite for changeSprite; Start records the sprite the
 * renderer began with.
 */
using UnityEngine;

public class ChangeSprite : MonoBehaviour {
	public Sprite changeSprite;
	Sprite oSp;
	void Start(){
		oSp = GetComponent<SpriteRenderer>().sprite;
	}

	public void Change(){
		GetComponent<SpriteRenderer>().sprite = changeSprite;
	}
}
