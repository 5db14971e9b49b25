/*
 * Plays a best-score pop effect. The label is hidden at start. The effect grows it from 0.1 to 1.6
 * times its scale over 0.35 seconds, then eases it from about 1.3 times back to its normal scale
 * over 0.0875 seconds. The timing uses scaled time, so the effect stalls while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGameScreen : MonoBehaviour
{
    [SerializeField]
    private RectTransform bestScoreLabel;

    void Start ()
    {
        bestScoreLabel.gameObject.SetActive(false);
    }
    void Update ()
    {
	
	}

    public void StartBestScoreEffect()
    {
        StartCoroutine(bestScoreEffect());
    }

    IEnumerator bestScoreEffect()
    {
        float time = 0, duration = 0.35f;
        // The label's current scale becomes the rest scale that the effect ends on.
        Vector3 defaultScale = bestScoreLabel.localScale;
        bestScoreLabel.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        bestScoreLabel.gameObject.SetActive(true);
        while (time < duration)
        {
            // Time advances before the yield, so the first written scale already reflects one
            // frame of progress.
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            bestScoreLabel.localScale = (time / duration) * defaultScale * 1.6f;
        }
        bestScoreLabel.localScale = defaultScale * 1.6f;

        time = 0;
        // The settle phase lasts a quarter of the grow phase: 0.35 / 4 = 0.0875 seconds.
        duration /= 4;
        while (time < duration)
        {
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            bestScoreLabel.localScale = defaultScale + (1.0f - time / duration) * defaultScale * 0.3f;
        }
        bestScoreLabel.localScale = defaultScale;
    }

    public void DisableBestScoreLabel()
    {
        bestScoreLabel.gameObject.SetActive(false);
    }
}
