/*
 * Restores the saved sound setting at Start and keeps the switch graphics in step with
 * SoundManager. A stored 1 turns sound on and any other value turns it off, while a missing key is
 * written as 1 without calling either handler.
 */
using UnityEngine;

public class soundSwicthControl : MonoBehaviour {
	public SoundManager soundManager;
	public GameObject switchOn;
	public GameObject switchOff;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("sound")) {
			if(PlayerPrefs.GetInt("sound") == 1) {
				// sound on
				onSoundOn();
			}
			else {
				// sound off
				onSoundOff();
			}
		}
		else {
			PlayerPrefs.SetInt("sound",1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void onSoundOn () {
		soundManager.switchSoundOn();
		// While sound is on, switchOff is shown and switchOn hidden; onSoundOff does the reverse.
		switchOff.SetActive (true);
		switchOn.SetActive (false);
	}
	
	public void onSoundOff () {
		soundManager.switchSoundOff();
		switchOff.SetActive (false);
		switchOn.SetActive (true);
	}
}
