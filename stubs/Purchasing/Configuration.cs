// Stand-in for Unity IAP (UnityEngine.Purchasing): the configuration UnityIAPManager builds before
// initializing: the module, the builder, the per-store ids and the store names.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		NonConsumable
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

		private StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return _instance;
		}
	}

	/// <summary>
	/// A product's id in each store, keyed by store name.
	/// </summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> _idByStore = new Dictionary<string, string>();

		/// <summary>
		/// Takes one store per call; Unity IAP's IDs.Add takes any number of store names.
		/// </summary>
		public void Add(string id, string store)
		{
			_idByStore[store] = id;
		}

		internal string ForStore(string store)
		{
			string id;
			return _idByStore.TryGetValue(store, out id) ? id : null;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return _idByStore.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class ConfigurationBuilder
	{
		internal class ProductEntry
		{
			public string id;
			public ProductType type;
			public IDs storeIDs;
		}

		internal readonly List<ProductEntry> products = new List<ProductEntry>();

		private ConfigurationBuilder()
		{
		}

		/// <summary>
		/// The module argument is ignored; Unity IAP's builder takes its store settings from it.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new ProductEntry { id = id, type = type, storeIDs = storeIDs });
			return this;
		}
	}
}
