/*
 * Single-instance sound player. Each play method fires one clip through the AudioSource fetched in
 * Start, with PlayOneShot, so repeated calls overlap instead of cutting each other off. The sound
 * switches change the global AudioListener.volume and store "sound" as 0 or 1 in PlayerPrefs.
 * DelayedCoinSoundPlay plays the coin clip after a delay through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }
    /// <summary>
    /// Assigned in Start; a play call before then finds it null.
    /// </summary>
    AudioSource source;
    public AudioClip pickUp;
    public AudioClip click;
    public AudioClip lasers;
    public AudioClip shield;
    public AudioClip magnet;
    public AudioClip booster;
    [SerializeField]
    private AudioClip bubble;
    [SerializeField]
    private AudioClip coin;
    void Awake()
    {
        if (Instance != null)
        {
            throw new System.Exception();
        }
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void playPickUp()
    {
        source.PlayOneShot(pickUp);
    }
    public void playClick()
    {
        source.PlayOneShot(click);
    }
    public void playLasers()
    {
        source.PlayOneShot(lasers);
    }

    public void playShield()
    {
        source.PlayOneShot(shield);
    }

    public void playMagnet()
    {
        source.PlayOneShot(magnet);
    }
    public void playBooster()
    {
        source.PlayOneShot(booster);
    }
    public void switchSoundOff()
    {
        // AudioListener.volume mutes or restores all audio at once, not just this source.
        AudioListener.volume = 0;
        PlayerPrefs.SetInt("sound", 0);
    }

    public void switchSoundOn()
    {
        AudioListener.volume = 1;
        PlayerPrefs.SetInt("sound", 1);
    }

    #region bubblesounds
    public void PlayBubblePickUp()
    {
        source.PlayOneShot(bubble);
    }
    #endregion

    #region coinsounds
    public void PlayCoinPickUp()
    {
        source.PlayOneShot(coin);
    }

    public void DelayedCoinSoundPlay(float delay)
    {
        // The coroutine runs on this object and waits in scaled time, so a timeScale of 0 holds
        // the sound back.
        StartCoroutine(delayedMethodInvoke(PlayCoinPickUp, delay));
    }

    /// <summary>
    /// Waits delay seconds, then invokes f once.
    /// </summary>
    private IEnumerator delayedMethodInvoke(System.Action f, float delay)
    {
        yield return new WaitForSeconds(delay);
        f();
    }
    #endregion


}
