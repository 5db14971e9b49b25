/*
 * When enabled, marks bath type t2 as current in DebuggingState and publishes this object's
 * engines array there, replacing any earlier one.
 */
using UnityEngine;

public class DBG_BathBeh2 : MonoBehaviour {

	[SerializeField]
	private GameObject[] engines;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable( ){
		DebuggingState.CurrentBathType = DebuggingState.BathType.t2;
		DebuggingState.Engines = engines;
	}
}
