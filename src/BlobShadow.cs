using UnityEngine;

public class BlobShadow : MonoBehaviour {

public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Fixed 90 degree tilt on x; only the target's z rotation is copied.
		transform.eulerAngles =  new Vector3(90, 0, target.eulerAngles.z);
	}
}
