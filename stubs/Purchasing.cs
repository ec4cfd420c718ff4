// Stand-in for Unity IAP (a billing service). There is no store here: every purchase answers unpaid
// (OnPurchaseFailed). Only a test's own call (UnityPurchasing.paid, internal to the tests) makes it pay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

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
        void OnPurchaseFailed(Product item, PurchaseFailureReason r);
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class ProductMetadata
    {
        public string localizedTitle, localizedDescription = "", isoCurrencyCode = "", localizedPriceString = "";
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        public Product[] all;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    /// <summary>A product's id in each store.</summary>
    public class IDs : IEnumerable
    {
        internal readonly List<string> ids = new List<string>();
        /// <summary>
        /// The store names are ignored here, whereas Unity IAP records the id for each listed
        /// store.
        /// </summary>
        public void Add(string id, params string[] stores) => ids.Add(id);
        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public bool useMockBillingSystem;
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Metadata here is just the id as title with a zero price, while Unity IAP fills it in
            // from the store.
            products.Add(new Product
            {
                definition = new ProductDefinition { id = id, storeSpecificId = storeIDs.ids.FirstOrDefault() ?? id },
                metadata = new ProductMetadata { localizedTitle = id },
            });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Whether a purchase is paid; only the tests may set it.</summary>
        internal static bool paid;

        /// <summary>
        /// Answers at once, inside this call, where Unity IAP reports the result of initialization
        /// later.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else
            {
                var store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
                listener.OnInitialized(store, store);
            }
        }

        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(string productId)
            {
                var product = Array.Find(products.all, p => p.definition.id == productId);
                if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            // No store extensions here.
            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}
