/*
 * Drives the main menu. On each left-button release it casts a ray from the UI camera and acts on
 * whichever button collider was hit: opening a submenu, starting play, loading a level or toggling
 * shadows. Submenus slide in through IntoMenu and out through OutOfMenu with iTween, and disable
 * hides them once the slide time has passed. Escape and the exit button share goBack, which quits,
 * leaves dealer or edit mode, closes the store, or closes the open submenu depending on the menu's
 * state. Play is refused with a sound and a prompt when the upgrades list is empty.
 */
using UnityEngine;

public class MenuButtons : MonoBehaviour {
	public Camera UICam;
	public Camera levelSelectionCam;
	public GameObject[] buttons;
	public GameObject garageButtons,levelButtons,exitButton,moreGamesButton;
	public GameObject camLookAt, camParent,levelSelection,levelSelectLeft,levelSelectRight,finalPlayButton,levelSelectCamFade,toggleShadow,optionsMenu,storeMenu,mainCam;
	public GameObject loading,UIParent,mainButtonsParent,exitIcon,backIcon;
	public GameObject editorPlayButton,everyplayButton,twitterButton;
	public VehicleEditor editorScript;
	Vector3 camLookStart;
	public Rigidbody vehicleMain;

	public menuLevelLoad levelLoadScript;
	int currentLevel;
	public UILabel levelNameText;
	public VehicleEditor garageScript;
	public AudioSource sounds;
	public AudioClip menuSwooshIn,menuSwooshOut,cantPlay;
	public TweenScale buyVehicle;
	public TweenColor tutorialColor;
	public OptionsMenu options;

	// Use this for initialization
	void Start () {
		// A GarageMode value of 1 opens the garage shortly after load, and it is cleared first so
		// it fires only once.
		if(PlayerPrefs.GetInt("GarageMode") == 1){
			PlayerPrefs.SetInt("GarageMode",0);
			Invoke("intoGarage",0.2f);
		}
		Invoke("startMusic",0.2f);
	}

	void startMusic(){
		options.checkOptions();

	}
	
