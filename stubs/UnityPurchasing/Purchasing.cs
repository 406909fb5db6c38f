// Stand-in for Unity IAP (UnityEngine.Purchasing): an in-memory store that declines every payment
// unless a test sets StoreStandIn.paymentsApproved.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string price) { localizedPriceString = price; }
        public string localizedPriceString { get; }
    }

    public class Product
    {
        /// <summary>
        /// Every product gets the fixed price text "—" here, unlike Unity IAP, which fills the
        /// metadata with the store's localized price.
        /// </summary>
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata("—"); }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool hasReceipt => StoreStandIn.receipts.Contains(definition.id);
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products) { all = products; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
        public Product[] all { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!definitions.Any(d => d.id == id)) definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] products = builder == null ? new Product[0] : builder.definitions.Select(d => new Product(d)).ToArray();
            // Both callbacks run synchronously inside Initialize here, unlike Unity IAP, which
            // reports the result asynchronously later.
            if (products.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
        }
    }

    /// <summary>Stand-in only: lets a test make the store sell. Not part of the real API.</summary>
    public static class StoreStandIn
    {
        public static bool paymentsApproved;
        internal static readonly HashSet<string> receipts = new HashSet<string>();
        public static void Reset() { paymentsApproved = false; receipts.Clear(); }
    }

    class ExtensionProvider : IExtensionProvider { }

    class StoreController : IStoreController
    {
        readonly IStoreListener listener;
        public StoreController(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
        public ProductCollection products { get; }
        public void InitiatePurchase(string productId)
        {
            // The outcome is reported synchronously, before InitiatePurchase returns, unlike Unity
            // IAP, where the store answers later; ProcessPurchase's result is ignored.
            Product product = products.WithID(productId);
            if (product == null) { listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
            if (!StoreStandIn.paymentsApproved)
            {
                Console.WriteLine("Store: " + productId + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            if (product.definition.type == ProductType.NonConsumable) StoreStandIn.receipts.Add(productId);
            Console.WriteLine("Store: " + productId + " paid");
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
