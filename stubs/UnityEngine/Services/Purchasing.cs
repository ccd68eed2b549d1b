// Stand-in for Unity IAP (UnityEngine.Purchasing) and its IAPButton: there is no store, every purchase fails.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id)
        {
            storeSpecificId = id;
        }

        public string storeSpecificId { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(decimal price, string currency)
        {
            localizedPrice = price;
            isoCurrencyCode = currency;
        }

        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }
    }

    public class Product
    {
        public Product(string id, decimal price, string currency, string transactionID)
        {
            definition = new ProductDefinition(id);
            metadata = new ProductMetadata(price, currency);
            this.transactionID = transactionID;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public string transactionID { get; }
    }

    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            var button = GetComponent<Button>();
            if (button)
            {
                button.onClick.AddListener(PurchaseProduct);
            }
        }

        /// <summary>
        /// Always invokes onPurchaseFailed with PurchasingUnavailable and a product priced 0 in
        /// USD, where Unity IAP would start a store purchase.
        /// </summary>
        public void PurchaseProduct()
        {
            onPurchaseFailed.Invoke(new Product(productId, 0m, "USD", null), PurchaseFailureReason.PurchasingUnavailable);
        }
    }
}
