/*
 * Runs the in-game pause menu from Escape and from clicks ray-cast through the UI camera. It
 * pauses by setting Time.timeScale to 0 and resumes at 1, while tweening the menu out of, or back
 * into, the pause button. StartGame puts the vehicle back on the starting platform and, unless the
 * editor was used, starts a timed run through LevelStuff. LevelStuff calls levelPopUp when a run
 * ends.
 */
using UnityEngine;

public class InGameButtons : MonoBehaviour {
	public Camera UICam;
	
	public GameObject vehicle;
	
	public GameObject playLevelButton;
	public GameObject pauseButton;
	public GameObject restartButton;
	public GameObject pauseMenu;
	public GameObject resumeButton;
	public GameObject menuButton;
	public GameObject camButton;
	public GameObject editorButton;
	public GameObject changeLevelButton;
	public GameObject levelSelectionMenu;
	public GameObject pauseSubMenu;
	public GameObject levelSelectBackButton;
	public GameObject controls;
	public GameObject everyplayButton;
	
	public GameObject everyPlayMenu;
	public GameObject everyPlayClose;
	
	private bool paused;
	private bool editMode;
	private bool haveEdited;
	
	public LevelEditor editorScript;
	public LevelSelection levelSelector;
	public LevelStuff levelScript;
	public TruckControls truckScript;
	public ImpactMeshDeform deformScript;
	public GetTruckParts partsScript;
	public CameraFollowCollision camScript;

	private void Start () {
		// The menu starts shrunk onto the pause button, so opening tweens grow it out of that
		// button.
		pauseMenu.transform.position = pauseButton.transform.position;
		pauseMenu.transform.localScale = Vector3.zero;
	}
	
	private void setButtons () {
		// A non-zero timer shows the replay button and moves the camera button to x -3; otherwise
		// the camera button sits centred at x 0.
		if (levelScript.timer != 0) {
			everyplayButton.SetActive(true);
			
			camButton.transform.localPosition = new Vector3(-3, -2.8f, 0);
		} else {
			everyplayButton.SetActive(false);
			
			camButton.transform.localPosition = new Vector3(0, -2.8f, 0);
		}
	}

