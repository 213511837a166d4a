/*
 * Applies the selected truck's upgrade choices from partsScript to extra wheels: the tires index
 * picks visual and collider meshes, with left tires taking leftTireMeshes, and the rims index
 * picks rim meshes.
 */
using UnityEngine;

public class Get6x6Parts : MonoBehaviour {
	public GetTruckParts partsScript;
	public GameObject[] rightTires;
	public GameObject[] leftTires;
	public MeshFilter[] rims;
	
	// Fits the selected truck's tires and rims to the third axle.
	public void GetParts(){
		int tires = partsScript.upgrades[partsScript.selectTruck].tires;
		foreach(GameObject tire in rightTires){
			tire.GetComponent<MeshFilter>().mesh = partsScript.tireMeshes[tires];
			tire.GetComponent<MeshCollider>().sharedMesh = partsScript.tireColliders[tires];
		}
		foreach(GameObject tire in leftTires){
			tire.GetComponent<MeshFilter>().mesh = partsScript.leftTireMeshes[tires];
			tire.GetComponent<MeshCollider>().sharedMesh = partsScript.tireColliders[tires];
		}
		changeRims();
	}
	
	public void changeRims(){
		// Reads the rims index from upgrades again, so calling it alone after only the rim choice
		// changes still works.
		int rims = partsScript.upgrades[partsScript.selectTruck].rims;
		foreach(MeshFilter rim in this.rims){
			rim.mesh = partsScript.rimMeshes[rims];
		}
	}
}
