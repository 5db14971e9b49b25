/*
 * Animates one tutorial tip box on unscaled time, so it still moves while the game is paused.
 * Awake collapses the box to zero scale. OnEnable records the start time and base position, and
 * Update then grows the box along two scale curves for 1.3 seconds while the box bobs vertically
 * and the continue text fades according to curves. Showing and hiding the tip only toggles the
 * GameObject, which restarts the animation on every enable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialTipBehaviour : MonoBehaviour
{
    [SerializeField]
    private RectTransform tipBody;
    [SerializeField]
    private Text continueText;
    [SerializeField]
    private Button continueButton;
    [SerializeField]
    private AnimationCurve boxPosCurve;
    [SerializeField]
    private AnimationCurve textAlphaCurve;
    [SerializeField]
    private AnimationCurve boxScaleInitCurveX;
    [SerializeField]
    private AnimationCurve boxScaleInitCurveY;

    private float enableTime;
    private Vector3 defaultPos;
    private Vector3 defaultScale;

    void Awake()
    {
        defaultScale = tipBody.localScale;
        // The box starts at zero scale so that the first frame after enabling does not show it at
        // full size.
        tipBody.localScale = new Vector3(0, 0, defaultScale.z);
    }

    void Start ()
    {
		
	}

    void OnEnable()
    {
       enableTime = Time.unscaledTime;
       // The anchored position captured when the tip is enabled becomes the base for the vertical
       // curve offset.
       defaultPos = tipBody.anchoredPosition;
    }
    void Update ()
    {
        float t = Time.unscaledTime - enableTime;

        // After 1.3 seconds the scale stops updating and keeps its last value from the curves.
        if(t < 1.3f)
        {
            tipBody.localScale = new Vector3(defaultScale.x * boxScaleInitCurveX.Evaluate(t),
                                             defaultScale.y * boxScaleInitCurveY.Evaluate(t),
                                             defaultScale.z);
        }
        

        tipBody.anchoredPosition = new Vector2(tipBody.anchoredPosition.x , defaultPos.y + boxPosCurve.Evaluate(t));
        Color c = continueText.color;
        c.a = textAlphaCurve.Evaluate(t);
        continueText.color = c;
    }

    public void AddContinueButtonListener(Action<TutorialTipBehaviour> action)
    {
        // The wrapper passes this tip to the action, so one handler can tell which tip was
        // clicked.
        continueButton.onClick.AddListener(() =>
        {
            action(this);
        });
    }

    public void PlayInitAnimation()
    {
        gameObject.SetActive(true);
    }

    public void PlayDisableAnimation()
    {
        gameObject.SetActive(false);
    }
}
