/*
 * Keeps a static stack of live BlockLayer instances. Show instantiates a prefab loaded from
 * Resources, and that instance adds itself to the stack in Awake; Remove destroys the newest one.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockLayer : MonoBehaviour {

	static List<BlockLayer> blocks = new List<BlockLayer>();

	void Awake(){
		blocks.Add(this);
	}

	void OnDestroy(){
		blocks.Remove(this);
	}

	public static void Show(string name = "BlockLayer2"){
		Object.Instantiate(Resources.Load<BlockLayer>(name));
	}

	public static void Remove(float delay = 0){
		if(blocks.Count > 0){
			BlockLayer blo = blocks[blocks.Count - 1];
			// Popped before destruction, so a delayed destroy does not stop the next Remove from
			// reaching the layer beneath.
			blocks.RemoveAt(blocks.Count - 1);
			if(delay > 0){
				Object.Destroy(blo.gameObject, delay);
			}else{
				Object.Destroy(blo.gameObject);
			}
		}
	}
}
