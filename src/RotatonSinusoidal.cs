/*
 * Swings the local rotation around its starting angles by amplitudes times a sine. It uses
 * unscaled time, so it keeps moving when Time.timeScale is 0.
 */
using UnityEngine;

public class RotatonSinusoidal : MonoBehaviour {
  [SerializeField]
  private Vector3 amplitudes;

  [SerializeField]
  private float freq;

  private Vector3 defaultEulers;
  private float startTime;

  void Start () {
    defaultEulers = transform.localEulerAngles;
  }

  void OnEnable() {
    startTime = Time.unscaledTime;
  }

	void Update () {
    transform.localEulerAngles = amplitudes * Mathf.Sin((Time.unscaledTime - startTime) * freq) + defaultEulers;

	}
}
