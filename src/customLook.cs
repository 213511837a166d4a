using UnityEngine;

/// <summary>
/// Each frame it sets its local rotation to chooseLook scaled by the angle between its own and
/// target's position vectors.
/// </summary>
public class customLook : MonoBehaviour {
    public Transform target;
    public Vector3 chooseLook;
	void Start () {
	
	}
	
	void Update () {
        float angleDif = Vector3.Angle(transform.position, target.position);
        transform.localEulerAngles = new Vector3(chooseLook.x * angleDif, chooseLook.y * angleDif, chooseLook.z * angleDif);
	}
}