	private void Update () {
		//Android menu button
		if (Input.GetKeyDown(KeyCode.Escape) && !levelScript.levelEndStuff.activeSelf) {
			if (paused == false) {
				// Opening tweens ignore the time scale, which is set to 0 just below; otherwise
				// they would never advance.
				iTween.MoveTo(pauseMenu, iTween.Hash("Position", Vector3.zero, "IsLocal", true, "IgnoreTimeScale", true, "easeType", "easeOutSine", "time", 0.3f));
				iTween.ScaleTo(pauseMenu, iTween.Hash("Scale", Vector3.one, "IgnoreTimeScale", true, "easeType", "easeOutSine", "time", 0.3f));

				paused = true;

				Time.timeScale = 0;

				setButtons();
			} else {
				// While paused, Escape acts only when the back button is active: it leaves a
				// viewed board, then the level list, and closes the menu once the list is hidden.
				if (levelSelectBackButton.activeSelf) {
					if (levelSelectionMenu.activeSelf) {
						if (!levelSelector.viewingBoards) {
							levelSelectionMenu.SetActive(false);

							pauseSubMenu.SetActive(true);
							controls.SetActive(true);

							pauseButton.SetActive(true);
						} else {
							levelSelector.disableBoard();
						}
					} else {
						iTween.MoveTo(pauseMenu, iTween.Hash("Position", pauseButton.transform.position, "easeType", "easeOutSine", "time", 0.3f));
						iTween.ScaleTo(pauseMenu, iTween.Hash("Scale", Vector3.zero, "easeType", "easeOutSine", "time", 0.3f));

						paused = false;

						Time.timeScale = 1;
					}

				}
			}
		}
		
		if (Input.GetMouseButtonUp(0)) {
			// Clicks resolve on release with a 100-unit ray, and only the first matching branch
			// runs.
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit, 100)) {
				if (hit.collider.gameObject == pauseButton && paused == false) {
					iTween.MoveTo(pauseMenu, iTween.Hash("Position", Vector3.zero, "IsLocal", true, "IgnoreTimeScale", true, "easeType", "easeOutSine", "time", 0.3f));
					iTween.ScaleTo(pauseMenu, iTween.Hash("Scale", Vector3.one, "IgnoreTimeScale", true, "easeType", "easeOutSine", "time", 0.3f));
					
					paused = true;
					
					Time.timeScale = 0;

					setButtons();
				}

				else if (hit.collider.gameObject == changeLevelButton) {
					levelSelectionMenu.SetActive(true);
					
					pauseSubMenu.SetActive(false);
					controls.SetActive(false);
					
					pauseButton.SetActive(false);
				}
				
				else if (hit.collider.gameObject == camButton) {
					camScript.switchMode();
					
					iTween.MoveTo(pauseMenu, iTween.Hash("Position", pauseButton.transform.position, "easeType", "easeOutSine", "time", 0.3f));
					iTween.ScaleTo(pauseMenu, iTween.Hash("Scale", Vector3.zero, "easeType", "easeOutSine", "time", 0.3f));
					
					paused = false;
					
					Time.timeScale = 1;
				}
				
				else if (hit.collider.gameObject == levelSelectBackButton) {
					// The back button steps out one level: from a board to the level list, or from
					// the list to the pause submenu.
					if (!levelSelector.viewingBoards) {
						levelSelectionMenu.SetActive(false);
						
						pauseSubMenu.SetActive(true);
						controls.SetActive(true);
						
						pauseButton.SetActive(true);
					} else {
						levelSelector.disableBoard();
					}
				}
				
				else if (hit.collider.gameObject == resumeButton || (hit.collider.gameObject == pauseButton && paused == true)) {
					iTween.MoveTo(pauseMenu, iTween.Hash("Position", pauseButton.transform.position, "easeType", "easeOutSine", "time", 0.3f));
					iTween.ScaleTo(pauseMenu, iTween.Hash("Scale", Vector3.zero, "easeType", "easeOutSine", "time", 0.3f));

					paused = false;
					
					Time.timeScale = 1;
				}
				
				else if (hit.collider.gameObject == restartButton && (levelScript.startTimer || !levelScript.enabled)) {
					// An enabled LevelStuff resets the level and vehicle in place; a disabled one
					// means the whole scene is reloaded.
					if (levelScript.enabled) {
						levelSelector.loadLevel();

						StartGame();
					} else {
						Application.LoadLevel(Application.loadedLevel);
					}
				}
				
				else if (hit.collider.gameObject == playLevelButton && GameObject.Find("StartingPlatform(Clone)")) { 
					StartGame();
				}
				
				else if (hit.collider.gameObject == menuButton) {
					// Time scale outlives a scene load, so it is reset before scene 1 loads.
					Time.timeScale = 1;
					
					Application.LoadLevel(1);
				}
				
				else if (hit.collider.gameObject == everyplayButton) {
					// A stored value of 0 plays the last recording; any other value shows the
					// recording menu instead.
					if (PlayerPrefs.GetInt("DontUseEveryPlay") == 0) {
						Everyplay.PlayLastRecording();
					} else {
						everyPlayMenu.SetActive(true);
					}
				}

				else if (hit.collider.gameObject == everyPlayClose) {
					everyPlayMenu.SetActive(false);
				}
				
				else if (hit.collider.gameObject == editorButton) {
					// haveEdited makes later StartGame calls only reset the vehicle; a second
					// press disables the editor and reloads the scene.
					if (editMode == false) {
						editorScript.enableEditor();
						
						editMode = true;
						
						haveEdited = true;
					} else {
						editorScript.disableEditor();

						editMode = false;

						Application.LoadLevel(Application.loadedLevel);
					}

					iTween.MoveTo(pauseMenu, iTween.Hash("Position", pauseButton.transform.position, "easeType", "easeOutSine", "time", 0.3f));
					iTween.ScaleTo(pauseMenu, iTween.Hash("Scale", Vector3.zero, "easeType", "easeOutSine", "time", 0.3f));

					paused = false;

					Time.timeScale = 1;

				}
			}
		}
	}
	
	/// <summary>
	/// Closes the level list and the menu, and resumes play at normal speed.
	/// </summary>
	public void loadedLevel () {
		pauseSubMenu.SetActive(true);
		levelSelectionMenu.SetActive(false);
		
		iTween.MoveTo(pauseMenu, iTween.Hash("Position", pauseButton.transform.position, "easeType", "easeOutSine", "time", 0.3f));
		iTween.ScaleTo(pauseMenu, iTween.Hash("Scale", Vector3.zero, "easeType", "easeOutSine", "time", 0.3f));

		paused = false;
		
		Time.timeScale = 1;
		
		controls.SetActive(true);
	}
	
	private void StartGame () {
		deformScript.Reset();
		
		GameObject go = GameObject.Find("StartingPlatform(Clone)");
		
		GameObject.Find("Main Camera").GetComponent<CameraFollowCollision>().resetCam();
		
		// The vehicle is placed 3 units above the platform and turned 90 degrees about y from the
		// platform's heading.
		vehicle.transform.position = go.transform.position + new Vector3(0, 3, 0);
		
		vehicle.transform.eulerAngles = go.transform.eulerAngles + Vector3.up * 90;
		vehicle.GetComponent<Rigidbody>().velocity = Vector3.zero;
		vehicle.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		
		truckScript.axis1 = 0;
		
		// Child bodies are zeroed too, so no motion carries over from the previous attempt.
		Rigidbody[] vehicleParts = vehicle.GetComponentsInChildren<Rigidbody>();
		
		foreach (Rigidbody rb in vehicleParts) {
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
		}
		
		// setGear toggles between -1 and 1, so this returns a reversing truck to forward.
		if (truckScript.reverse == -1) {
			truckScript.setGear();
		}
		
		// Without edits, LevelStuff is enabled and reset, and its Update starts the timer once the
		// vehicle moves.
		if (!haveEdited) {
			levelSelector.loadLevel();
			
			playLevelButton.SetActive(false);
			
			levelScript.enabled = true;
			levelScript.startGame();
		}
	}
	
	/// <summary>
	/// Shows the level list and play button at the end of a run; unlike the pause paths, it leaves
	/// the time scale and paused flag as they were.
	/// </summary>
	public void levelPopUp () {
		iTween.MoveTo(pauseMenu, iTween.Hash("Position", Vector3.zero, "IsLocal", true, "IgnoreTimeScale", true, "easeType", "easeOutSine", "time", 0.3f));
		iTween.ScaleTo(pauseMenu, iTween.Hash("Scale", Vector3.one, "IgnoreTimeScale", true, "easeType", "easeOutSine", "time", 0.3f));

		levelSelectionMenu.SetActive(true);
		
		pauseSubMenu.SetActive(false);
		controls.SetActive(false);
		
		playLevelButton.SetActive(true);
		
		levelSelector.endLevel();
	}
}
