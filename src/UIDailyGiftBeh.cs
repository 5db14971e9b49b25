/*
 * Pops a reward icon into view. ActivateCount sets the count label, saves the current scale,
 * zeroes it and enables the object. OnEnable then runs a coroutine that grows the icon from 0 to
 * 1.2 times the saved scale over 0.4 seconds and settles it back to 1 times over 0.16 seconds. The
 * coroutine uses unscaled time, so it also plays while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyGiftBeh : MonoBehaviour
{
    [SerializeField]
    private Text countLabel;

    private Vector3 defaultScale;

    void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    public void ActivateCount(int count)
    {
        if(countLabel != null)
        {
            countLabel.text = count.ToString();
        }

        // The scale must be saved before SetActive(true), because OnEnable starts the coroutine
        // that reads defaultScale right away.
        defaultScale = gameObject.transform.localScale;
        gameObject.transform.localScale = Vector3.zero;
        gameObject.SetActive(true);
    }

    void OnEnable()
    {
        StartCoroutine(startEffect());
    }

    private IEnumerator startEffect()
    {
        float time = 0;
        float duration = 0.4f;
        while (time < duration)
        {
            // Example: at 0.2 seconds the scale is 0.5 × 1.2 = 0.6 of the saved scale.
            gameObject.transform.localScale = (time / duration) * defaultScale * 1.2f;
            time += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }

        gameObject.transform.localScale = defaultScale * 1.2f;

        time = 0;
        duration = 0.16f;
        while (time < duration)
        {
            gameObject.transform.localScale = Vector3.Lerp(defaultScale * 1.2f, defaultScale, time / duration);
            time += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }

        gameObject.transform.localScale = defaultScale;
    }
}
