/*
 * Drives the cylinder shop screen. Start gets ShopLogic from this object, writes the fixed prices
 * and connects the two buy buttons. Each button press tries a purchase through ShopLogic and then
 * redraws the counts from saved player data. Each press also adds a '0' (single cylinder) or '1'
 * (big pack) to a rolling record of presses. When the last ten presses match the fixed sequence,
 * Y-axis rotation is enabled on the player's ship.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShop : MonoBehaviour
{
    [SerializeField]
    private Button BuyCylinderBtn_x1;
    [SerializeField]
    private Button BuyCylinderBtn_bigPack;
    
    [SerializeField]
    private Button BuyExtraLifeButton;

    [SerializeField]
    private Button BuyNoAdsButton;

    [SerializeField]
    private Text TotalExtraLifesLabel;
    [SerializeField]
    private Text TotalCylindersLabel;

    [SerializeField]
    private Text ExtraLifeCostLabel;
    [SerializeField]
    private Text CylinderCostLabel;
    [SerializeField]
    private Text CylindersBigPackCostLabel;
    [SerializeField]
    private Text NoAdsCostLabel;

    [SerializeField]
    private GameObject NoAdsBlock;


    [SerializeField]
    private Text TotalCoinsLabel;
    private ShopLogic shopLogic;

    [SerializeField]
    private GameObject NoAdsPurchasedEffect;

    /// <summary>
    /// The pattern of single-cylinder ('0') and big-pack ('1') presses that turns on ship Y-axis
    /// rotation.
    /// </summary>
    private const string easterEggSeq = "1110100011";
    private string easterEggCurrentSeq = string.Empty;

    void Start()
    {
        shopLogic = GetComponent<ShopLogic>();

        CylinderCostLabel.text = GameGlobalParams.CoinsPerCylinder.ToString();
        CylindersBigPackCostLabel.text = GameGlobalParams.CoinsPerCylindersBigPack.ToString();

        BuyCylinderBtn_x1.onClick.AddListener(() => {
            addEasterEggSeqSymbol('0');
            // The labels are redrawn whether or not the purchase succeeds, because they are read
            // back from saved data.
            var done = shopLogic.TryBuyCylinders(1);
            UpdateValues();
        });
        BuyCylinderBtn_bigPack.onClick.AddListener(() => {
            addEasterEggSeqSymbol('1');
            var done = shopLogic.TryBuyCylindersBigPack(1);
            UpdateValues();
        });

        ActivateNoAdsPurchasedEffect();
        if (MyPlayerPrefs.IsAdsDisabled())
        {
            ActivateNoAdsPurchasedEffect();
        }
    }

    void OnEnable()
    {
        // UpdateValues uses only the labels and saved data, not shopLogic, so it works even if
        // OnEnable runs before Start.
        UpdateValues();
    }

    void Update ()
    {
	}

    public void UpdateValues()
    {
        TotalCylindersLabel.text = MyPlayerPrefs.GetCylindersCount().ToString();
        TotalExtraLifesLabel.text = MyPlayerPrefs.GetExtraLifesCount().ToString();


        TotalCoinsLabel.text = MyPlayerPrefs.GetTotalCoins().ToString();

        // The no-ads block is only ever hidden here and never shown again.
        if (MyPlayerPrefs.IsAdsDisabled())
        {
            NoAdsBlock.SetActive(false);
        }
    }

    public void ActivateNoAdsPurchasedEffect()
    {
        NoAdsPurchasedEffect.SetActive(true);
        BuyNoAdsButton.gameObject.SetActive(false);
    }

    private void addEasterEggSeqSymbol(char s)
    {
        // Example: on the eleventh press the string reaches 11 characters, and its oldest symbol
        // is dropped, so only the last ten presses are compared.
        easterEggCurrentSeq += s;
        if (easterEggCurrentSeq.Length > easterEggSeq.Length)
        {
            easterEggCurrentSeq = easterEggCurrentSeq.Substring(1, easterEggCurrentSeq.Length - 1);
        }
        if (easterEggCurrentSeq == easterEggSeq)
        {
            // The check runs on every press while the window matches. Each further matching press
            // repeats the call.
            GameStates.Instance.Ship.GetComponent<ShipMoving>().EnableRotationYAxis();
        }
        Debug.Log(easterEggCurrentSeq);
    }
}
