/*
 * When enabled, marks bath type t1 as current in DebuggingState and publishes this object's
 * engines array there, replacing any earlier one.
 */
using UnityEngine;

public class DBG_BathBeh1 : MonoBehaviour {

	[SerializeField]
	private GameObject[] engines;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable( ){
		DebuggingState.CurrentBathType = DebuggingState.BathType.t1;
		DebuggingState.Engines = engines;
	}
}
