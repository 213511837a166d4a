/*
 * Offers a rating prompt on some launches and handles the yes and no buttons by raycasting clicks
 * from the UI camera. The choice is saved in PlayerPrefs, and the prompt gives way to the
 * what's-new menu.
 */
using UnityEngine;

public class RateAppMenu : MonoBehaviour {

	public GameObject menu;

	public GameObject yes;
	public GameObject no;

	public GameObject whatsNewMenu;

	public Camera UICam;
	// Use this for initialization
	void Start () {
		print (PlayerPrefs.GetFloat ("PipedTime"));

		// The prompt needs a nonzero "PipedTime" and no stored rating. Random.Range(0,4) returns 0
		// to 3, so it then shows on one launch in four.
		if (PlayerPrefs.GetInt ("Rated") != 1 && PlayerPrefs.GetFloat ("PipedTime") != 0) {
			int go = Random.Range(0,4);
			
			if(go == 1){
	
				menu.SetActive(true);
			}else{
				gameObject.SetActive(false);
			}

				
		} else {
			gameObject.SetActive(false);
		}


	}
	
	// Update is called once per frame
	void Update () {

		// While the what's-new menu is open, the prompt is hidden on every frame.
		if (whatsNewMenu.activeSelf) {
						menu.SetActive (false);

				}
		if (Input.GetMouseButtonDown (0)) {
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			
			if (Physics.Raycast(ray, out hit, 100.0f)) {

				// Saving "Rated" as 1 keeps the prompt from showing on later launches. The store
				// page opens only on Android or iOS.
				if(hit.collider.gameObject == yes){
					PlayerPrefs.SetInt("Rated", 1);
					
					menu.SetActive(false);
					
					if(Application.platform == RuntimePlatform.Android){
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.BelvonoGames.TruckTrials2");
						
					} else if(Application.platform == RuntimePlatform.IPhonePlayer){
						Application.OpenURL("https://itunes.apple.com/us/app/truck-trials-2-farm-house-4x4/id988645241?mt=8");
					}
					
				}
				if(hit.collider.gameObject == no){
					
					menu.SetActive(false);
					
				}
				

			}
		}
	}
}
