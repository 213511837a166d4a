/*
 * Each frame turns this object to face the target's position plus offset. It then rebuilds every
 * Euler angle as angle times the selectiveLook component plus the rotReverse component. isLocal
 * chooses whether that rebuild uses local or world angles, and Start caches the transform for
 * these per-frame calls.
 */
using UnityEngine;

public class LookAtWithOffset : MonoBehaviour {
	
	public Transform target;
	public Vector3 offset;
	
	public Vector3 rotReverse;
	
	private Transform thisTransform;
	public Vector3 selectiveLook;
	
	public bool isLocal;
	
	// Use this for initialization
	void Start () 
	{
		thisTransform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		thisTransform.LookAt(new Vector3(target.position.x + offset.x, 
				target.position.y + offset.y, 
				target.position.z + offset.z));
		
		// Example: with selectiveLook (0,1,0) and rotReverse (0,180,0), a look result of (20,30,0)
		// becomes (0,210,0), so only yaw is kept and turned half a turn.
		if (isLocal)
		thisTransform.localEulerAngles = new Vector3 (
		thisTransform.localEulerAngles.x * selectiveLook.x + rotReverse.x, 
		thisTransform.localEulerAngles.y * selectiveLook.y + rotReverse.y, 
		thisTransform.localEulerAngles.z * selectiveLook.z + rotReverse.z);
		
		else
		thisTransform.eulerAngles = new Vector3 (
		thisTransform.eulerAngles.x * selectiveLook.x + rotReverse.x, 
		thisTransform.eulerAngles.y * selectiveLook.y + rotReverse.y, 
		thisTransform.eulerAngles.z * selectiveLook.z + rotReverse.z);
	}
}
