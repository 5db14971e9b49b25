/*
 * Plays a one-shot halo: over 0.65 seconds the object grows from zero to its authored scale while
 * the sprite fades out, then the object destroys itself.
 */
using UnityEngine;
using System.Collections;


public class laserHaloBehavior : MonoBehaviour {
	public SpriteRenderer render;
	Vector3 defaultScale;

	void Start () {
		defaultScale = transform.localScale;
		transform.localScale = Vector3.zero;
		StartCoroutine (animate());
	}

	void Update () {
	
	}

	System.Collections.IEnumerator animate() {
		float duration = 0.65f;
		float startTime = Time.time;
	
		float current = 0f;
		
		while(current < duration) {
			float c = current / duration;
			var col = render.color;
			col.a = 1f - c;
			render.color = col;
			transform.localScale = defaultScale * c;
			yield return new WaitForEndOfFrame();
			// Elapsed time is measured from startTime, so at 0.325 s the halo is half size with
			// alpha 0.5.
			current = Time.time - startTime;
		}
		Destroy(gameObject);
	}
}
