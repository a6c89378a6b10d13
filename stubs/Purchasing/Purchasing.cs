// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with no billing. It initialises at once with the
// products the builder lists (no prices known), every purchase fails as unpaid, restore answers false.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    // What the store tells of a product; a store with no product data leaves it empty.
    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; } = string.Empty;
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        // Public so a test can hand a paid product to the game's IStoreListener.ProcessPurchase.
        public Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase = true)
        {
            this.definition = definition;
            this.metadata = metadata ?? new ProductMetadata();
            this.availableToPurchase = availableToPurchase;
        }
    }

    public class ProductCollection
    {
        private readonly Product[] m_All;
        public ProductCollection(Product[] all) { m_All = all; }
        public Product[] all { get { return m_All; } }
        public Product WithID(string id) { return Array.Find(m_All, p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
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

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        public HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();
        internal readonly List<ProductDefinition> m_Ordered = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules are ignored in this stub; in Unity IAP they choose the store that is
            // used.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (m_Ordered.Exists(d => d.id == id))
                return this;
            ProductDefinition Definition = new ProductDefinition(id, type);
            m_Ordered.Add(Definition);
            products.Add(Definition);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The store answers at once: OnInitialized with the builder's products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The store answers inside Initialize itself, unlike Unity IAP, which answers later,
            // and only products added through AddProduct are listed, not definitions put straight
            // into products.
            Product[] All = builder.m_Ordered.ConvertAll(d => new Product(d, new ProductMetadata())).ToArray();
            UnpaidStore Store = new UnpaidStore(listener, new ProductCollection(All));
            listener.OnInitialized(Store, Store);
        }
    }

    // The controller and extensions of a store where nothing is ever paid.
    internal class UnpaidStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener m_Listener;
        public ProductCollection products { get; private set; }

        public UnpaidStore(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product Item = products.WithID(productId);
            if (Item == null)
            {
                Debug.LogWarning("Purchasing: unknown product " + productId);
                m_Listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable), null, false), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            InitiatePurchase(Item);
        }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Purchasing: " + product.definition.id + " not paid");
            // OnPurchaseFailed runs before InitiatePurchase returns, where Unity IAP reports
            // later, and this store never calls ProcessPurchase.
            m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() where T : IStoreExtension { return this is T Ext ? Ext : default(T); }

        // Nothing was ever bought here, so nothing is restored.
        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null)
                callback(false);
        }
    }
}
