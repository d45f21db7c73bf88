// Stands in for Unity's in-app purchasing (UnityEngine.Purchasing): products, titles and prices
// come from the listing file Products.json beside the program, and every purchase is answered
// unpaid (PaymentDeclined) unless a test called UnityPurchasing.PayNextPurchaseForTest() first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public class ProductDefinition { public string id; }
    public class ProductMetadata { public string localizedTitle; public string localizedPriceString; }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        /// <summary>
        /// The product type is dropped here.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
    }

    public static class UnityPurchasing
    {
        internal static bool payNext;

        /// <summary>Lets the next purchase be paid, for tests only.</summary>
        public static void PayNextPurchaseForTest() { payNext = true; }
        internal static void Reset() { payNext = false; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Products come from Products.json, and OnInitialized is called before Initialize
            // returns, whereas Unity fetches them from the store and reports later; an id missing
            // from the file throws KeyNotFoundException.
            var listing = JsonSerializer.Deserialize<Dictionary<string, Listing>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Products.json")));
            var controller = new Controller(listener);
            foreach (string id in builder.ids)
            {
                var product = new Product();
                product.definition.id = id;
                product.metadata.localizedTitle = listing[id].title;
                product.metadata.localizedPriceString = listing[id].price;
                controller.products.all.Add(product);
            }
            listener.OnInitialized(controller, new Extensions());
        }

        class Listing { public string title { get; set; } public string price { get; set; } }
        class Extensions : IExtensionProvider { }

        class Controller : IStoreController
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public Controller(IStoreListener listener) { this.listener = listener; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (payNext)
                {
                    payNext = false;
                    // The returned PurchaseProcessingResult is ignored, so Pending does not keep
                    // the purchase open to be delivered again as in Unity.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}
