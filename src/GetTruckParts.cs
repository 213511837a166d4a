/*
 * Builds the selected truck from a list of per-vehicle upgrade records. Start records the wheel
 * and hub rest positions, then loadTrucks decodes the Base64 BinaryFormatter data in PlayerPrefs
 * into upgrades and calls GetParts. GetParts resets the frame and picks the body, colours,
 * suspension, tire, rim and bead meshes by index from the record. It also puts the wheels back at
 * the recorded positions and pushes the derived engine speed and force into the controls script.
 * saveTrucks writes upgrades back the same way, and changeRims reapplies rims and recomputes the
 * base and upgrade engine figures after an edit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class GetTruckParts : MonoBehaviour {
	
	public Transform frame;
	public int selectTruck;
	public ImpactMeshDeform damageScript;
	public GameObject[] Bodies;
	public Transform rearRunningGear;
	public Transform frontRunningGear;
	public ConfigurableJoint frontAxleJoint;
	public ConfigurableJoint rearAxleJoint;
	public float axleLimit;
	public float[] suspensionLengths;
	public MeshFilter[] shockTops;
	public MeshFilter[] shockBottoms;
	public SkinnedMeshRenderer[] Springs;
	public Mesh[] shockTopMeshes;
	public Mesh[] shockBottomMeshes;
	public Mesh[] springMeshes;
	public GameObject[] rightTires;
	public GameObject[] leftTires;
	public Mesh[] tireMeshes;
	public Mesh[] leftTireMeshes;
	public Mesh[] tireColliders;
	public MeshFilter[] rims;
	public Mesh[] rimMeshes;
	public TruckControls truckScript;
	public int[] engineSpeeds;
	public int[] engineForces;
	public float tireSizePowerMultiplyer;
	private SoftJointLimit axleLimits;
	public Material mainMaterial;
	public Material rimMaterial;
	public Material paintChipMaterial;
	public bool usePlayerPrefs;
	[HideInInspector]
	public float finalMotorForce;
	[HideInInspector]
	public float finalMotorSpeed;
	[HideInInspector]
	public float baseForce;
	[HideInInspector]
	public float baseSpeed;
	[HideInInspector]
	public float upgradeForce;
	[HideInInspector]
	public float upgradeSpeed;
	[HideInInspector]
	public bool dealer;
	[HideInInspector]
	public Vector3 fWheelStartPos;
	[HideInInspector]
	public Vector3 rWheelStartPos;
	[HideInInspector]
	public Vector3 hubPos;
	private ConfigurableJoint[] tirejoints = new ConfigurableJoint[4];
	public TruckStats truckStats;
	public Transform hub;
	public Transform rHub;
	public GameObject[] monsterRims;
	public Transform rLink;
	public Transform lLink;
	public TruckControls controlScript;
	public Get6x6Parts sixParts;
	public MeshFilter[] beeds;
	public Mesh[] beedTypes;
	public Material[] beedMaterials;
	
	public List<TruckUpgrades> upgrades = new List<TruckUpgrades>();

	void Awake(){
		// Set in Awake so it is already in place when Start calls loadTrucks and the
		// BinaryFormatter runs.
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
	}
	void Start () {
		// rightTires[0] is the rear wheel and [1] the front; these are captured before loadTrucks
		// so each GetParts starts the wheels from the same place.
		rWheelStartPos = rightTires[0].transform.localPosition;
		fWheelStartPos = rightTires[1].transform.localPosition;
		hubPos = hub.localPosition;
		loadTrucks();
	}

	public void GetParts(){
		frame.localPosition = Vector3.zero;
		frame.localRotation = Quaternion.Euler(Vector3.zero);
		frame.GetComponent<Rigidbody>().velocity = Vector3.zero;
		frame.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

		// Outside dealer mode the saved selection is used; in dealer mode selectTruck keeps
		// whatever value it already holds.
		if(dealer == false)
			selectTruck = PlayerPrefs.GetInt("SelectedVehicle");

		// Each of these values is an index into the mesh, material or value arrays used below, so
		// it must lie within that array's bounds.
		int select = upgrades[selectTruck].vehicleType;
		int suspension = upgrades[selectTruck].suspension;
		int tires = upgrades[selectTruck].tires;
		int rims = upgrades[selectTruck].rims;
		int engine = upgrades[selectTruck].engine;
		int bodykit = upgrades[selectTruck].bodyKit;
		int beedType = upgrades[selectTruck].beeds;
		// TruckStats on the chosen body supplies its meshes, rear axle position, hood length and
		// base engine values.
		truckStats = Bodies[select].GetComponent<TruckStats>();

		if(bodykit == 1){
			Bodies[select].GetComponent<MeshFilter>().mesh = truckStats.offroadMesh;
		}
		else{
			Bodies[select].GetComponent<MeshFilter>().mesh = truckStats.mainMesh;
		}

		TruckUpgrades.myColor col = upgrades[selectTruck].vehicleColor;
		// Alpha is forced to 1, and the paint chips take the same colour as the body.
		mainMaterial.color = new Color(col.r,col.g,col.b,1);
		paintChipMaterial.color = new Color(col.r,col.g,col.b,1);
		col = upgrades[selectTruck].rimColor;
		rimMaterial.color = new Color(col.r,col.g,col.b,1);

		rearRunningGear.gameObject.SetActive(false);
		frontRunningGear.gameObject.SetActive(false);

		rearRunningGear.localPosition = Vector3.up*truckStats.rearAxlePosition;
		rearRunningGear.localRotation = Quaternion.Euler(Vector3.zero);

		foreach(GameObject thePiece in Bodies)thePiece.SetActive(false);
		Bodies[select].SetActive(true);

		damageScript.deformMesh = Bodies[select].GetComponent<MeshFilter>();
		damageScript.hoodUpMoveDeformSize = truckStats.hoodLength;
		
		// Both axles use the same suspension length, but the front joint targets along local up
		// and the rear along forward.
		frontAxleJoint.targetPosition = Vector3.up*suspensionLengths[suspension];
		rearAxleJoint.targetPosition = Vector3.forward*suspensionLengths[suspension];
		axleLimits.limit = axleLimit;
		frontAxleJoint.linearLimit = axleLimits;
		rearAxleJoint.linearLimit = axleLimits;


		rearAxleJoint.transform.localPosition = Vector3.zero;
		frontAxleJoint.transform.localPosition = Vector3.zero;
		frontAxleJoint.transform.localEulerAngles = Vector3.right*90;
		
		rightTires[0].transform.localPosition = rWheelStartPos;
		// Left wheels mirror the right ones across x: a right rear at (1.2, 0, -2) puts the left
		// rear at (-1.2, 0, -2).
		leftTires[0].transform.localPosition = new Vector3(-rWheelStartPos.x,rWheelStartPos.y,rWheelStartPos.z);
		rightTires[0].transform.localEulerAngles = Vector3.zero;
		leftTires[0].transform.localEulerAngles = Vector3.zero;

		rightTires[1].transform.localPosition = fWheelStartPos;
		leftTires[1].transform.localPosition = new Vector3(-fWheelStartPos.x,fWheelStartPos.y,fWheelStartPos.z);
		rightTires[1].transform.localEulerAngles = Vector3.zero;
		leftTires[1].transform.localEulerAngles = Vector3.zero;

		hub.localPosition = hubPos;
		// rHub mirrors hub across x: a hubPos.x of 0.8 gives rHub an x of -0.8, with y and z
		// unchanged.
		rHub.localPosition = hubPos-Vector3.right*hubPos.x*2;

		rearRunningGear.gameObject.SetActive(true);
		frontRunningGear.gameObject.SetActive(true);

		foreach(MeshFilter shock in shockTops){
			shock.mesh = shockTopMeshes[suspension];
		}
		foreach(MeshFilter shock in shockBottoms){
			shock.mesh = shockBottomMeshes[suspension];
		}
		foreach(SkinnedMeshRenderer spring in Springs){
			spring.sharedMesh = springMeshes[suspension];
		}

		foreach(GameObject tire in rightTires){
			tire.GetComponent<MeshFilter>().mesh = tireMeshes[tires];
			tire.GetComponent<MeshCollider>().sharedMesh = tireColliders[tires];
		}
		foreach(GameObject tire in leftTires){
			tire.GetComponent<MeshFilter>().mesh = leftTireMeshes[tires];
			tire.GetComponent<MeshCollider>().sharedMesh = tireColliders[tires];
		}
		foreach(MeshFilter rim in this.rims){
			rim.mesh = rimMeshes[rims];
		}
		foreach(MeshFilter beed in beeds){
			// A beedType of 0 hides the beads; higher values are 1-based into beedTypes and
			// beedMaterials, so 2 uses index 1.
			if(beedType!=0){
				beed.gameObject.SetActive(true);
				beed.sharedMesh = beedTypes[beedType-1];
				beed.GetComponent<MeshRenderer>().material = beedMaterials[beedType-1];
			}
			else{
				beed.gameObject.SetActive(false);
			}
		}
		// Tire index 9 is the one choice that shows the monster rims; every other index hides
		// them.
		if(tires == 9){
			foreach(GameObject mRim in monsterRims)mRim.SetActive(true);
		}
		else{
			foreach(GameObject mRim in monsterRims)mRim.SetActive(false);
		}

		// Link height follows the rear axle's offset from 3.3: a rearAxlePosition of 3.5 puts both
		// links at y 2.18.
		rLink.localPosition = new Vector3(rLink.localPosition.x,1.98f+(truckStats.rearAxlePosition-3.3f),rLink.localPosition.z);
		lLink.localPosition = new Vector3(lLink.localPosition.x,1.98f+(truckStats.rearAxlePosition-3.3f),lLink.localPosition.z);

		// Index 0 of engineSpeeds and engineForces is the stock engine, so upgrade values are the
		// difference from it. With engineForces {100, 150}, engine 1, tires 2 and a multiplier of
		// 5, upgradeForce is 150 + 10 - 100 = 60 and finalMotorForce is enginePower + 160.
		baseSpeed = truckStats.engineSpeed+engineSpeeds[0];
		baseForce = truckStats.enginePower+engineForces[0];

		upgradeSpeed = engineSpeeds[engine]-engineSpeeds[0];
		upgradeForce = engineForces[engine]+tireSizePowerMultiplyer*tires-engineForces[0];

		finalMotorSpeed = truckStats.engineSpeed+engineSpeeds[engine];
		finalMotorForce = truckStats.enginePower+engineForces[engine]+tireSizePowerMultiplyer*tires;
		truckScript.Speed = finalMotorSpeed;
		truckScript.motorForce = finalMotorForce;
		truckScript.updateCenterOfMass();
		controlScript.steeringWheel = GameObject.Find("SteeringWheel").transform;

		// Vehicle type 8 hands further setup to sixParts.GetParts.
		if(select == 8){
			sixParts.GetParts();
		}
	}

	public void loadTrucks(){
		// With no saved data nothing happens, so upgrades keeps its inspector contents and
		// GetParts is not called from here.
		string data = PlayerPrefs.GetString("Trucks");
		if(string.IsNullOrEmpty(data) == false){
			BinaryFormatter bf = new BinaryFormatter();
			var stream = new MemoryStream(Convert.FromBase64String(data));
			upgrades = (List<TruckUpgrades>)bf.Deserialize(stream);
			// Clamps the saved selection to the last record so GetParts does not index past the
			// list when records have been removed.
			if(PlayerPrefs.GetInt("SelectedVehicle") > upgrades.Count-1)PlayerPrefs.SetInt("SelectedVehicle",upgrades.Count-1);
			GetParts();
		}
	}
	
	public void saveTrucks(){
		BinaryFormatter bf = new BinaryFormatter();
		var stream = new MemoryStream();
		bf.Serialize(stream, upgrades);
		// Stored as Base64 text because PlayerPrefs holds strings; loadTrucks decodes it the same
		// way.
		PlayerPrefs.SetString("Trucks", Convert.ToBase64String(stream.GetBuffer()));
	}

	public void changeRims(){
		// Uses truckStats from the last GetParts and leaves finalMotorSpeed, finalMotorForce and
		// truckScript as GetParts set them.
		int rims = upgrades[selectTruck].rims;
		foreach(MeshFilter rim in this.rims){
			rim.mesh = rimMeshes[rims];
		}
		int engine = upgrades[selectTruck].engine;
		int tires = upgrades[selectTruck].tires;
		
		baseSpeed = truckStats.engineSpeed+engineSpeeds[0];
		baseForce = truckStats.enginePower+engineForces[0];
		
		upgradeSpeed = engineSpeeds[engine]-engineSpeeds[0];
		upgradeForce = engineForces[engine]+tireSizePowerMultiplyer*tires-engineForces[0];
		if(upgrades[selectTruck].vehicleType == 8){
			sixParts.changeRims();
		}
	}
}
