// Stand-in for Unity IAP, the billing plug-in: there is no store here, so every purchase fails as unpaid
// and a restore restores nothing. Only a caller of its own (a test) completes a purchase.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing.Security { }

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
    }

    public class ProductDefinition
    {
        public readonly string id;
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public Product(string id) { definition = new ProductDefinition(id); }
    }

    // Pressing its Button asks the store, which answers unpaid.
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => onPurchaseFailed.Invoke(new Product(productId), PurchaseFailureReason.PurchasingUnavailable));
        }

        public class IAPButtonStoreManager
        {
            public static readonly IAPButtonStoreManager Instance = new IAPButtonStoreManager();
            public readonly NoStore ExtensionProvider = new NoStore();
        }
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class NoStore : IAppleExtensions
    {
        public T GetExtension<T>() where T : class { return this as T; }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("RestoreTransactions: nothing to restore");
            callback(true);
        }
    }
}
