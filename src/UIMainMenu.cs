/*
 * Fills the main menu's best-score and coin labels from saved player data. The labels are
 * refreshed in Start and again each time the menu is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenu : MonoBehaviour
{

	public Text BestScore;
    [SerializeField]
    private Text coinsLabel;

 
	// Use this for initialization
	void Start () 
	{
        DrawBestScore();
        DrawTotalCoins();
    }
	
	// Update is called once per frame
	void Update ()
	{
	}

    public void DrawBestScore()
    {
     
        // The best distance is saved as a float and rounded to the nearest whole number for
        // display.
        int score = Mathf.RoundToInt(MyPlayerPrefs.GetBestDistance());
        if (score > 0)
        {
            BestScore.text = score.ToString("n0"); //n0 converts integer to a decimal format
        }
        else
        {
            // Any score of zero or below is shown as "0".
            BestScore.text = "0";
        }
    }

    public void DrawTotalCoins()
    {
        int count = MyPlayerPrefs.GetTotalCoins();

        if(count > 0)
        {
            coinsLabel.text = count.ToString();
        }
        else
        {
            coinsLabel.text = "0";
        }
    }

    /// <summary>
    /// OnEnable runs before Start on first activation, so the coin label is drawn twice that time.
    /// Later enables refresh it after purchases.
    /// </summary>
    void OnEnable()
    {
        DrawTotalCoins();
    }
}
