// Stand-in for Unity In-App Purchasing (UnityEngine.Purchasing): a store with no billing service behind it; it lists the products asked for at price 0 and declines every payment.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// Only three stores are listed in this stub; Unity's AppStore enum has more members.
    /// </summary>
    public enum AppStore
    {
        NotSpecified,
        GooglePlay,
        AppleAppStore
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum StoreSpecificPurchaseErrorCode
    {
        Unknown
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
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

        void InitiatePurchase(Product product, string payload);

        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
    }

    public interface ITransactionHistoryExtensions : IStoreExtension
    {
        PurchaseFailureDescription GetLastPurchaseFailureDescription();

        StoreSpecificPurchaseErrorCode GetLastStoreSpecificPurchaseErrorCode();
    }

    public class PurchaseFailureDescription
    {
        public PurchaseFailureDescription(string productId, PurchaseFailureReason reason, string message)
        {
            this.productId = productId;
            this.reason = reason;
            this.message = message;
        }

        public string productId { get; }

        public PurchaseFailureReason reason { get; }

        public string message { get; }
    }

    /// <summary>
    /// Store-specific ids per store name, as given to ConfigurationBuilder.AddProduct.
    /// </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                byStore[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return byStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class PayoutDefinition
    {
        public PayoutDefinition(string typeString, string subtype, double quantity, string data)
        {
            this.typeString = typeString;
            this.subtype = subtype;
            this.quantity = quantity;
            this.data = data;
        }

        public string typeString { get; }

        public string subtype { get; }

        public double quantity { get; }

        public string data { get; }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }

        public string storeSpecificId { get; }

        public ProductType type { get; }

        public bool enabled { get; } = true;

        public IEnumerable<PayoutDefinition> payouts { get; } = Array.Empty<PayoutDefinition>();
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; }

        public string localizedTitle { get; }

        public string localizedDescription { get; }

        public string isoCurrencyCode { get; }

        public decimal localizedPrice { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; }

        /// <summary>
        /// Always true in this stub, while in Unity this flag reflects what the store reported for
        /// the product.
        /// </summary>
        public bool availableToPurchase { get; } = true;

        public string transactionID { get; internal set; }

        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly Product[] products;

        internal ProductCollection(Product[] products)
        {
            this.products = products;
        }

        /// <summary>
        /// The products in the order they were added to the builder.
        /// </summary>
        public Product[] all
        {
            get { return (Product[])products.Clone(); }
        }

        public Product WithID(string id)
        {
            foreach (Product product in products)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            foreach (Product product in products)
            {
                if (product.definition.storeSpecificId == id)
                {
                    return product;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule Module = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        /// <summary>
        /// No app store stands behind this build.
        /// </summary>
        public AppStore appStore
        {
            get { return AppStore.NotSpecified; }
        }

        public static StandardPurchasingModule Instance()
        {
            return Module;
        }
    }

    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        internal IReadOnlyList<ProductDefinition> products
        {
            get { return definitions; }
        }

        /// <summary>
        /// The module is only checked for null and then dropped; Unity builds its store
        /// configuration from the module it is given.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            if (module == null)
            {
                throw new ArgumentNullException(nameof(module));
            }
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// A second product with the same id is ignored. With no app store selected the
        /// store-specific id is the id itself.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("A product needs an id.", nameof(id));
            }
            foreach (ProductDefinition definition in definitions)
            {
                if (definition.id == id)
                {
                    return this;
                }
            }
            // storeIDs is never read, so it may be null or empty here.
            definitions.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static readonly object Sync = new object();
        private static readonly List<string> Confirmed = new List<string>();
        private static Store current;

        /// <summary>
        /// Lists the builder's products (title and description = the id, price 0 USD) and calls
        /// listener.OnInitialized, or OnInitializeFailed(NoProductsAvailable) when there are none.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null)
            {
                throw new ArgumentNullException(nameof(listener));
            }
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Product[] products = new Product[builder.products.Count];
            for (int i = 0; i < products.Length; i++)
            {
                ProductDefinition definition = builder.products[i];
                products[i] = new Product(definition, new ProductMetadata("0", definition.id, definition.id, "USD", 0m));
            }
            // The listener is called before Initialize returns, while Unity initialises
            // asynchronously and calls the listener back later.
            Store store = new Store(listener, new ProductCollection(products));
            lock (Sync)
            {
                current = store;
            }
            listener.OnInitialized(store, store);
        }

        /// <summary>
        /// Ids of the products passed to ConfirmPendingPurchase, in call order.
        /// </summary>
        public static IReadOnlyList<string> ConfirmedProductIds
        {
            get
            {
                lock (Sync)
                {
                    return Confirmed.ToArray();
                }
            }
        }

        /// <summary>
        /// For tests only: completes a purchase of the product in the last initialised store, with a
        /// new transaction id and receipt, and returns what the listener's ProcessPurchase answered.
        /// </summary>
        public static PurchaseProcessingResult CompletePurchaseForTest(string productId)
        {
            Store store;
            lock (Sync)
            {
                store = current;
            }
            if (store == null)
            {
                throw new InvalidOperationException("UnityPurchasing.Initialize has not been called.");
            }
            Product product = store.products.WithID(productId);
            if (product == null)
            {
                throw new ArgumentException("The store has no product with id " + productId + ".", nameof(productId));
            }
            string transactionId = Guid.NewGuid().ToString("N");
            product.transactionID = transactionId;
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", "fake" },
                { "TransactionID", transactionId },
                { "Payload", "stand-in receipt for " + product.definition.id }
            });
            return store.Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        private static void RecordConfirmed(string productId)
        {
            lock (Sync)
            {
                Confirmed.Add(productId);
            }
        }

        private sealed class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions, ITransactionHistoryExtensions
        {
            private PurchaseFailureDescription lastFailure;

            public Store(IStoreListener listener, ProductCollection products)
            {
                Listener = listener;
                this.products = products;
            }

            public IStoreListener Listener { get; }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product, string payload)
            {
                if (product == null)
                {
                    Debug.LogError("Trying to purchase null Product");
                    return;
                }
                // The payload is ignored and OnPurchaseFailed runs before InitiatePurchase
                // returns, while in Unity the purchase goes to the store and the listener is
                // answered later.
                lastFailure = new PurchaseFailureDescription(product.definition.id, PurchaseFailureReason.PaymentDeclined,
                    "Payment declined: no billing service is available.");
                Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public void ConfirmPendingPurchase(Product product)
            {
                if (product == null)
                {
                    Debug.LogError("Unable to confirm purchase with null Product");
                    return;
                }
                // Unlike Unity, nothing is sent to a store to finish the transaction and the
                // product is left as it was; the id only goes into the list that
                // ConfirmedProductIds reads.
                RecordConfirmed(product.definition.id);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                if (this is T extension)
                {
                    return extension;
                }
                throw new ArgumentException("No extension " + typeof(T).Name + " in this store.");
            }

            public PurchaseFailureDescription GetLastPurchaseFailureDescription()
            {
                return lastFailure;
            }

            public StoreSpecificPurchaseErrorCode GetLastStoreSpecificPurchaseErrorCode()
            {
                // A fixed value in this stub, and the stub's enum has no other code, while Unity's
                // enum lists many store-specific error codes.
                return StoreSpecificPurchaseErrorCode.Unknown;
            }
        }
    }
}
