// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing service. Titles and prices come from
// store-listing.txt (id, title, price, tab-separated). It answers unpaid: no product has a receipt
// and every purchase fails, unless a test's own call sets approvePurchases or GrantReceipt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        internal string receipt;

        public ProductMetadata metadata { get; internal set; }
        public bool hasReceipt => receipt != null;
    }

    public class ProductCollection
    {
        internal Dictionary<string, Product> byId = new Dictionary<string, Product>();

        public Product WithID(string id) => byId.TryGetValue(id, out var product) ? product : null;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ConfigurationBuilder
    {
        internal List<string> productIds = new List<string>();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Only a test's own call sets this: purchases then complete.
        /// </summary>
        public static bool approvePurchases;

        static HashSet<string> receipts = new HashSet<string>();

        /// <summary>
        /// Only a test's own call grants a receipt, as if the product had been bought before.
        /// </summary>
        public static void GrantReceipt(string productId) => receipts.Add(productId);

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var listing = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "store-listing.txt"))
                .Select(line => line.Split('\t')).Where(fields => fields.Length == 3).ToDictionary(fields => fields[0]);
            var store = new Store { listener = listener };
            foreach (var id in builder.productIds)
            {
                var fields = listing.TryGetValue(id, out var found) ? found : new[] { id, "", "" };
                store.products.byId[id] = new Product
                {
                    metadata = new ProductMetadata { localizedTitle = fields[1], localizedPriceString = fields[2] },
                    receipt = receipts.Contains(id) ? "receipt:" + id : null
                };
            }
            // Unity IAP initializes asynchronously and can report a failure through the listener;
            // this stub calls OnInitialized at once, before Initialize returns.
            listener.OnInitialized(store);
        }

        class Store : IStoreController
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            /// <summary>
            /// In this stub the outcome reaches the listener during the call itself, and the result
            /// of ProcessPurchase is ignored; Unity IAP reports the outcome later, and a Pending
            /// result keeps the transaction open.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                if (!approvePurchases)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = "receipt";
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
        }
    }
}
