using UnityEngine;

/// <summary>
/// The level camera. smoothCamera's drag orbit (two fingers in editor mode) turns target, and
/// camFollow, a child of target at offset, turns with it. The camera eases to camFollow, or to
/// the first hit of collisionLayers between target and camFollow, and looks at target.
/// </summary>
public class CameraFollowCollision : smoothCamera {
	public Transform camFollow;
	public Vector3 offset;
	public LayerMask collisionLayers;
	private bool highView;
	
	void Start () {
		camFollow.parent = target;
		resetCam();
	}
	
	void LateUpdate () {
		transform.position = Vector3.Lerp(transform.position, followPoint(), Time.deltaTime * 5);
		transform.LookAt(target);
	}
	
	Vector3 followPoint () {
		// The high view swings the offset up by 60 degrees, keeping the zoomed distance.
		camFollow.localPosition = highView ? Quaternion.Euler(60, 0, 0) * offset : offset + Vector3.up * height;
		Vector3 dir = camFollow.position - target.position;
		RaycastHit hit;
		if (Physics.Raycast(target.position, dir, out hit, dir.magnitude, collisionLayers))
			return hit.point;
		return camFollow.position;
	}
	
	public void resetCam () {
		transform.position = followPoint();
		transform.LookAt(target);
	}
	
	public void switchMode () {
		highView = !highView;
	}
}
