/*
 * Exposes the scene's single AudioListener through a static instance. Awake throws when a second
 * instance appears or when the object has no AudioListener.
 */
using UnityEngine;

public class MainAudioListener : MonoBehaviour {
  public static MainAudioListener Instance { get; private set; }

  AudioListener al;

  void Awake() {
    if (Instance != null) {
      throw new System.Exception();
    }
    Instance = this;

    al = GetComponent<AudioListener>();

    if (al == null) {
      throw new System.Exception();
    }
  }

	void Start () {
    
	}
	
	void Update () {
	
	}

   
  
  public void DeactivateAudio() {
    al.enabled = false;
  }

  public void ActivateAudio() {
    al.enabled = true;
  }

}
