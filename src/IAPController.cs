/*
 * Button handlers that grant a shop purchase through ShopLogic and then report its purchase type
 * to AnalyticsController.
 */
using UnityEngine;

public class IAPController : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void PurchaseExtraLifes10()
    {
        bool purchased = ShopLogic.Instance.PurchaseExtraLifes(10);
        AnalyticsController.Instance.OnPurchase(PurchaseType.ExtraLifes10);
    }

    public void PurchaseNoAds()
    {
        bool purchased = ShopLogic.Instance.PurchaseNoAds();
        AnalyticsController.Instance.OnPurchase(PurchaseType.NoAds); 
    }
}
