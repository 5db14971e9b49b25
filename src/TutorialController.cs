/*
 * Runs the tutorial as one coroutine. After a 3-second wait it shows the oxygen tip, then a tip
 * placed on a rocket found on screen, then one placed on a bubble, then a final ocean tip. Each
 * tip sets the time scale to 0 and fades in a dark background, and the coroutine waits until the
 * tip's continue button clears activeTip. That button restores the time scale and hides the
 * background. Closing the ocean tip marks the tutorial as completed and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    [SerializeField]
    private Image backgr;
    [SerializeField]
    private TutorialTipBehaviour oxygenTip;
    [SerializeField]
    private TutorialTipBehaviour sharksTip;
    [SerializeField]
    private TutorialTipBehaviour coinsTip;
    [SerializeField]
    private TutorialTipBehaviour bubblesTip;
    [SerializeField]
    private TutorialTipBehaviour oceanTip;

    /// <summary>
    /// Maps each enum value to its serialized tip. It is built in Awake, so ActivateTip is valid
    /// only after Awake has run.
    /// </summary>
    private Dictionary<TipName, TutorialTipBehaviour> tips;
    /// <summary>
    /// Holds the time scale from just before the current tip paused the game. The continue handler
    /// restores this value.
    /// </summary>
    private float defaultTimeScale;
    /// <summary>
    /// Holds the background's alpha from the scene. Fade-ins stop at this value.
    /// </summary>
    private float defaultBackAlpha;
    /// <summary>
    /// Stays non-null while a tip is showing. The lifecycle coroutine polls this field to know when
    /// the player has dismissed the tip.
    /// </summary>
    private TutorialTipBehaviour activeTip;

    public enum TipName
    {
        oxygenTip = 0,
        sharksTip,
        coinsTip,
        bubblesTip,
        oceanTip,
    }

    /// <summary>
    /// Holds the background fade that is running, so a new fade can stop it before starting.
    /// </summary>
    private Coroutine backAlphaChangeCorout; 

    void Awake()
    {
        backgr.gameObject.SetActive(false);
        defaultTimeScale = Time.timeScale;
        tips = new Dictionary<TipName, TutorialTipBehaviour>() {
                { TipName.oxygenTip, oxygenTip },
                { TipName.sharksTip, sharksTip },
                { TipName.coinsTip, coinsTip },
                { TipName.bubblesTip, bubblesTip },
                { TipName.oceanTip, oceanTip }
            };
        foreach (var tip in tips)
        {
            tip.Value.gameObject.SetActive(false);
            // A single shared handler serves every tip, and the tip passes itself in as self. The
            // handler runs on unscaled input, so it still works while the time scale is 0.
            tip.Value.AddContinueButtonListener((TutorialTipBehaviour self) =>
            {

                setBackgroundActive(false);
                self.PlayDisableAnimation();
                Time.timeScale = defaultTimeScale;
                activeTip = null;

                // The ocean tip is the last one shown. The 2-second delay before destruction lets
                // the background fade-out coroutine on this object finish.
                if (self == oceanTip)
                {
                    MyPlayerPrefs.SetTutorialCompleted();
                    Destroy(gameObject, 2f);
                }
            });
        }
    }

    void Start ()
    {
        // The background's alpha is read here rather than in Awake. Its GameObject is already
        // inactive by this point, but the color is still readable.
        defaultBackAlpha = backgr.color.a;
        StartCoroutine(tutorialLifeCycle());
    }

    private IEnumerator tutorialLifeCycle()
    {
        // This wait uses scaled time, so it runs only while the game is unpaused.
        yield return new WaitForSeconds(3f);

        ActivateTip(TutorialController.TipName.oxygenTip);

        // WaitForEndOfFrame is independent of the time scale, so this loop keeps polling while the
        // game is paused at scale 0.
        while (activeTip != null)
        {
            yield return new WaitForEndOfFrame();
        }

        // Example on a 1920x1080 screen: the rectangle starts at (96, 83.16) and is 1113.6 by
        // 851.04 pixels. That covers 5%–63% of the width and 7.7%–86.5% of the height.
        float x = 0.05f * Screen.width;
        float y = 0.077f * Screen.height;
        Rect screenRectForSharkDetection = new Rect(x, y, Screen.width * 0.63f - x, Screen.height * 0.865f - y);
        
        Vector3? sharkPos = RocketSpawner.Instance.GetRocketPosInScreenRect(screenRectForSharkDetection);
        // If no rocket is inside the rectangle, the check runs again every 30 frames. The tutorial
        // waits here with no timeout.
        while (sharkPos == null)
        {
            for (int i = 0; i < 30; i++)
                yield return new WaitForEndOfFrame();
                
            sharkPos = RocketSpawner.Instance.GetRocketPosInScreenRect(screenRectForSharkDetection);
        }
        // The tip is moved onto the rocket's position before it is shown.
        sharksTip.transform.position = sharkPos.Value;
        ActivateTip(TutorialController.TipName.sharksTip);

        while (activeTip != null)
        {
            yield return new WaitForEndOfFrame();
        }

        // Bubbles

        x = (1 - 0.8278f) * Screen.width;
        y = Screen.height * 0.05f;
        // The bubble search rectangle covers about 17%–83% of the width and 5%–76.4% of the
        // height.
        Rect screenRectForBubblesDetection = new Rect(x, y, Screen.width * 0.8278f - x, Screen.height * 0.764f - y);

        Vector3? bubblePos = GameStates.Instance.GetBubblePosInScreenRect(screenRectForBubblesDetection);
        while (bubblePos == null)
        {
            for (int i = 0; i < 30; i++)
                yield return new WaitForEndOfFrame();

            bubblePos = GameStates.Instance.GetBubblePosInScreenRect(screenRectForBubblesDetection);
        }
        bubblesTip.transform.position = bubblePos.Value;
        ActivateTip(TutorialController.TipName.bubblesTip);

        while (activeTip != null)
        {
            yield return new WaitForEndOfFrame();
        }
        // The coroutine ends after this tip. Completion and cleanup happen in the continue
        // handler.
        ActivateTip(TutorialController.TipName.oceanTip);
    }

    void Update ()
    {
		
	}

    /// <summary>
    /// Stopping the previous fade first keeps a fade-in and a fade-out from changing alpha at the
    /// same time.
    /// </summary>
    private void setBackgroundActive(bool state)
    {
        if (backAlphaChangeCorout != null)
        {
            StopCoroutine(backAlphaChangeCorout);
        }
        backAlphaChangeCorout = StartCoroutine(backAlphaChange(state));
    }

    IEnumerator backAlphaChange(bool increase)
    {
        // Alpha changes by 3 per second of unscaled time, so it keeps changing while the game is
        // paused.
        float speed = 3;
        if (increase == false)
        {
            while (backgr.color.a > 0)
            {
                yield return new WaitForEndOfFrame();
                Color c = backgr.color;
                c.a -= Time.unscaledDeltaTime * speed;
                backgr.color = c;
            }
            // The loop can overshoot below zero, so alpha is clamped to exactly 0 before the
            // background is hidden.
            Color c_ = backgr.color;
            c_.a = 0;
            backgr.color = c_;

            backgr.gameObject.SetActive(false);
        }
        else
        {
            // The background is activated before the loop so that the fade-in is visible. The
            // final assignment then snaps alpha to the scene value.
            backgr.gameObject.SetActive(true);
            while (backgr.color.a < defaultBackAlpha)
            {
                yield return new WaitForEndOfFrame();
                Color c = backgr.color;
                c.a += Time.unscaledDeltaTime * speed;
                backgr.color = c;
            }
            Color c_ = backgr.color;
            c_.a = defaultBackAlpha;
            backgr.color = c_;
        }
    }

    private void ActivateTip(TipName name)
    {
        setBackgroundActive(true);
        activeTip = tips[name];
        // The current scale is recaptured on every tip, so the continue handler restores whatever
        // scale was in effect just before this tip.
        defaultTimeScale = Time.timeScale;
        // A time scale of 0 freezes scaled time, which pauses gameplay until the tip is dismissed.
        Time.timeScale = 0;
        tips[name].PlayInitAnimation();
    }
}
