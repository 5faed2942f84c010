// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid unless a test marks a product paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public class IDs : IEnumerable
    {
        internal Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var s in stores) ids[s] = id;
        }

        public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs = null)
        {
            var p = Application.platform;
            string store = p == RuntimePlatform.IPhonePlayer || p == RuntimePlatform.OSXPlayer ? AppleAppStore.Name : GooglePlay.Name;
            string storeId = storeIDs != null && storeIDs.ids.TryGetValue(store, out var s) ? s : id;
            products.all.Add(new Product { definition = new ProductDefinition(id, storeId) });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }

        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return receipt != null; } }
        /// <summary>
        /// Always true in this stub, while the real value depends on what the store reports for the
        /// product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class UnityPurchasing
    {
        internal static HashSet<string> paid = new HashSet<string>();

        // Tests only: the next purchase of this product succeeds.
        public static void MarkPaid(string productId) { paid.Add(productId); }

        /// <summary>
        /// This stub never fails and calls OnInitialized before returning, while real Unity IAP
        /// initializes asynchronously and may call OnInitializeFailed instead.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }

        public void InitiatePurchase(Product product)
        {
            if (!UnityPurchasing.paid.Remove(product.definition.id))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            var r = new Receipt
            {
                productID = product.definition.id,
                transactionID = "T" + (CrossPlatformValidator.issued.Count + 1),
                purchaseDate = DateTime.Now,
                bundle = Application.identifier
            };
            product.receipt = JsonSerializer.Serialize(r);
            CrossPlatformValidator.issued[product.receipt] = r;
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

        /// <summary>
        /// Reports success at once without restoring anything, while on Apple's store the real call
        /// passes each restored purchase to ProcessPurchase.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { callback(true); }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception { }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    class Receipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string transactionID { get; set; }
        public string bundle { get; set; }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public static class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public class CrossPlatformValidator
    {
        // Receipts the stand-in store has issued, by their text.
        internal static Dictionary<string, Receipt> issued = new Dictionary<string, Receipt>();
        string bundleId;

        /// <summary>
        /// The stub ignores both keys, and Validate accepts only receipts this store issued whose
        /// bundle matches bundleId, while the real validator checks each receipt's signature.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string bundleId) { this.bundleId = bundleId; }

        public IPurchaseReceipt[] Validate(string receipt)
        {
            if (receipt == null || !issued.TryGetValue(receipt, out var r) || r.bundle != bundleId) throw new IAPSecurityException();
            return new IPurchaseReceipt[] { r };
        }
    }
}
