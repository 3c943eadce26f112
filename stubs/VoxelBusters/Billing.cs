// Stand-in for VoxelBusters Native Plugins' in-app billing: lists the game's products with prices,
// but no payment can be made here, so every purchase finishes FAILED. Only a test may complete one (completeForTest).
using System;
using System.Collections;

namespace VoxelBusters.NativePlugins
{
	public delegate void BillingProductsCompletion(BillingProduct[] _products, string _error);
	public delegate void BillingTransactionsCompletion(IList _transactions);

	public enum eBillingTransactionState
	{
		COMPLETE,
		FAILED,
		RESTORED,
		REFUNDED
	}

	public class BillingProduct
	{
		public string ProductIdentifier;
		public string LocalizedPrice;

		public BillingProduct(string _id, string _price)
		{
			ProductIdentifier = _id;
			LocalizedPrice = _price;
		}
	}

	public class BillingTransaction
	{
		public string ProductIdentifier;
		public eBillingTransactionState TransactionState;
		public string Error;
	}

	public class BillingSettings
	{
		/// <summary>The game's store items: GameManager.shopItems_id (6 gem, 3 credit, 3 heart) and the 3 starter packages.</summary>
		public BillingProduct[] Products = new BillingProduct[] {
			new BillingProduct("dia_01", "$0.99"),
			new BillingProduct("dia_02", "$4.99"),
			new BillingProduct("dia_03", "$9.99"),
			new BillingProduct("dia_04", "$19.99"),
			new BillingProduct("dia_05", "$49.99"),
			new BillingProduct("dia_06", "$99.99"),
			new BillingProduct("bounty_01", "$0.99"),
			new BillingProduct("bounty_02", "$4.99"),
			new BillingProduct("bounty_03", "$9.99"),
			new BillingProduct("heart_01", "$0.99"),
			new BillingProduct("heart_02", "$2.99"),
			new BillingProduct("heart_03", "$9.99"),
			new BillingProduct("package_01", "$1.99"),
			new BillingProduct("package_02", "$9.99"),
			new BillingProduct("package_03", "$49.99"),
		};
	}

	public class Billing
	{
		public static event BillingProductsCompletion DidFinishProductsRequestEvent;
		public static event BillingTransactionsCompletion TransactionFinishedEvent;

		public void RequestForBillingProducts(BillingProduct[] _products)
		{
			Console.WriteLine("[store] " + _products.Length + " products listed");
			if (DidFinishProductsRequestEvent != null)
				DidFinishProductsRequestEvent(_products, null);
		}

		public void BuyProduct(string _productId)
		{
			Console.WriteLine("[store] buy " + _productId + ": no payment can be made here, the purchase failed");
			finish(_productId, eBillingTransactionState.FAILED, "payment not available");
		}

		public void RestoreCompletedTransactions()
		{
			Console.WriteLine("[store] restore: nothing was bought");
		}

		/// <summary>For tests only (nothing in the game or host calls it): finishes a paid purchase of _productId.</summary>
		public static void completeForTest(string _productId)
		{
			Console.WriteLine("[store] test completes the purchase of " + _productId);
			finish(_productId, eBillingTransactionState.COMPLETE, null);
		}

		/// <summary>For a new scene in the same process (tests): forgets the old scene's handlers.</summary>
		public static void reset()
		{
			DidFinishProductsRequestEvent = null;
			TransactionFinishedEvent = null;
		}

		static void finish(string _productId, eBillingTransactionState _state, string _error)
		{
			var t = new BillingTransaction { ProductIdentifier = _productId, TransactionState = _state, Error = _error };
			if (TransactionFinishedEvent != null)
				TransactionFinishedEvent(new BillingTransaction[] { t });
		}
	}
}
