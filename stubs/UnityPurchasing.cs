// Stand-in for Unity in-app purchasing (UnityEngine.Purchasing): a billing service that answers unpaid, so a
// purchase ends in OnPurchaseFailed, unless a test's own call sets StoreController.paid; then the product gets
// a receipt and ProcessPurchase is called. The example never sets it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public interface IPurchasingModule
    {
    }

    public enum ProductType { NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public void AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Unity IAP answers Initialize later, from the store; this stub calls OnInitialized at
        /// once, inside the call.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StoreController { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }
    }

    public class StoreController : IStoreController, IExtensionProvider
    {
        public static bool paid;
        public static HashSet<string> receipts = new HashSet<string>();
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }

        /// <summary>
        /// No store dialog opens: the listener hears back inside this call, declined unless the
        /// static paid flag is set.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (!paid)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            receipts.Add(product.definition.id);
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;

        public bool hasReceipt
        {
            get { return StoreController.receipts.Contains(definition.id); }
        }
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }
}
