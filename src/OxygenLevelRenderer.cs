/*
 * Draws the oxygen bar as a fraction of the default oxygen amount. When the bar crosses 20%, it
 * swaps the bar sprite and toggles a low-oxygen label.
 */
using UnityEngine;
using UnityEngine.UI;

public class OxygenLevelRenderer : MonoBehaviour
{
    const float lowLevelValue = 0.2f;
    [SerializeField]
    private Image progressBar;
    [SerializeField]
    private GameObject additionalCylinderIndicator;
    [SerializeField]
    private Sprite normalBarSprite;
    [SerializeField]
    private Sprite lowValueBarSprite;
    [SerializeField]
    private Text lowO2Text;
    /// <summary>
    /// Holds the fill fraction from the last render, so only a crossing of the threshold changes
    /// the sprite. The value starts at 1, meaning a full tank.
    /// </summary>
    private float previousLevelValue = 1;

    void Start()
    {
        lowO2Text.gameObject.SetActive(false);
    }



    void Update()
    {
        
    }
    
    public void RenderLevel(float levelValue)
    {
        float fillAmount = levelValue / GameGlobalParams.OxygenDefaultValue;
        progressBar.fillAmount = fillAmount;



        // Example: a previous fill of 0.25 and a new fill of 0.18 switch to the low sprite and
        // show the label. A fill of exactly 0.2 triggers neither branch.
        if(previousLevelValue > lowLevelValue && fillAmount < lowLevelValue)
        {
            progressBar.sprite = lowValueBarSprite;
            lowO2Text.gameObject.SetActive(true);
        }
        else if(previousLevelValue < lowLevelValue && fillAmount > lowLevelValue)
        {
            progressBar.sprite = normalBarSprite;
            lowO2Text.gameObject.SetActive(false);
        }

        // The fraction is stored rather than the raw level, because the next threshold comparison
        // uses the fraction.
        previousLevelValue = fillAmount;
    }
    public void SetAdditionalCylinderIndicatorActive(bool state)
    {
        additionalCylinderIndicator.SetActive(state);
    }
}
