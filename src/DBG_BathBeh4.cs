/*
 * When enabled, sets DebuggingState's current bath type to t4 and leaves Engines as it was.
 */
using UnityEngine;

public class DBG_BathBeh4 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable( ){
		DebuggingState.CurrentBathType = DebuggingState.BathType.t4;
	}
}
