// Stand-in for the app store's billing (Unity IAP's purchase button; billing is not rebuilt).
// The store answers unpaid: the purchase fails, a line says so, and nothing is granted.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public interface IStore
    {
        bool Purchase(string productId);
    }

    public class UnpaidStore : IStore
    {
        public bool Purchase(string productId)
        {
            Debug.Log("Store: the purchase of " + productId + " failed: not paid");
            return false;
        }
    }

    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour
    {
        public static IStore Store = new UnpaidStore();
        public string productId;
        public UnityEvent onPurchaseComplete = new UnityEvent();

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                if (Store.Purchase(productId)) onPurchaseComplete.Invoke();
            });
        }
    }
}
