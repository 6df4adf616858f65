// Plain stand-in for Unity IAP: a store that knows the listed products and their prices and answers purchases unpaid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id;
    }

    /// <summary>The store's price: in US dollars when the host priced the product, else 0 and empty texts.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString = "";
        public decimal localizedPrice;
        public string isoCurrencyCode = "";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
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
        /// <summary>Set only by a test: the next purchase is paid (then it turns off again).</summary>
        public static bool payNextPurchase;
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> list = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped, so consumable and non-consumable products behave the
            // same here, unlike Unity IAP.
            list.Add(new ProductDefinition { id = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's prices in US dollars by product id, handed by the host.</summary>
        public static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();

        /// <summary>The store starts at once with the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener };
            foreach (var d in builder.list)
            {
                var product = new Product { definition = d };
                if (prices.TryGetValue(d.id, out var p))
                    product.metadata = new ProductMetadata { localizedPrice = p, isoCurrencyCode = "USD", localizedPriceString = "$" + p };
                store.products.all.Add(product);
            }
            // Unlike Unity IAP, which answers on a later frame, OnInitialized is called here
            // before Initialize returns, so the listener's controller is already set when the
            // caller's next line runs.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            /// <summary>Unpaid (OnPurchaseFailed) unless StandardPurchasingModule.payNextPurchase is set.</summary>
            public void InitiatePurchase(string productId)
            {
                var product = products.WithID(productId);
                Debug.Log("Store: purchase " + productId + (StandardPurchasingModule.payNextPurchase ? " paid" : " unpaid"));
                if (!StandardPurchasingModule.payNextPurchase) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                StandardPurchasingModule.payNextPurchase = false;
                // The listener's answer is ignored, so a Pending result is never kept or sent
                // again, unlike Unity IAP.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
        }
    }
}
