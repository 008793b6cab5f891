// Stand-in for Unity IAP (UnityEngine.Purchasing): ConfigurationBuilder, StandardPurchasingModule,
// UnityPurchasing, IStoreListener, IStoreController, IExtensionProvider, IAppleExtensions, Product,
// ProductCollection, ProductDefinition, PurchaseEventArgs and the enums. Plain replacement with no
// store: Initialize hands the listener a controller holding the builder's products; a purchase is
// declined (OnPurchaseFailed, PaymentDeclined) unless a test has switched AcceptPaymentsForTests on;
// RestoreTransactions answers false.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("tests")]

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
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

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public interface IPurchasingModule
	{
	}

	public abstract class AbstractPurchasingModule : IPurchasingModule
	{
	}

	public class StandardPurchasingModule : AbstractPurchasingModule
	{
		static StandardPurchasingModule instance;

		StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			if (instance == null)
				instance = new StandardPurchasingModule();
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// The modules are ignored in this stub, unlike Unity, which sets up its store from
			// them.
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			// The product type is dropped in this stub, so a definition holds only the id, unlike
			// Unity, which keeps the type with it.
			products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id)
		{
			this.id = id;
		}

		public string id { get; private set; }

		// No store maps the ids here, so the store's id is the product's own.
		public string storeSpecificId
		{
			get { return id; }
		}
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}

		public ProductDefinition definition { get; private set; }

		public bool availableToPurchase
		{
			// Always true in this stub; in Unity it follows what the store reports for the
			// product.
			get { return true; }
		}
	}

	public class ProductCollection
	{
		readonly List<Product> all = new List<Product>();

		internal ProductCollection(List<ProductDefinition> definitions)
		{
			foreach (ProductDefinition d in definitions)
				all.Add(new Product(d));
		}

		public Product WithID(string id)
		{
			foreach (Product p in all)
				if (p.definition.id == id)
					return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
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
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public abstract class UnityPurchasing
	{
		// Set only by tests: while true the store takes payments and hands the product to ProcessPurchase.
		internal static bool AcceptPaymentsForTests;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// The listener hears OnInitialized at once, inside this call, unlike Unity, where the
			// answer comes later from the store.
			listener.OnInitialized(new StoreController(listener, new ProductCollection(builder.products)), new ExtensionProvider());
		}

		internal static void Reset()
		{
			AcceptPaymentsForTests = false;
		}
	}

	internal class StoreController : IStoreController
	{
		readonly IStoreListener listener;

		internal StoreController(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product)
		{
			if (UnityPurchasing.AcceptPaymentsForTests)
			{
				Debug.Log("Store: paid for " + product.definition.id);
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
			else
			{
				Debug.Log("Store: no payment for " + product.definition.id);
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}

	internal class ExtensionProvider : IExtensionProvider, IAppleExtensions
	{
		public T GetExtension<T>() where T : IStoreExtension
		{
			if (this is T extension)
				return extension;
			return default(T);
		}

		// No store keeps past purchases here, so there is nothing to restore.
		public void RestoreTransactions(Action<bool> callback)
		{
			callback(false);
		}
	}
}
