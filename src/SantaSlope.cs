/*
 * Shows a prompt for another game on some launches and hides itself whenever another menu is open.
 * Clicks are raycast from the UI camera against the yes and no objects.
 */
using UnityEngine;

public class SantaSlope : MonoBehaviour {

	public GameObject menu;

	public GameObject whatsNewMenu;
	public GameObject userNameMenu;

	public GameObject rateMenu;

	public GameObject yes;
	public GameObject no;

	public Camera UICam;

	// Use this for initialization
	void Start () {


		// The draw runs on every launch, so the prompt shows on one launch in four until it has
		// been accepted.
		int go = Random.Range(0,4);


		if (PlayerPrefs.GetInt ("SantaSlopes") != 1 && go == 1) {
		
			menu.SetActive(true);
			
			
		} else {
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {

		// The other three menus take priority, and deactivating this object also stops its Update.
		if (whatsNewMenu.activeSelf || userNameMenu.activeSelf || rateMenu.activeSelf) {
				gameObject.SetActive (false);
			}

		if (Input.GetMouseButtonDown (0)) {
						Ray ray = UICam.ScreenPointToRay (Input.mousePosition);
						RaycastHit hit;


						if (Physics.Raycast (ray, out hit, 100.0f)) {

								if (hit.collider.gameObject == yes) {
					// The saved flag stops the prompt from appearing again.
					PlayerPrefs.SetInt ("SantaSlopes", 1);
									menu.SetActive (false);
				
					if(Application.platform == RuntimePlatform.Android){
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.BelvonoGames.SlipperySlope");
					}else if(Application.platform == RuntimePlatform.IPhonePlayer){
						Application.OpenURL("https://itunes.apple.com/us/app/santas-slippery-slope/id585143256?mt=8");
					}

						// The whole object is turned off, so no further clicks are handled.
						gameObject.SetActive(false);
								}
								if (hit.collider.gameObject == no) {
						gameObject.SetActive(false);
								}
				

						}
				}
	}
}
