/*
 * Single-instance shop backed by MyPlayerPrefs. Coin purchases check the stored balance against a
 * fixed price, subtract it, add cylinders and return true, or return false with nothing changed.
 * Extra lives and no-ads are granted without any coin check.
 */
using Firebase;
using UnityEngine;
using UnityEngine.UI;

public class ShopLogic : MonoBehaviour
{

    /// <summary>
    /// A public field; Awake throws if a second instance sets it.
    /// </summary>
    public static ShopLogic Instance;

    void Awake()
    {
        if (Instance != null)
        {
            throw new System.Exception();
        }
        Instance = this;
    }

    void Start()
    {
    }
    void Update()
    {

    }
    public bool TryBuyCylinders(int count)
    {
        int coins = MyPlayerPrefs.GetTotalCoins();
        // The price is one CoinsPerCylinder whatever count is; for example, count 3 costs one
        // price and adds 3 cylinders.
        if (coins >= GameGlobalParams.CoinsPerCylinder)
        {
            coins -= GameGlobalParams.CoinsPerCylinder;
            MyPlayerPrefs.SetTotalCoins(coins);
            int currentAmount = MyPlayerPrefs.GetCylindersCount();
            MyPlayerPrefs.SetCylindersCount(currentAmount + count);
            // Only this small-pack path reports to analytics.
            AnalyticsController.Instance.OnCylindersPurchased(count);
            return true;
        }
        return false;
    }
    public bool TryBuyCylindersBigPack(int count)
    {
        int coins = MyPlayerPrefs.GetTotalCoins();
        if (coins >= GameGlobalParams.CoinsPerCylindersBigPack)
        {
            coins -= GameGlobalParams.CoinsPerCylindersBigPack;
            MyPlayerPrefs.SetTotalCoins(coins);
            int currentAmount = MyPlayerPrefs.GetCylindersCount();
            // Adds count * CylindersInBigPack cylinders for one CoinsPerCylindersBigPack price.
            MyPlayerPrefs.SetCylindersCount(currentAmount + count * GameGlobalParams.CylindersInBigPack);
            return true;
        }
        return false;
    }

    /// <summary>
    /// No balance check; always adds count lives and returns true.
    /// </summary>
    public bool PurchaseExtraLifes(int count)
    {
        MyPlayerPrefs.SetExtraLifesCount(MyPlayerPrefs.GetExtraLifesCount() + count);
        return true;
    }
    public bool PurchaseNoAds()
    {
        // Stores the no-ads flag and also turns ads off in the running session.
        MyPlayerPrefs.SetAdsDisabled();
        AdsController.Instance.DisableAds();
        return true;
    }
}
