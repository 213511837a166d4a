/*
 * Lays skid marks under a wheel while it touches the level, and only in snow mode. Collision
 * callbacks keep the contact height and a grounded flag, and FixedUpdate reads both to add or
 * break the mark strip.
 */
using UnityEngine;

public class NewTracks : MonoBehaviour {

	public Skidmarks skidM;
	public Transform pos;
	public Rigidbody rigid;

	float height;


	Vector3 lastPos;

	bool inAir = true;
	int track;

	void Start(){

		// Outside snow mode, both the Skidmarks component and this one are removed.
		if (PlayerPrefs.GetInt ("SnowMode") != 1) {

			if(skidM != null){
				Destroy(skidM);
			}
			
			Destroy(this);
		}

	}



	void OnCollisionEnter(Collision collider){

		CancelInvoke ("SetAir");


	}

	void OnCollisionStay(Collision collider) {

		height = collider.contacts[0].point.y;

		if (collider.gameObject.tag == "Level") {

			inAir = false;

		} else {


			inAir = true;
		}

	}


	void OnCollisionExit(Collision collider){

	
		// The short delay lets OnCollisionEnter cancel the switch to airborne, so a brief bounce
		// does not break the strip.
		Invoke ("SetAir", .2f);
	}

	void SetAir(){

		inAir = true;

	}


	void FixedUpdate(){

		// A track value of -1 makes the next mark start a new strip, so a jump of more than 2
		// units between steps leaves no streak.
		if (inAir || Vector3.Distance (lastPos, pos.position) > 2f) {
			track = -1;
		} else {

			
			Vector3 pos2 = new Vector3(pos.position.x,height, pos.position.z);
			
			// The mark sits at the recorded contact height and uses the returned index to continue
			// the same strip next step.
			track = skidM.AddSkidMark(pos2, Vector3.up +rigid.velocity.normalized*1.2f, 1f, track);
		}

		lastPos = pos.position;

	}




}
