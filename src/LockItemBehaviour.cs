/*
 * Offers a public method that destroys this component's whole GameObject.
 */
using UnityEngine;

public class LockItemBehaviour : MonoBehaviour {
	
    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
