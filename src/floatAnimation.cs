/*
 * Pulses the object by adding a sine of amplitude value and rate freq to its starting x and y
 * scale.
 */
using UnityEngine;

public class floatAnimation : MonoBehaviour {
	public float value;
	public float freq;

	Vector3 defaultScale;

	// Use this for initialization
	void Start () {
		defaultScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		float ch = Mathf.Sin (Time.time * freq) * value;
		transform.localScale = defaultScale + new Vector3 (ch, ch, 0f);
	}
}
