/*
 * Fades the panel out and then deactivates it, or fades it in after a delay, depending on a state
 * flag. SetActive is the only entry point, and Update moves alpha toward the target each frame.
 * The CanvasGroup is cached in Start, so Update depends on Start having run first.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasGroupSwitcher : MonoBehaviour
{
    private CanvasGroup cg;


    [SerializeField]
    private bool state;


    /// <summary>
    /// Alpha changes by this much per second, so a full fade from 1 to 0 takes about 1.5 seconds.
    /// </summary>
    const float fadeSpeed = 0.66f;
    /// <summary>
    /// When the panel is switched on, alpha is held at 0 for this many seconds before the fade-in
    /// begins.
    /// </summary>
    const float fadeInDelay = 1.33f;
    float defaultAlpha;
    float timeSinceActivation;


    void Awake()
    {
        
    }
    
    void Start()
    {
        cg = GetComponent<CanvasGroup>();
        if (cg == null)
        {
            throw new System.Exception();
        }
        defaultAlpha = 1;
    }

    void Update()
    {
        if (!state)
        {
            if(cg.alpha >= 0)
            {
                cg.alpha -= fadeSpeed * Time.deltaTime;
                // The panel switches its own GameObject off once it is fully transparent, which
                // also stops this Update.
                if (cg.alpha <= 0)
                {
                    gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (timeSinceActivation < fadeInDelay)
            {
                cg.alpha = 0;
            }
            else if (cg.alpha < defaultAlpha)
            {
                cg.alpha += fadeSpeed * Time.deltaTime;
                if (cg.alpha >= defaultAlpha)
                {
                    // Setting alpha just above the target makes the fade-in branch false on later
                    // frames.
                    cg.alpha = defaultAlpha + 0.01f;
                }
            }
        }
        timeSinceActivation += Time.deltaTime;
    }

    public void SetActive(bool state_)
    {
        if (state == state_)
        {
            return;
        }
        state = state_;
        // The GameObject is reactivated only when turning on, so Update runs again; turning off
        // lets the fade-out finish before it deactivates the object.
        if (state)
        {
            gameObject.SetActive(true);
        }
        // This restarts the fade-in delay count. While the panel is fading out, the value is not
        // read.
        timeSinceActivation = 0;
    }
}
