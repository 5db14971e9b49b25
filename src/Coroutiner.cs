/*
 * A scene singleton that lets code outside MonoBehaviours start coroutines and stop all of them at
 * once. A second instance throws in Awake.
 */
using UnityEngine;
using System.Collections;

public class Coroutiner : MonoBehaviour {

	public static Coroutiner Instance{ get; private set; }

	void Awake(){
		if (Instance != null) {
			throw new System.Exception();
		}
		Instance = this;
	}

	public void StartCor( IEnumerator ienum ){
		StartCoroutine(ienum);
	}

	public void StopAll()
	{
		StopAllCoroutines();
	}

}
