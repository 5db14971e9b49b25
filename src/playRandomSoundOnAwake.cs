/*
 * At Start, plays one clip chosen at random from clips on the attached AudioSource. It does
 * nothing when there is no source or no clip.
 */
using UnityEngine;

public class playRandomSoundOnAwake : MonoBehaviour {
	public AudioClip[] clips;

	void Start () {
		playRocketExplosion ();
	}
	
	void Update () {
	
	}

	public void playRocketExplosion () {
		var source = GetComponent<AudioSource> ();
		if (source != null && clips.Length > 0) {
			source.PlayOneShot (clips [UnityEngine.Random.Range (0, clips.Length)]);
		}
	}
}
