/*
 * Turns screen input into raycasts from the UI camera and sends "OnRaycastHit" to whatever
 * collider each ray hits within 100 units. Start picks touch or mouse handling once, and
 * LateUpdate then polls the chosen input every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUITouchButtonClick : MonoBehaviour {

	public Camera UICam;
	public Color clickColor;
	public List<string> clickTags;
	public float scaleAmount;

	bool PC;

	void Start(){


		// Only iOS and Android use touches; every other platform, the editor included, uses the
		// mouse.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			PC = false;		
		} else {
			PC = true;
		}



	}

	void LateUpdate () {
		
	
		if (!PC) {



			foreach ( Touch touch in Input.touches) {

				Ray ray = UICam.ScreenPointToRay(touch.position);
				RaycastHit hit;

				
				// This runs for every active touch on every frame, so a held finger sends the
				// message again each frame.
				if (Physics.Raycast(ray, out hit, 100.0f)) {
					hit.collider.SendMessage("OnRaycastHit", SendMessageOptions.DontRequireReceiver);
					
				}



			}

		}

		 // GetMouseButton is true for as long as the left button is held, not only on the frame it
		 // is pressed.
		 if (PC && Input.GetMouseButton(0)) {

			
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			
			if (Physics.Raycast(ray, out hit, 100.0f)) {

				hit.collider.SendMessage("OnRaycastHit", SendMessageOptions.DontRequireReceiver);
				
			}



		}

	}

}
