/*
 * Keeps a gold line near the camera's height and notifies listeners when the hero reaches its x.
 * Every half second, if the line is more than 5.78 units above or below the camera, it shifts
 * 9.7999 units toward it; on every frame in which the hero's x is at or past the line's, all
 * listeners run. SetHeroTransform must be called before the first Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoldLineBehaviour : MonoBehaviour {
    
    private List<Action> heroIntersectListeners;    
    private Transform mainCamera;
    public int CoinsPerIntersect;
    float timeTicks = 1;
    private const float lineOffsetStep = 9.7999f; //sync with camera offset
    private float level;
    private Transform heroTransform;

    public float Level {
        get => level;
        set => level = value;
    }

    public void SetHeroTransform(Transform t) {
        heroTransform = t;
    }

    void Awake() {
        heroIntersectListeners = new List<Action>();        
        mainCamera = Camera.main.transform;
    }

    void Start() {
        
    }

    /// <summary>
    /// Restarting the schedule from now keeps an old timeTicks from triggering checks on
    /// consecutive frames after the line has been disabled.
    /// </summary>
    void OnEnable() {        
        timeTicks = Time.time;
    }

    void Update() {
        if (Time.time > timeTicks) {
            timeTicks += 0.5f; //half seek is enough
            // Example: line at y 20 and camera at y 12 differ by 8, more than 5.78, so the line
            // moves down to y 10.2001.
            if (Mathf.Abs(gameObject.transform.position.y - mainCamera.transform.position.y) > 5.78f) {
                if (gameObject.transform.position.y > mainCamera.transform.position.y) {
                    gameObject.transform.position += Vector3.down * lineOffsetStep;
                }
                else {
                    gameObject.transform.position += Vector3.up * lineOffsetStep;
                }
            }
        }
        if (heroTransform.position.x >= gameObject.transform.position.x) {
            this.onIntersect();
        }
    }

    /// <summary>
    /// Returns this so calls can be chained; listeners stay registered until
    /// ClearHeroIntersectListeners.
    /// </summary>
    public GoldLineBehaviour AddHeroIntersectListener(Action f) {
        heroIntersectListeners.Add(f);
        return this;
    }

    public GoldLineBehaviour ClearHeroIntersectListeners() {
        heroIntersectListeners.Clear();
        return this;
    }

    private void onIntersect() {
        heroIntersectListeners.ForEach((Action f) => {
            f();
        });
    }
}
