/*
 * Moves a bubble upward each frame and gives oxygen and plays a sound when a ShipMoving object
 * touches it. It calls an optional callback whenever it is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleBehaviour : MonoBehaviour {

    /// <summary>
    /// Stays zero until SetSpeed is called, so the bubble does not rise.
    /// </summary>
    float speed;
    bool initEffectPlaying = false;
    Transform defaultParent;
    Action deathCallback;
    void Start()
    {
    }

    void Update()
    {
        if(!initEffectPlaying) {
            transform.position += Vector3.up * speed * Time.deltaTime;
        }
    }

    public void SetSpeed(float speed) {
        this.speed = speed;
    }

    void OnTriggerEnter(Collider other) {
        if(other.GetComponent<ShipMoving>() != null) {
            GameStates.Instance.AddOxygen(GameGlobalParams.OxygenFromBubble, true);
            // Destroy takes effect at the end of the frame, so the sound call below still runs.
            Destroy(this.gameObject);
            SoundManager.Instance.PlayBubblePickUp();
		}
    }
    public void SetSpawnPosition(Vector3 pos) {
        transform.position = pos;
    }
    public void PlayInitEffect() {
        StartCoroutine(initEffect());
    }
    /// <summary>
    /// For 0.5 s the bubble moves with the camera while rising, then stops rising for 0.5 s, then
    /// returns to its former parent.
    /// </summary>
    IEnumerator initEffect() {
        defaultParent = transform.parent;
        transform.SetParent(Camera.main.transform);
        yield return new WaitForSeconds(0.5f);
        initEffectPlaying = true;
        yield return new WaitForSeconds(0.5f);
        initEffectPlaying = false;
        transform.SetParent(defaultParent);
    }
    public void SetDeathCallback(Action action) {
        deathCallback = action;
    }
    private void OnDestroy() {
        // Runs on every destruction, whether from a pickup or not.
        if (deathCallback == null) return;
        deathCallback();
    }
}
