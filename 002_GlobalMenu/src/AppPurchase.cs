/*
 * Defines two callbacks, each passed an error string and a data object.
 */
using UnityEngine;


public interface AppPurchasePurchaseProductCallback {

	void PurchaseProductDone(string error, object data);
};


public interface AppPurchaseOpenCallback {

	void OpenDone(string error, object data);
};
