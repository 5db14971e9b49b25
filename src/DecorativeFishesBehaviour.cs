/*
 * Moves the object along its own negative right axis at a serialized speed every frame, so its
 * rotation sets the swimming direction.
 */
using UnityEngine;

public class DecorativeFishesBehaviour : MonoBehaviour {

	[SerializeField]
	private float speed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += (-transform.right) * speed * Time.deltaTime;
	}
}
