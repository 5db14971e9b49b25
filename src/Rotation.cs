/*
 * Spins the object each frame by properties degrees per second around each axis.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {
	public Vector3 properties;

	void Start () {
	
	}

	void Update () {
		transform.Rotate (properties * Time.deltaTime);
	}
}
