// Stands in for the app store behind InAppVehicle: every purchase is unpaid unless a test says otherwise.
using UnityEngine;

public static class AppStore {
	static bool paid;

	public static bool Purchase (int product) {
		Debug.Log("AppStore.Purchase(" + product + ") -> " + (paid ? "paid" : "unpaid"));
		return paid;
	}

	public static void SetPaidForTest (bool paid) { AppStore.paid = paid; }
}
