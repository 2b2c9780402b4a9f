// Stand-in for the native plug-in's billing (VoxelBusters.NativePlugins): a store that answers
// unpaid. It knows a product for any identifier it is asked about; a purchase comes back failed, a
// restore finds nothing and no product is purchased. Only a test's own call to AnswerPaid makes it
// answer paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VoxelBusters.NativePlugins {
	public enum eBillingTransactionState {
		PURCHASED,
		FAILED,
		RESTORED,
		REFUNDED
	}

	public enum eBillingTransactionVerificationState {
		NOT_CHECKED,
		SUCCESS,
		FAILED
	}

	public class BillingProduct {
		public string ProductIdentifier { get; internal set; }
	}

	public class BillingTransaction {
		public string ProductIdentifier { get; internal set; }
		public eBillingTransactionState TransactionState { get; internal set; }
		public eBillingTransactionVerificationState VerificationState { get; internal set; }
		public string Error { get; internal set; }
	}

	public class Billing {
		public delegate void RequestForBillingProductsCompletion(BillingProduct[] _products, string _error);
		public delegate void ProductPurchaseCompletion(BillingTransaction _transaction);
		public delegate void RestorePurchasesCompletion(BillingTransaction[] _transactions, string _error);

		public static event RequestForBillingProductsCompletion DidFinishRequestForBillingProductsEvent;
		public static event ProductPurchaseCompletion DidFinishProductPurchaseEvent;
		public static event RestorePurchasesCompletion DidFinishRestoringPurchasesEvent;

		readonly Dictionary<string, BillingProduct> products = new Dictionary<string, BillingProduct>();
		readonly HashSet<string> purchased = new HashSet<string>();
		bool answersPaid;

		/// <summary>
		/// Internal, so not part of the plug-in's public API: it drops every handler of the three
		/// static events, and NPBinding calls it on each host unload before it builds a new
		/// Billing.
		/// </summary>
		internal static void ClearEvents() {
			DidFinishRequestForBillingProductsEvent = null;
			DidFinishProductPurchaseEvent = null;
			DidFinishRestoringPurchasesEvent = null;
		}

		/// <summary>
		/// For tests only: from here on a purchase succeeds and is kept, and a restore returns it.
		/// </summary>
		public void AnswerPaid() {
			answersPaid = true;
		}

		public void RequestForBillingProducts() {
			Console.WriteLine("[Billing] products requested");
			if (DidFinishRequestForBillingProductsEvent != null) {
				DidFinishRequestForBillingProductsEvent(products.Values.ToArray(), null);
			}
		}

		public BillingProduct GetStoreProduct(string _productIdentifier) {
			if (!products.TryGetValue(_productIdentifier, out BillingProduct product)) {
				product = new BillingProduct { ProductIdentifier = _productIdentifier };
				products[_productIdentifier] = product;
			}
			return product;
		}

		public bool IsProductPurchased(BillingProduct _product) {
			return purchased.Contains(_product.ProductIdentifier);
		}

		/// <summary>
		/// The completion event fires before BuyProduct returns, whereas a real store purchase
		/// finishes later, after the platform's payment flow.
		/// </summary>
		public void BuyProduct(BillingProduct _product) {
			BillingTransaction transaction = new BillingTransaction { ProductIdentifier = _product.ProductIdentifier };
			if (answersPaid) {
				purchased.Add(_product.ProductIdentifier);
				transaction.TransactionState = eBillingTransactionState.PURCHASED;
				transaction.VerificationState = eBillingTransactionVerificationState.SUCCESS;
			} else {
				transaction.TransactionState = eBillingTransactionState.FAILED;
				transaction.VerificationState = eBillingTransactionVerificationState.FAILED;
				transaction.Error = "payment declined";
			}
			Console.WriteLine("[Billing] store answered " + transaction.TransactionState + " for " + _product.ProductIdentifier);
			if (DidFinishProductPurchaseEvent != null) {
				DidFinishProductPurchaseEvent(transaction);
			}
		}

		public void RestorePurchases() {
			BillingTransaction[] restored = purchased.Select(id => new BillingTransaction {
				ProductIdentifier = id,
				TransactionState = eBillingTransactionState.RESTORED,
				VerificationState = eBillingTransactionVerificationState.SUCCESS
			}).ToArray();
			Console.WriteLine("[Billing] restore found " + restored.Length + " purchase(s)");
			if (DidFinishRestoringPurchasesEvent != null) {
				DidFinishRestoringPurchasesEvent(restored, null);
			}
		}
	}
}
