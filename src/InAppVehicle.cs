using UnityEngine;

public class InAppVehicle : MonoBehaviour {
	public VehicleEditor editorScript;
	
	// product is the vehicle type minus 7.
	public void BuyVehicle(int product){
		if(AppStore.Purchase(product)){
			VehicleBuy(product);
		}
	}
	
	// Unlocks the vehicle and adds its price to the money, so the dealer's purchase button pays for it.
	public void VehicleBuy(int product){
		PlayerPrefs.SetInt("PurchaseVehicle" + product, 1);
		int price = editorScript.truckPartsScript.Bodies[product + 7].GetComponent<TruckStats>().price;
		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + price);
		editorScript.UpdateMoney();
		editorScript.purchaseVehicleCash.SetActive(false);
	}
}
