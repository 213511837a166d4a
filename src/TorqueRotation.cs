/*
 * Each frame it applies force as torque about the world up axis to target and prints the gap
 * between target's yaw and wantedRot.
 */
using UnityEngine;

public class TorqueRotation : MonoBehaviour {
    public float wantedRot;
    public Rigidbody target;
    public float force;
	void Start () {
	
	}
	
	void Update () {
        float targetRot = target.rotation.eulerAngles.y;
        float diff = targetRot - wantedRot;
        print(diff);
        target.AddTorque(Vector3.up * force);
	}
}
