/*
 * Frees memory on request through a static instance set in Awake. ClearSceneAction queues a
 * callback and starts ClearAction. ClearAction clears PreloadingData, logs every loaded material
 * and texture, unloads unused assets, waits one second, runs the garbage collector twice around
 * pending finalizers and then fires the queued callbacks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class ClearScene : MonoBehaviour {

	
	static  ClearScene instance;
	UnityAction onComplete;

	void Awake(){
		instance = this;
	}

	void ClearData(){
		StartCoroutine (ClearAction ());
	}

	static public void ClearSceneAction(UnityAction onComplete){
		if(instance != null){
			// Callbacks combine, so two requests made before the first run ends are both answered
			// by that run, and the later run finds none left.
			instance.onComplete += onComplete;
			instance.ClearData();
		}else{
			Debug.Log("add call fail");
		}

	}

	IEnumerator ClearAction(){

		PreloadingData.ClearAll();

		Object[] materials = Resources.FindObjectsOfTypeAll(typeof(Material));
		for(var i = 0 ; i < materials.Length ; i++) {
			Debug.Log("Clear Material name == " + materials[i].name);
			materials[i] = null;
		}
		Debug.Log("===**********************========  Clear Material lenght- " + materials.Length);

		Object[] textures = Resources.FindObjectsOfTypeAll(typeof(Texture));
		for(var i = 0 ; i < textures.Length ; i++) {
			Debug.Log("Clear Texture name == " + textures[i].name);
			textures[i] = null;
		}
		Debug.Log("===**********************======== Clear Texture lenght " + textures.Length);

		Resources.UnloadUnusedAssets();
		textures = Resources.FindObjectsOfTypeAll(typeof(Texture));
		yield return new WaitForSeconds(1.0f);
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();

		// Cleared before invoking, so a callback that requests another clear queues onto a fresh
		// delegate.
		UnityAction call = onComplete;
		onComplete = null;
		if(call != null)
			call();
	}

	void OnDestroy(){
		instance = null;
	}
}
