// Stand-in for Unity IAP (UnityEngine.Purchasing): IAPButton and Product, with a store that answers unpaid.
// A click (PurchaseProduct, wired to the object's Button in Start) logs that the purchase failed and raises
// onPurchaseFailed; onPurchaseComplete fires only when a test invokes it itself.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition;
        public string transactionID;
        public string receipt;

        public Product(string id, ProductType type = ProductType.NonConsumable)
        {
            definition = new ProductDefinition(id, type);
        }

        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class IAPButton : MonoBehaviour
    {
        public enum ButtonType { Purchase, Restore }

        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public ButtonType buttonType = ButtonType.Purchase;
        public bool consumePurchase = true;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button == null) return;
            if (buttonType == ButtonType.Purchase) button.onClick.AddListener(PurchaseProduct);
            else button.onClick.AddListener(Restore);
        }

        /// <summary>The click: there is no store, so the purchase fails.</summary>
        public void PurchaseProduct()
        {
            Debug.Log("Purchase failed: " + productId + " (no store)");
            onPurchaseFailed.Invoke(new Product(productId), PurchaseFailureReason.PurchasingUnavailable);
        }

        /// <summary>The restore click: nothing was ever bought, so nothing is restored.</summary>
        public void Restore()
        {
            Debug.Log("Restore purchases: nothing to restore (no store)");
        }
    }
}
