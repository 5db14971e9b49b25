/*
 * Shows pending daily rewards one at a time. SetGifts picks the first nonzero kind in the order
 * coins, default ship, cylinders, extra lives, and pops up that gift's icon. The claim button
 * hides all the icons, passes the kind and count to the listener, and calls SetGifts on the stored
 * set to move on. When no kind is left, the gifts-received callback runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDailyReward : MonoBehaviour
{
    [SerializeField]
    private Button claimButton;
    [SerializeField]
    private UIDailyGiftBeh cylindersGift;
    [SerializeField]
    private UIDailyGiftBeh extraLifesGift;
    [SerializeField]
    private UIDailyGiftBeh defaultShipGift;
    [SerializeField]
    private UIDailyGiftBeh coinsGift;

    private System.Action<DailyRewardType, int> claimButtonOnClick;
    /// <summary>
    /// The default is an empty lambda, so reaching the end without a registered callback does
    /// nothing.
    /// </summary>
    private System.Action giftsReceivedCallback = () => { };
    /// <summary>
    /// This stays null until a gift has been shown, and is null again once the last gift is
    /// claimed. The claim button ignores clicks while it is null.
    /// </summary>
    private DailyRewardType? currentReward;
    private int currentRewardCount;
    private DailyRewardGiftsSet remainingGifts;



    void Start()
    {
        claimButton.onClick.AddListener(claimButtonOnClickInternal);
    }



    void Update ()
    {
	}

    public void SetClaimButtonClickListener(System.Action<DailyRewardType, int> action)
    {
        claimButtonOnClick = action;
    }

    public void SetGiftsReceivedCallback(System.Action cb)
    {
        giftsReceivedCallback = cb;
    }

    public void SetGifts(DailyRewardGiftsSet gifts)
    {
        // The set is stored for the next claim. Zeroing each chosen count below is what lets that
        // later call move past a category.
        remainingGifts = gifts;
        if(gifts.Coins > 0)
        {
            currentReward = DailyRewardType.Coins;
            coinsGift.ActivateCount(gifts.Coins);
            currentRewardCount = gifts.Coins;
            gifts.Coins = 0;
        }
        else if(gifts.DefaultShip > 0)
        {
            currentReward = DailyRewardType.DefaultShip;
            // Whatever the stored value, a default ship is always shown and reported as a count of
            // 1.
            defaultShipGift.ActivateCount(1);
            currentRewardCount = 1;
            gifts.DefaultShip = 0;
        }
        else if(gifts.Cylinders > 0)
        {
            currentReward = DailyRewardType.Cylinder;
            cylindersGift.ActivateCount(gifts.Cylinders);
            currentRewardCount = gifts.Cylinders;
            gifts.Cylinders = 0;
        }
        else if(gifts.ExtraLifes > 0)
        {
            currentReward = DailyRewardType.ExtraLife;
            extraLifesGift.ActivateCount(gifts.ExtraLifes);
            currentRewardCount = gifts.ExtraLifes;
            gifts.ExtraLifes = 0;
        }
        else
        {
            currentReward = null;
            giftsReceivedCallback();
        }
    }

    private void claimButtonOnClickInternal()
    {
        if(claimButtonOnClick != null && currentReward != null)
        {
            // All four icons are hidden before the next gift is shown, so only one is visible at a
            // time.
            new System.Collections.Generic.List<UIDailyGiftBeh> { cylindersGift,
                                                                  extraLifesGift,
                                                                  defaultShipGift,
                                                                  coinsGift}
                .ForEach(g => g.gameObject.SetActive(false));
            // The listener receives the reward before SetGifts can replace currentReward with the
            // next gift.
            claimButtonOnClick(currentReward.Value, currentRewardCount);
            SetGifts(remainingGifts);
        }
    }
}