	void intoGarage(){
		IntoMenu(garageButtons);
	}


	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonUp(0)){
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,100)){

				// Buttons are matched by their slot in buttons: 0 garage, 1 store, 2 options, 3
				// play.
				if(hit.collider.gameObject == buttons[0] ){
					IntoMenu(garageButtons);
					tutorialColor.PlayForward();
					tutorialColor.Reset();
					tutorialColor.enabled = false;
				}
				else if(hit.collider.gameObject == buttons[1] ){
					IntoMenu(storeMenu);
				}
				else if(hit.collider.gameObject == buttons[2] ){
					IntoMenu(optionsMenu);
				}
				else if(hit.collider.gameObject == buttons[3] || hit.collider.gameObject == editorPlayButton){
					// Play needs at least one vehicle in the upgrades list.
					if(editorScript.truckPartsScript.upgrades.Count > 0){

						OutOfMenu();
						// The camera's own movement scripts are switched off so that only the
						// iTween moves below position and turn it.
						mainCam.GetComponent<MenuCamMovement>().enabled = false;
						mainCam.GetComponent<MenuCamMovement>().CancelInvoke();
						mainCam.GetComponent<LookAtWithOffset>().enabled = false;

						iTween.MoveTo(mainCam, iTween.Hash("position", new Vector3(0,12,-11), "easeType", "easeOutSine", "time", 2f));
						iTween.RotateTo(mainCam, iTween.Hash("rotation", new Vector3(0,180,0), "easeType", "easeOutSine", "time", 2f));

						UIParent.SetActive(false);

						if(garageScript.dealerMode)garageScript.DisableDealer();

						// A delay of 2.1 s lets the 2 s camera move finish before the loading
						// screen shows; LoadLevel follows 2 s after that.
						Invoke("startGame",2.1f);

						mainCam.GetComponent<PointSplinePathFollow>().enabled = false;

					}
					else{
						sounds.PlayOneShot(cantPlay);
						buyVehicle.Reset();
						buyVehicle.PlayForward();
						tutorialColor.Play();
					}
				}

				// This is a separate if chain, so these buttons are still tested after one of the
				// first four has matched.
				if(hit.collider.gameObject == everyplayButton)Everyplay.ShowWithPath("/feed/game");
				else if(hit.collider.gameObject == exitButton ){
					goBack();
				}
				else if(hit.collider.gameObject == moreGamesButton ){
					Application.OpenURL("http://games-studio.example/");
				}
				else if(hit.collider.gameObject == twitterButton ){
					Application.OpenURL("https://twitter.com/games_studio");
				}
				else if(hit.collider.gameObject == finalPlayButton ){
					PlayerPrefs.SetInt("level",currentLevel);
					Application.LoadLevel(1);
				}else if(hit.collider.gameObject == toggleShadow ){
					// Flips ShadowSetting between 0 and 1, then reloads the current scene.
					if(PlayerPrefs.GetInt("ShadowSetting") == 1){
						PlayerPrefs.SetInt("ShadowSetting",0);
					}
					else{
						PlayerPrefs.SetInt("ShadowSetting",1);
					}

					Application.LoadLevel(Application.loadedLevel);
				}


			}
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			goBack();
		}
	}

	void goBack(){
		// A height above 240 means no submenu is open, because IntoMenu lowers mainButtonsParent
		// to 238 and OutOfMenu raises it to 241.9; Escape at that point quits.
		if(mainButtonsParent.transform.position.y > 240){
			Application.Quit();
		}
		else if(garageScript.dealerMode && storeMenu.activeSelf == false){
			if(garageScript.dealerVehicle == 0){
				garageScript.truckPartsScript.upgrades.RemoveAt(garageScript.dealerVehicle);
			}
			garageScript.DisableDealerWithFade();
		}
		else if(garageScript.dealerMode && storeMenu.activeSelf == true){
			IntoMenu(garageButtons);
			// The store is deactivated only after menuMoveTime, once its slide out is done.
			Invoke("disableShop",menuMoveTime);
		}
		else if(garageScript.editMode && storeMenu.activeSelf == false){
			garageScript.DisableEditMode();
		}else if(garageScript.editMode && storeMenu.activeSelf == true){
			IntoMenu(garageButtons);
			Invoke("disableShop",menuMoveTime);
		}
		else{
			OutOfMenu();
		}
	}

	void disableShop(){
		storeMenu.SetActive(false);
	}

	public float menuMoveTime,baseSize,highlightedSize;
	public Color highlightedColor;

	/// <summary>
	/// Every submenu is sent to y 280 and then the requested one to 246.2, so only that one ends up
	/// in view. It is activated first so it is visible while it slides.
	/// </summary>
	public void IntoMenu(GameObject currentMenu){
		currentMenu.SetActive(true);
		iTween.MoveTo(optionsMenu, iTween.Hash("y", 280, "easeType", "easeOutSine", "time", menuMoveTime));
		iTween.MoveTo(garageButtons, iTween.Hash("y", 280, "easeType", "easeOutSine", "time", menuMoveTime));
		iTween.MoveTo(storeMenu, iTween.Hash("y", 280, "easeType", "easeOutSine", "time", menuMoveTime));
		iTween.MoveTo(currentMenu, iTween.Hash("y", 246.2f, "easeType", "easeOutSine", "time", menuMoveTime));

		iTween.MoveTo(mainButtonsParent, iTween.Hash("y", 238f, "easeType", "easeOutSine", "time", menuMoveTime));
		exitIcon.SetActive(false);
		backIcon.SetActive(true);
		sounds.PlayOneShot(menuSwooshIn);
	}

	void OutOfMenu(){
		Invoke("disable",menuMoveTime);
		iTween.MoveTo(optionsMenu, iTween.Hash("y", 280, "easeType", "easeOutSine", "time", menuMoveTime));
		iTween.MoveTo(garageButtons, iTween.Hash("y", 280, "easeType", "easeOutSine", "time", menuMoveTime));
		iTween.MoveTo(storeMenu, iTween.Hash("y", 280, "easeType", "easeOutSine", "time", menuMoveTime));
		iTween.MoveTo(mainButtonsParent, iTween.Hash("y", 241.9f, "easeType", "easeOutSine", "time", menuMoveTime));
		exitIcon.SetActive(true);
		backIcon.SetActive(false);
		sounds.PlayOneShot(menuSwooshOut);
	}

	void displayLevelTitle(){
		// Strips the persistent data folder prefix and the .txt extension, so a file named
		// Canyon.txt in that folder shows as Canyon.
		string levelName = levelLoadScript.levels[currentLevel].Replace(Application.persistentDataPath+"/", string.Empty);
		levelNameText.text = levelName.Replace(".txt", string.Empty);
	}

	void startGame(){
		loading.SetActive(true);
		Invoke("LoadLevel",2);
	}
	void LoadLevel(){
		Application.LoadLevel(2);
	}
	/// <summary>
	/// Runs through Invoke after menuMoveTime, so the submenus are hidden only after they have slid
	/// away.
	/// </summary>
	void disable(){
		storeMenu.SetActive(false);
		optionsMenu.SetActive(false);
		garageButtons.SetActive(false);
	}
	
}
