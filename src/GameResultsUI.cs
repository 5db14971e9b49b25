/*
 * Drives the end-of-run results panel: it shows the final score, time and previous best, animates
 * the run figures into the final score, and offers revival either by spending a stored extra life
 * or by watching a rewarded video. GameStates calls Init once, then on each defeat calls
 * BestScoreCase or UsuallyCase, one of the two revive layouts, and the Set* text methods. Both
 * cases reset the panel through toStartState before starting the score animation. Update counts
 * down a 4.5-second revive window on a progress bar, extra-life counts live in MyPlayerPrefs, and
 * revival itself is handed back to GameStates.Revive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameResultsUI : MonoBehaviour {
        
    public Text scoreText;
    public Text pureScoreText;
    public Text timeText;
	public Text usuallyTitle;
    public Text bestScoreTitle;

    /// <summary>
    /// Rest positions of the two run texts, captured by Init; animateScore moves the texts away
    /// from them and toStartState puts them back.
    /// </summary>
    private Vector3 pureScoreTextPos;
    private Vector3 timeTextPos;

    [SerializeField]
    private GameObject buyExtraLifeBlock;
    [SerializeField]
    private GameObject reviveFromExtraLifeBlock;
    [SerializeField]
    private GameObject reviveFromRewVideoBlock;

    [SerializeField]
    private Button reviveFromExtraLifeButton;   
    [SerializeField]
    private Button reviveFromRewVideoButton;   

    [SerializeField]
    private Button buyExtraLifeButton;
    [SerializeField]
    private Text extraLifesCountLabel;
    [SerializeField]
    private GameObject buyExtraLifeButtonVerticalInner;
    [SerializeField]
    private GameObject buyExtraLifeButtonHorizontalInner;
    [SerializeField]
    private Text bestScoreLabel;
    [SerializeField]
    private Image timeForReviveProgressBar;
    [SerializeField]
    private Button homeButton;
    [SerializeField]
    private GameObject timerForReviveBlock;
    [SerializeField]
    private GameObject loadingIndicatorVideoBlock;
    
    /// <summary>
    /// Seconds since toStartState last reset the panel, accumulated from scaled frame time and
    /// compared against the 4.5-second revive window in Update.
    /// </summary>
    private float timeSinceActivation;

    void Awake () {        
        // The life is taken from the count and saved before Revive is called; with a count of zero
        // the tap only logs and nothing else changes.
        reviveFromExtraLifeButton.onClick.AddListener(() => {
            Debug.Log("reviveFromExtraLifeButton.onClick");
            int extraLifesCount = MyPlayerPrefs.GetExtraLifesCount();
            if (extraLifesCount > 0) {
                extraLifesCount--;
                MyPlayerPrefs.SetExtraLifesCount(extraLifesCount);
                extraLifesCountLabel.text = extraLifesCount.ToString();
                GameStates.Instance.Revive();
            }
            else {
                Debug.Log("Not enough extraLifes");
            }
        });
        // The video path swaps the timer for a loading indicator and locks the button at once, so
        // a second tap cannot request another video; revival happens only inside the callback
        // passed to TryShowRewardedVideo.
        reviveFromRewVideoButton.onClick.AddListener(() => {
            Debug.Log("reviveFromRewVideoButton.onClick");
            loadingIndicatorVideoBlock.SetActive(true);
            timerForReviveBlock.SetActive(false);
            reviveFromRewVideoButton.interactable = false;
            AdsController.Instance.TryShowRewardedVideo(() => {
                // asyncRevive waits one frame and then calls Revive from this component's
                // coroutine, and toStartState's StopAllCoroutines cancels it if the panel is reset
                // first.
                StartCoroutine(asyncRevive());
            });
        });        
        homeButton.onClick.AddListener(() => {
            AdsController.Instance.TryShowInterstitial();
            GameStates.Instance.toMainMenu();
        });
    }
    
    void Start() {
        // Assigned with "=", so this replaces any handler already set on OnRewVideoOpening; once
        // the video opens, the loading indicator gives way to the timer block and the button stays
        // locked.
        AdsController.Instance.OnRewVideoOpening = () => {
            loadingIndicatorVideoBlock.SetActive(false);
            timerForReviveBlock.SetActive(true);
            reviveFromRewVideoButton.interactable = false;
        };
    }
    
    /// <summary>
    /// Must run before the first toStartState or animateScore, because both read these saved
    /// positions; GameStates.Start calls it once after looking up this component.
    /// </summary>
    public void Init() {
        this.pureScoreTextPos = this.pureScoreText.rectTransform.localPosition;
        this.timeTextPos = this.timeText.rectTransform.localPosition;
    }    
    
    /// <summary>
    /// Example: 1.5 s after a reset the bar shows 1 - 1.5/4.5 ≈ 0.67; from 4.5 s on it stays at 0
    /// and the video revive button is disabled.
    /// </summary>
    void Update() {
        timeSinceActivation += Time.deltaTime;
        if (timeSinceActivation < 4.5f) {
            timeForReviveProgressBar.fillAmount = 1 - (timeSinceActivation / 4.5f);
        }
        else {            
            timeForReviveProgressBar.fillAmount = 0;
            reviveFromRewVideoButton.interactable = false;
        }
    }
        
    /// <summary>
    /// Puts the panel in its starting look before each results display: cancels running coroutines,
    /// restores the run texts' positions, full opacity and unit scale, hides the final score,
    /// refreshes the extra-life label, re-enables the video button and restarts the revive window.
    /// </summary>
    private void toStartState () {
        StopAllCoroutines();
        loadingIndicatorVideoBlock.SetActive(false);
        timerForReviveBlock.SetActive(true);

        timeSinceActivation = 0f;
        timeForReviveProgressBar.fillAmount = 1;
        pureScoreText.rectTransform.localPosition = pureScoreTextPos;
        timeText.rectTransform.localPosition = timeTextPos;
        // One color taken from pureScoreText is written to all three texts, so they all end up
        // with its RGB and differ only in alpha.
        Color color = pureScoreText.color;
        color.a = 1;
        pureScoreText.color = color;
        timeText.color = color;
        color.a = 0;
        scoreText.color = color;
        pureScoreText.rectTransform.localScale = new Vector3(1, 1, 1);
        timeText.rectTransform.localScale = new Vector3(1, 1, 1);
        scoreText.rectTransform.localScale = new Vector3(1, 1, 1);
        extraLifesCountLabel.text = MyPlayerPrefs.GetExtraLifesCount().ToString();
        reviveFromRewVideoButton.interactable = true;
    }

    /// <summary>
    /// Best-score layout: the previous-best label is hidden and the final score is drawn at 1.3
    /// times normal size.
    /// </summary>
    public void BestScoreCase(){
        bestScoreLabel.gameObject.SetActive(false);

        toStartState();

        StartCoroutine(animateScore(1.3f));
        scoreText.rectTransform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

        bestScoreTitle.gameObject.SetActive(true);
    }

    public void UsuallyCase() {
        bestScoreLabel.gameObject.SetActive(true);
        // The stored best is rounded and formatted with group separators, e.g. 12345.6 becomes
        // "12,346" under a culture that uses commas.
        bestScoreLabel.text = Mathf.RoundToInt(MyPlayerPrefs.GetBestDistance()).ToString("n0");
        

        toStartState();

        StartCoroutine(animateScore());
        scoreText.rectTransform.localScale = new Vector3(1, 1, 1);
        scoreText.rectTransform.eulerAngles = new Vector3(0, 0, 0);

        bestScoreTitle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Over 0.5 s of unscaled time the run texts slide toward the final score, fade and shrink
    /// while the final score fades in and grows; at 0.25 s c is 0.5, so with scale 1.3 the score is
    /// at 0.65 size.
    /// </summary>
    private IEnumerator animateScore(float scale = 1) {
      
        float duration = 0.5f;
        float startTime = Time.unscaledTime;
        float current = 0;
        while (current < duration) {
            float c = current / duration;
            pureScoreText.rectTransform.localPosition = Vector3.Lerp(this.pureScoreTextPos, scoreText.rectTransform.localPosition, c);
            timeText.rectTransform.localPosition = Vector3.Lerp(this.timeTextPos, scoreText.rectTransform.localPosition, c);
            Color color = pureScoreText.color;
            color.a = 1-c;
            pureScoreText.color = color;
            timeText.color = color;
            color.a = c;
            scoreText.color = color;
            pureScoreText.rectTransform.localScale = new Vector3(1-c, 1-c, 1-c);
            timeText.rectTransform.localScale = pureScoreText.rectTransform.localScale;
            scoreText.rectTransform.localScale = new Vector3(c, c, c) * scale;
            yield return new WaitForEndOfFrame();
            current = Time.unscaledTime - startTime;
        }
        // The loop can stop before c reaches 1, so the end state is written exactly here.
        Color color_ = pureScoreText.color;
        color_.a = 0;
        pureScoreText.color = color_;
        timeText.color = color_;
        color_.a = 1;
        scoreText.color = color_;
        scoreText.rectTransform.localScale = new Vector3(scale, scale, scale);
    }

    public void SetScore(int score){
        this.scoreText.text = score.ToString("n0");
    }

    public void SetTime(float time) {        
        this.timeText.text = getStringTime(time);
    }

    public void SetPureScore(int score) {
        this.pureScoreText.text = score.ToString();
    }

    /// <summary>
    /// Formats seconds as m:ss: 125.7 floors to 125, giving 2 minutes and "5" padded to "05", so
    /// "2:05"; minutes are neither padded nor capped, so 3725 gives "62:05".
    /// </summary>
    private string getStringTime(float time) {
		var intTime = Mathf.FloorToInt(time);
		var mins = Mathf.FloorToInt(intTime / 60);
		var secs = (intTime % 60).ToString();
        return mins.ToString() + ":" + (secs.Length < 2 ? "0" + secs : secs);
    }

    /// <summary>
    /// Layout after a run's first defeat: video revive is offered and the buy button uses its
    /// vertical inner layout; SetSecondReviveCase hides video revive and switches to the horizontal
    /// one.
    /// </summary>
    public void SetFirstReviveCase() {
        reviveFromRewVideoBlock.SetActive(true);
        buyExtraLifeButtonHorizontalInner.SetActive(false);
        buyExtraLifeButtonVerticalInner.SetActive(true);
    }

    public void SetSecondReviveCase() {
        reviveFromRewVideoBlock.SetActive(false);
        buyExtraLifeButtonHorizontalInner.SetActive(true);
        buyExtraLifeButtonVerticalInner.SetActive(false);
    }

    void OnEnable() {
        toggleCorrectButton();
    }

    /// <summary>
    /// Exactly one of the two blocks is active: revive-from-extra-life when the stored count is
    /// above zero, otherwise the buy block.
    /// </summary>
    void toggleCorrectButton() {
        if (MyPlayerPrefs.GetExtraLifesCount() > 0) {
            buyExtraLifeBlock.SetActive(false);
            reviveFromExtraLifeBlock.SetActive(true);
        }
        else {
            buyExtraLifeBlock.SetActive(true);
            reviveFromExtraLifeBlock.SetActive(false);
        }
    }

    private IEnumerator asyncRevive() {
        yield return null;
        GameStates.Instance.Revive();
    }

    /// <summary>
    /// Refreshes the label and block choice after a purchase without needing the panel to be
    /// re-enabled.
    /// </summary>
    public void OnAfterExtraLifesPurchased() {
        extraLifesCountLabel.text = MyPlayerPrefs.GetExtraLifesCount().ToString();
        toggleCorrectButton();
    }
}
