// Stand-in for Unity IAP (UnityEngine.Purchasing): UnityPurchasing.Initialize and the store behind it.
// The store is Apple's on iPhone and Mac players, Google Play otherwise; prices come from a small
// catalogue of its own. It never takes a payment: every purchase is declined on the next frame, and
// restoring finds nothing. Only a test completes a purchase, through the internal CompletePurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		// Prices by store-specific id, for both stores.
		private static readonly Dictionary<string, string> _priceCatalogue = new Dictionary<string, string>
		{
			{ "Skeletondrakkar", "$0.99" },
			{ "Spacegriffin", "$0.99" },
			{ "Nordhildenarwhal", "$0.99" },
			{ "Sventhesurfer", "$0.99" },
			{ "Jetmundjetski", "$0.99" },
			{ "Bundle1", "$2.99" },
			{ "Serpentlevel", "$1.99" },
			{ "skeleton_drakkar", "$0.99" },
			{ "space_griffin", "$0.99" },
			{ "nordhilde_narwhal_rider", "$0.99" },
			{ "sven_surfer", "$0.99" },
			{ "jetmund_jetskier", "$0.99" },
			{ "bundle_1", "$2.99" },
			{ "serpent_level", "$1.99" },
			{ "remove_ads", "$1.99" },
		};

		private static IStoreListener _listener;
		private static StoreController _controller;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			string store = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer
				? AppleAppStore.Name
				: GooglePlay.Name;

			List<Product> products = new List<Product>();
			foreach (ConfigurationBuilder.ProductEntry entry in builder.products)
			{
				string storeSpecificId = entry.storeIDs != null ? entry.storeIDs.ForStore(store) : null;
				if (storeSpecificId == null)
				{
					continue;
				}
				string price;
				bool priced = _priceCatalogue.TryGetValue(storeSpecificId, out price);
				products.Add(new Product(new ProductDefinition(entry.id, storeSpecificId), new ProductMetadata(priced ? price : string.Empty), priced));
			}

			_listener = listener;
			_controller = new StoreController(store, listener, new ProductCollection(products));
			listener.OnInitialized(_controller, new ExtensionProvider(store));
		}

		/// <summary>
		/// Test only: completes the purchase of the product with that id by running the initialized
		/// listener's ProcessPurchase, and returns its result.
		/// </summary>
		internal static PurchaseProcessingResult CompletePurchase(string productId)
		{
			if (_listener == null)
			{
				throw new InvalidOperationException("UnityPurchasing.Initialize has not run");
			}
			Product product = _controller.products.WithID(productId);
			if (product == null)
			{
				throw new ArgumentException("The store has no product '" + productId + "'", "productId");
			}
			return _listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		private class StoreController : IStoreController
		{
			private readonly string _store;
			private readonly IStoreListener _listener;

			public ProductCollection products { get; private set; }

			public StoreController(string store, IStoreListener listener, ProductCollection products)
			{
				_store = store;
				_listener = listener;
				this.products = products;
			}

			public void InitiatePurchase(Product product)
			{
				Debug.Log(string.Format("The {0} store declined the purchase of '{1}' ({2}, {3}): unpaid", _store, product.definition.id, product.definition.storeSpecificId, product.metadata.localizedPriceString));
				IStoreListener listener = _listener;
				Engine.NextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
			}
		}

		private class ExtensionProvider : IExtensionProvider
		{
			private readonly string _store;

			public ExtensionProvider(string store)
			{
				_store = store;
			}

			public T GetExtension<T>()
			{
				object extension = _store == AppleAppStore.Name ? new AppleExtensions() : null;
				return extension is T ? (T)extension : default(T);
			}
		}

		private class AppleExtensions : IAppleExtensions
		{
			public void RestoreTransactions(Action<bool> callback)
			{
				callback(true);
			}
		}
	}
}
