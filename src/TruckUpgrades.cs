using System;

[Serializable]
public class TruckUpgrades {
	
	[Serializable]
	public class myColor {
		public float r, g, b;
		public myColor(float r, float g, float b){
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}
	
	public int vehicleType;
	public int suspension;
	public int tires;
	public int rims;
	public int engine;
	public int bodyKit;
	public int beeds;
	public myColor vehicleColor = new myColor(1,1,1);
	public myColor rimColor = new myColor(1,1,1);
	// Bought part numbers as comma lists such as ",0,2,"; null until the first purchase.
	public string pEngine, pSuspension, pTires, pRims, pBody;
}
