/*
 * An in-game level editor is driven from Update. Each press first raycasts from the UI camera to
 * handle editor buttons, then from the main camera for the axis-arrow gizmo and for placeable
 * pieces. The selected piece (currentObject) follows the editorArrows gizmo, whose position is
 * snapped to a grid both during mouse drags and during keyboard movement in FixedUpdate. Start
 * builds the category and piece buttons from catagories and levelPieces. Levels are saved and
 * loaded as .txt files in Application.persistentDataPath through saveScript, and the chosen level
 * is stored in PlayerPrefs "CurrentLevel" as the built-in level count plus its file index.
 * enableEditor and disableEditor switch the camera target, the UI and the loaded level between
 * editing and play.
 */
using UnityEngine;
using System.Collections.Generic;			// allows use of list
using System.IO;							// allows for directory and file management
using System;								// allows for element names

public class LevelEditor : MonoBehaviour {
	/// <summary>
	/// One category of the piece menu: Name labels its button, and each value in pieces is an index
	/// into levelPieces that gets its own button under that category button.
	/// </summary>
	[Serializable]
	public class pieceButtonMenus{
		public string Name;
		public int[] pieces;
	}
	
	public bool useEditor;
    /// <summary>
    /// The camera follow component whose target, camFollow parent, offset.z (zoom) and editorMode
    /// are switched here; offset.z is saved in camStartDistance at Start and put back by
    /// disableEditor.
    /// </summary>
    public CameraFollowCollision camScript;
    public GameObject editorArrows;
	public Transform editorCamFollow;
	/// <summary>
	/// Camera target from before enableEditor, handed back to camScript by disableEditor, so
	/// enableEditor has to run first.
	/// </summary>
	private Transform oldCamFollow;
	/// <summary>
	/// Selected piece, or null when nothing is selected; while selected its material's shader is
	/// switched to "Diffuse", and originMaterial is put back on deselect.
	/// </summary>
	private GameObject currentObject;
    public GameObject xArrow, yArrow, zArrow;
    public Camera mainCam;
	public Camera UICam;
    /// <summary>
    /// Screen point that drag deltas are measured from; it is reset each time the gizmo snaps to a
    /// new cell or a rotation step is applied, so each step is measured from the last one.
    /// </summary>
    private Vector2 mouseDown;
    /// <summary>
    /// Which arrow was last grabbed; at most one is true, and they stay set after release until
    /// another arrow is hit. Rotate mode also needs one of them set.
    /// </summary>
    private bool moveX, moveY, moveZ;
    /// <summary>
    /// Cells per world unit: positions are rounded to multiples of 1/gridSnapSize, so 2 gives
    /// half-unit steps. It must be non-zero, since snapped values are divided by it.
    /// </summary>
    public float gridSnapSize;
    /// <summary>
    /// Last snapped gizmo position, compared with each new snapped position to detect that a step
    /// was taken.
    /// </summary>
    private Vector3 startPos;
	private Vector3 startRot;
	public float moveSpeedDamper;
	/// <summary>
	/// Shared material the selected piece had before being highlighted.
	/// </summary>
	private Material originMaterial;

	// Level Building Code
	public GameObject gameControls;					
	public GameObject levelPiecesParent;				// this is the game object that holds all the game object pieces in the hierarchy
	public pieceButtonMenus[] catagories;			// this is what all the buttons in the editor point to
	public List<GameObject> levelPieces;			// this is the list of game object pieces to build a level
	public Transform pieceButtonParent;				// all the buttons in the system are childed to this
	public GameObject pieceButton;					// the button that will be childed to the pannel
	public float buttonSeperation;					// the space between the buttons
	public Vector3 buttonStartPos;					// where the buttons will start getting populated from
	/// <summary>
	/// Indexed like levelPieces, so the button at index i spawns levelPieces[i]; pieces that appear
	/// in no category leave a null entry.
	/// </summary>
	public GameObject[] pieceButtons;				// holds the buttons that will point to the various options
	private GameObject[] catagoryButtons;			// holds the buttons that will be displayed from the catagories
	public Camera listCam;
	public GameObject editorUI;
	public Transform listParent;
	public Transform editorMenu;
	public GameObject rotateButton, moveButton, listControlButton, dynamicButton;
	private bool move, rotate;
	public GameObject rotater, mover;
	public float rotationSensitivity;


	public GameObject camPlane;
	public GameObject restartButton, saveButton, deleteButton, dupButton;
	public GameObject camPlusButton, camMinusButton;
	public GameObject dynCheckMark;
	public GameObject saveMenu, saveFileButton, uploadLevelButton, saveTextBox;
	public GameObject loadMenu, loadPreMenu, loadLevelMenu, loadLevelButton, newLevelButton, chooseLevelLeft, chooseLevelRight, loadLevel;
	public GameObject gamePlayButton;
	public UILabel loadLevelText;
	public UILabel saveLevelText;
	private float camStartDistance;

	public LevelReadAndWrite saveScript;
	/// <summary>
	/// Set by a press that hits any UI collider other than camPlane and cleared on every release;
	/// while set, arrow grabbing, selection, moving and rotating are all skipped.
	/// </summary>
	private bool hitButton;

	/// <summary>
	/// True while the level title is being typed; Update then calls editTitle and FixedUpdate
	/// ignores keyboard movement.
	/// </summary>
	private bool editName;
	/// <summary>
	/// Full paths of the saved .txt files; currentLevel indexes this array.
	/// </summary>
	private string[] levels;
	private int currentLevel;

	private string saveLevelTitle;

	/// <summary>
	/// Set when a press lands on a piece or category button; the release acts on those buttons only
	/// if it is set.
	/// </summary>
	private bool hitPieceButton;

	public UploadLevel levelUploader;
	public LayerMask layerMask;

	/// <summary>
	/// Touch count used to gate editing input; decreases are applied after a delay in Update.
	/// </summary>
	private int touches;

	public LevelSelection levelSelectionScript;
	/// <summary>
	/// Set by the new-level button so that saveLevel works out the new file's level index.
	/// </summary>
	private bool newLevel;
	private TouchScreenKeyboard touchKeyboard;

	/// <summary>
	/// When useEditor is false the component disables itself, but the button menus below are still
	/// built.
	/// </summary>
	void Start() {
		move = true;
		camStartDistance = camScript.offset.z;
        if (useEditor)
            enableEditor();
        else
            gameObject.GetComponent<LevelEditor>().enabled = false;



//******************************** this area of code sets up the level editor buttons ************************************************
		pieceButtons = new GameObject[levelPieces.Count];

		// Row counter for category buttons: each one sits buttonSeperation lower than the one
		// before, e.g. start y 0 and separation 0.5 put the third category at y -1.
		int i = 0;
		catagoryButtons = new GameObject[catagories.Length];
		// this gets the pannels of the game going (each category is a pannel)
		foreach (pieceButtonMenus j in catagories){
			// This part populates the catagory pannel
			GameObject g = Instantiate(pieceButton, Vector3.zero, Quaternion.identity) as GameObject;	
			g.transform.parent = pieceButtonParent;
			g.transform.localPosition = new Vector3(buttonStartPos.x, buttonStartPos.y - (buttonSeperation * i),buttonStartPos.z);
			g.name = j.Name;
			g.GetComponentInChildren<UILabel>().text = j.Name;
			catagoryButtons[i] = g;
			g.GetComponent<UISprite>().color = Color.green;
			i++;
					
					

		// now we need to set up all the buttons that go in each category and disable them
			int a = 0;
			// Piece buttons are children of their category button, stacked downward from one
			// separation below it: the first at -buttonSeperation, the second at -2 times that.
			foreach (int d in j.pieces){
				GameObject f = Instantiate(pieceButton, Vector3.zero, Quaternion.identity) as GameObject;
				f.transform.parent = g.transform;
				f.transform.localPosition = new Vector3(buttonStartPos.x, buttonSeperation * (-a - 1),buttonStartPos.z);
				f.name = levelPieces[d].name;
				f.GetComponentInChildren<UILabel>().text = levelPieces[d].name;
				// Stored by piece index so that a release over this button can map back to
				// levelPieces; a piece listed in two categories keeps only the later button here.
				pieceButtons[d] = f;
				f.SetActive(false);
				a++; 
			}
		}

		// The template button is removed once every copy exists.
		Destroy(pieceButton);
		editorUI.SetActive(false);

	}


	void changeTouchCount(){
		touches = Input.touchCount;		
	}

	
	void Update () {
		if (editName){
			editTitle();
		}
		
		// The camera's follow point eases toward the gizmo by a fraction of 2×deltaTime of the
		// remaining distance each frame.
		editorCamFollow.position = Vector3.Lerp (editorCamFollow.position, editorArrows.transform.position, Time.deltaTime * 2.0f);
		
          
		// A rising or equal count is taken at once, while a drop only lands 0.5 s later, so the
		// last finger of a two-finger gesture does not immediately count as a one-finger edit.
		if (touches > Input.touchCount){
			Invoke("changeTouchCount",0.5f);
		}
		else{
			changeTouchCount();
		}
		
		// Holding Left Control forces the count to 2, which turns off all editing input below for
		// that frame.
		if (Input.GetKey(KeyCode.LeftControl)){
			touches = 2;
		}
		
		if (touches < 2){
			if (Input.GetMouseButtonDown (0)) {
			    // Records where the gizmo and the pointer were at the press, as the base for drag
			    // deltas.
			    startPos = editorArrows.transform.position;
				mouseDown = Input.mousePosition;
				
				// cast ray to see if we hit a UI component first
				Ray UIRay = UICam.ScreenPointToRay (Input.mousePosition);
				RaycastHit UIHit;
				
				if (Physics.Raycast(UIRay,out UIHit, 100)){ 
					// this takes care of all the UI buttons on the right
					if (UIHit.collider.gameObject != camPlane)							// doesn't turn on if hitting the camera plane
						hitButton = true;

					if (UIHit.collider.gameObject == rotateButton){
						rotate = true;
						move = false;
						rotater.SetActive(true);
						mover.SetActive(false);
					}
					else if (UIHit.collider.gameObject == moveButton){
						move = true;
						rotate = false;
						rotater.SetActive(false);
						mover.SetActive(true);
					}
					else if (UIHit.collider.gameObject == listControlButton){
						// The list menu toggles between two x positions; from any position other
						// than -3.6 it goes to -3.6.
						if (editorMenu.localPosition.x != -3.6f){
							editorMenu.localPosition = new Vector3(-3.6f,editorMenu.localPosition.y, editorMenu.localPosition.z);
						}
						else{
							editorMenu.localPosition = new Vector3(5.55f,editorMenu.localPosition.y, editorMenu.localPosition.z);
						}
					}
					else if (UIHit.collider.gameObject == dynamicButton && currentObject != null){
						// isDynamic flips between 0 and 1; any value other than 0 becomes 0.
						if (currentObject.GetComponent<ObjectInfo>().isDynamic == 0){
							currentObject.GetComponent<ObjectInfo>().isDynamic = 1;
							setDynCheckMark();
						}
						else{
							currentObject.GetComponent<ObjectInfo>().isDynamic = 0;
							setDynCheckMark();
						}
					}
					else if (UIHit.collider.gameObject == saveButton){
						saveLevelText.text = saveLevelTitle;
						saveMenu.SetActive(true);
					}
					else if (UIHit.collider.gameObject == deleteButton){
						Destroy(currentObject);
					}
					else if (UIHit.collider.gameObject == dupButton){
						if (currentObject != null){
							// The original material is put back before copying, so the copy starts
							// from it; the copy then becomes the selection and is highlighted.
							currentObject.GetComponent<MeshRenderer>().material = originMaterial;
							GameObject m = Instantiate(currentObject, currentObject.transform.position, currentObject.transform.rotation) as GameObject;
							currentObject = m;
							originMaterial = currentObject.GetComponent<MeshRenderer>().sharedMaterial;
							editorArrows.transform.position = currentObject.transform.position;
							currentObject.GetComponent<MeshRenderer>().material.shader = Shader.Find ("Diffuse");
							setDynCheckMark();
						}
					}
					else if (UIHit.collider.gameObject == camPlusButton){
						// Zoom in moves offset.z 2 units toward zero, clamped to [-26, -6]: -10
						// becomes -8, and -6 stays -6.
						float zoom = camScript.offset.z;
						zoom -= 2f;
						zoom = Mathf.Clamp (zoom,-26,-6);
						camScript.offset = new Vector3(camScript.offset.x, camScript.offset.y, zoom);
					}
					else if (UIHit.collider.gameObject == camMinusButton){
						float zoom = camScript.offset.z;
						// Zoom out moves offset.z 2 units away from zero within the same range:
						// -24 becomes -26, and -26 stays.
						zoom += 2f;
						zoom = Mathf.Clamp (zoom,-26,-6);
						camScript.offset = new Vector3(camScript.offset.x, camScript.offset.y, zoom);
					}
					
					// ****************** saving and loading ****************
					
					else if (UIHit.collider.gameObject == newLevelButton){
						// Clears the scene and sets newLevel so that the first save computes the
						// level index of the new file.
						saveLevelTitle = "New Level";
						saveScript.deleteAll();
						loadMenu.SetActive(false);
						newLevel = true;
						
					}
					else if (UIHit.collider.gameObject == loadLevelButton && levels.Length > 0){
						loadPreMenu.SetActive(false);
						loadLevelMenu.SetActive(true);
						displayLevelTitle();
						loadLevelScript();
					}
					else if (UIHit.collider.gameObject == loadLevel){
						loadLevelScript();
						loadMenu.SetActive(false);	
					}
					else if (UIHit.collider.gameObject == chooseLevelLeft){
						// Stepping stays within the bounds of levels and loads each choice at
						// once.
						if (currentLevel > 0){
							currentLevel--;
							displayLevelTitle();
							loadLevelScript();
						}
					}
					else if (UIHit.collider.gameObject == chooseLevelRight){
						if (currentLevel < levels.Length - 1){
							currentLevel++;
							displayLevelTitle();
							loadLevelScript();
						}
					}
					else if (UIHit.collider.gameObject == saveFileButton){
						saveLevel();
						saveMenu.SetActive(false);
						editName = false;
					}
					else if (UIHit.collider.gameObject == uploadLevelButton){
						uploadLevel();
					}
					else if (UIHit.collider.gameObject == saveTextBox){
						// Opens the on-screen keyboard with the current title; editName then makes
						// Update feed typed text through editTitle.
						touchKeyboard = TouchScreenKeyboard.Open(saveLevelTitle);
						editName = true;
					}
					// *************************************************
					// ******** This part checks for hitting the buttons in the right-hand menu
					foreach (GameObject i in pieceButtons){
						if (UIHit.collider.gameObject == i){
							hitPieceButton = true;
						}
					}
					foreach (GameObject i in catagoryButtons){
						if (UIHit.collider.gameObject == i){
							hitPieceButton = true;
						}
					}
					
                }
				


                // cast a ray to see if we hit part of the edit arrows
                Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Only layer 14 is tested, up to 100 units, and only when the press did not land
                // on a UI button.
                if (Physics.Raycast(ray, out hit, 100, 1 << 14) && !hitButton)
                {
                    if (hit.collider.name == "xCol")
                    {
                        moveX = true;
                        moveY = false;
                        moveZ = false;
                    }
                    else if (hit.collider.name == "yCol")
                    {
                        moveX = false;
                        moveY = true;
                        moveZ = false;
                    }
                    else if (hit.collider.name == "zCol")
                    {
                        moveX = false;
                        moveY = false;
                        moveZ = true;
                    }
                } // next we'll see if we actually hit any other part of the game...this will make us click into the game
				else if (currentObject != null && !hitButton){
					currentObject.GetComponent<MeshRenderer>().material = originMaterial;
					currentObject = null;
					setDynCheckMark();
				}
				
				// this checks for hitting an possible object to move
				if (Physics.Raycast(ray,out hit, 300, layerMask) && currentObject == null && !hitButton){
					currentObject = hit.collider.gameObject;
					originMaterial = currentObject.GetComponent<MeshRenderer>().sharedMaterial;
					editorArrows.transform.position = currentObject.transform.position;
					currentObject.GetComponent<MeshRenderer>().material.shader = Shader.Find ("Diffuse");
					setDynCheckMark();
				}
				     
            }else if (Input.GetMouseButtonUp (0)) {
				
				Vector2 delta = new Vector2 (mouseDown.x - Input.mousePosition.x, mouseDown.y - Input.mousePosition.y);

				// this is for the selecting of various game pieces and outting them in the scene
				Ray UIRay = UICam.ScreenPointToRay (Input.mousePosition);
				RaycastHit UIHit;
				
				if (Physics.Raycast(UIRay,out UIHit, 100)){ 
					// A release counts as a tap only if the pointer moved less than 20 pixels
					// vertically since the press; a longer vertical drag does nothing.
					if (Mathf.Abs (delta.y) < 20 && hitPieceButton){
						// this section was to swap the other pannels out, had to change it since I turned the panels into buttons	
						foreach (GameObject i in catagoryButtons){
							if (UIHit.collider.gameObject == i){
								// If every category button is showing, the tapped one alone stays
								// visible and its piece buttons are shown; if any is hidden, all
								// categories come back and the tapped one's children, except
								// "ButtonText", are hidden.
								bool allButtonsOff = false;
								foreach (GameObject g in catagoryButtons){
									if (!g.activeSelf){
										allButtonsOff = true;
									}
								}
								if (!allButtonsOff){
									foreach (GameObject g in catagoryButtons){
										g.SetActive (false);	
									}	
									foreach (Transform component in i.GetComponentsInChildren<Transform>(true)){
										component.gameObject.SetActive(true);
									}										
									
								}
								else{
									foreach (GameObject g in catagoryButtons){
										g.SetActive (true);	
									}
									foreach (Transform component in i.GetComponentsInChildren<Transform>(true)){
										if (component.name != "ButtonText"){
											component.gameObject.SetActive(false);
										}
									}
								}
								
								// GetComponentsInChildren includes the tapped button itself, so it
								// is turned back on here.
								i.SetActive (true);
								
								// Cleared so that the piece loop below does not also act on this
								// tap.
								hitPieceButton = false;
							}
						}
						for (int i = 0; i < pieceButtons.Length; i++){
							if (UIHit.collider.gameObject == pieceButtons[i] && hitPieceButton){
								Debug.Log ("test");
								if (currentObject != null){
									currentObject.GetComponent<MeshRenderer>().material = originMaterial;
									currentObject = null;
								}
								// The new piece spawns at the gizmo, rotated -90° about x, becomes
								// the selection, records its levelPieces index as pieceType, and
								// the menu slides to its other position.
								GameObject m = Instantiate(levelPieces[i],editorArrows.transform.position,Quaternion.Euler(-90,0,0)) as GameObject;
								currentObject = m;
								originMaterial = currentObject.GetComponent<MeshRenderer>().sharedMaterial;
								editorArrows.transform.position = currentObject.transform.position;
								currentObject.GetComponent<MeshRenderer>().material.shader = Shader.Find ("Diffuse");
								currentObject.GetComponent<ObjectInfo>().pieceType = i;
								setDynCheckMark();
								editorMenu.localPosition = new Vector3(5.55f,editorMenu.localPosition.y, editorMenu.localPosition.z);
							}			
						}
						hitPieceButton = false;
						if (currentObject != null){
							// Base angles for the rotation steps of the next drag.
							startRot = currentObject.transform.eulerAngles;
						}
					}
				}
				hitButton = false;

			}else if (Input.GetMouseButton (0)) {
				Vector2 delta = new Vector2 (mouseDown.x - Input.mousePosition.x, mouseDown.y - Input.mousePosition.y);
                if (move && !hitButton)
                {
					// The scaled delta is subtracted from the gizmo position on the grabbed axis;
					// mouseDown is reset after each snapped step.
					delta = delta * moveSpeedDamper;
					Vector3 currentPos = Vector3.zero;
                    if (moveX)
                    {
						// When camera yaw is between 90° and 270°, horizontal drag on x is
						// reversed so that it matches the view.
						if (mainCam.transform.eulerAngles.y > 90 && mainCam.transform.eulerAngles.y < 270)
							delta = new Vector2(-delta.x, 0);
						currentPos = new Vector3(editorArrows.transform.position.x - delta.x, editorArrows.transform.position.y, editorArrows.transform.position.z);
                    }
                    else if (moveY)
                    {
						currentPos = new Vector3(editorArrows.transform.position.x,editorArrows.transform.position.y - delta.y,editorArrows.transform.position.z);
                    }
                    else if (moveZ)
                    {
						// Z also follows horizontal drag, reversed when camera yaw is between 0°
						// and 180°.
						if (mainCam.transform.eulerAngles.y > 0 && mainCam.transform.eulerAngles.y < 180)
							delta = new Vector2(-delta.x, 0);
						currentPos = new Vector3(editorArrows.transform.position.x,editorArrows.transform.position.y,editorArrows.transform.position.z - delta.x);
                    }
                    if (moveX || moveY || moveZ) // test if we are allowed to move at all
                    {
                        // Snap by scale, round and unscale: with gridSnapSize 2, x 1.3 becomes
                        // 2.6, then 3, then 1.5.
                        Vector3 newPos = new Vector3(currentPos.x * gridSnapSize, currentPos.y * gridSnapSize, currentPos.z * gridSnapSize);
                        newPos = new Vector3(Mathf.Round(newPos.x), Mathf.Round(newPos.y), Mathf.Round(newPos.z));
                        newPos = new Vector3(newPos.x / gridSnapSize, newPos.y / gridSnapSize, newPos.z / gridSnapSize);
                        editorArrows.transform.position = newPos;
						// Until the snapped position changes, the delta keeps growing from the old
						// mouseDown; once it changes, measuring restarts from the current pointer.
						if (newPos != startPos){
							mouseDown = Input.mousePosition;
							startPos = newPos;
						}
						if (currentObject != null){
							currentObject.transform.position = newPos;
						}
                    }
                }
				if (rotate && !hitButton && currentObject != null){
					Vector3 currentRot = Vector3.zero;
					delta = delta * rotationSensitivity;
					// Which arrow was grabbed does not matter. Horizontal drag always turns about
					// y, while vertical drag maps to x or z with a sign set by which 90° sector
					// the camera yaw falls in; at exact sector boundaries no branch matches and
					// nothing turns.
					if (moveX || moveY || moveZ)
					{
						if (mainCam.transform.eulerAngles.y > 315 || mainCam.transform.eulerAngles.y < 45){
							currentRot = new Vector3(-delta.y, delta.x, 0);		
						}
						else if (mainCam.transform.eulerAngles.y > 45 && mainCam.transform.eulerAngles.y < 135){
							currentRot = new Vector3(0,delta.x,delta.y);	
						}
						else if (mainCam.transform.eulerAngles.y > 135 && mainCam.transform.eulerAngles.y < 225){
							currentRot = new Vector3(delta.y,delta.x,0);		
						}
						else if (mainCam.transform.eulerAngles.y > 225 && mainCam.transform.eulerAngles.y < 315){
							currentRot = new Vector3(0,delta.x,-delta.y);	
						}
						
						// Rounds to 5° steps: a delta of 12 gives 2.4, then 2, then 10°; anything
						// under 2.5° rounds to 0.
						Vector3 newRot = new Vector3(currentRot.x * 0.2f,currentRot.y * 0.2f,currentRot.z * 0.2f);
						newRot = new Vector3(Mathf.Round(newRot.x), Mathf.Round(newRot.y), Mathf.Round(newRot.z));
						newRot = new Vector3(newRot.x / 0.2f, newRot.y / 0.2f, newRot.z / 0.2f);
						if (currentObject.transform.eulerAngles + newRot != startRot){
							mouseDown = Input.mousePosition;
							// The step is applied about world axes, and the pointer base resets
							// for the next step.
							currentObject.transform.Rotate(newRot,Space.World);
							startRot = currentObject.transform.eulerAngles;
						}
					}
				}
			}
		}
	}
	
	
	// ********************* needed to save levels ********************
	void editTitle() {
		// Without an active on-screen keyboard, typed characters are read: backspace removes the
		// last character (nothing when the title is empty), newline and return are skipped, and
		// anything else is appended. Otherwise the keyboard's text is copied.
		if (!touchKeyboard.active){

			foreach(char c in Input.inputString)
			{
				if (c == "\b"[0])
				{
					if (saveLevelTitle.Length > 0)
					{
						saveLevelTitle = saveLevelTitle.Remove(saveLevelTitle.Length - 1);
					}
				} 
				else 
				{
					if (c == "\n"[0] || c == "\r"[0])
					    continue;
					    
					saveLevelTitle += c;
				}
			}
		}
		else{
			saveLevelTitle = touchKeyboard.text;
		}
		// The label shows a "|" after the title as a cursor.
		saveLevelText.text = saveLevelTitle + "|";
	}
	
	void displayLevelTitle(){
		// Strips the directory prefix and ".txt", e.g. ".../Bridge.txt" becomes "Bridge".
		string fileName = levels[currentLevel].Replace(Application.persistentDataPath + "/","");
		loadLevelText.text = fileName.Replace(".txt","");
	}
	
	/// <summary>
	/// The check mark shows only when there is a selection whose isDynamic is 1.
	/// </summary>
	void setDynCheckMark(){
		if (currentObject != null){
			if (currentObject.GetComponent<ObjectInfo>().isDynamic == 1){
				dynCheckMark.SetActive(true);
			}
			else{
				dynCheckMark.SetActive(false);	
			}
		}
		else{
			dynCheckMark.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Writes the scene to persistentDataPath/&lt;title&gt;.txt and then offers the upload button.
	/// </summary>
	public void saveLevel(){
		saveScript.publicFileName = saveLevelTitle;
		string path = Application.persistentDataPath + "/" + saveLevelTitle + ".txt";
		saveScript.SaveLevel(path);	
		uploadLevelButton.SetActive(true);
		// A new level's index is counted after the built-in levels, at its file's place among the
		// saved files, which are read again so that leaving the editor plays this file.
		if (newLevel){
			levels = Directory.GetFiles(Application.persistentDataPath + "/","*.txt");
			currentLevel = Array.IndexOf(levels, path);
			PlayerPrefs.SetInt("CurrentLevel",levelSelectionScript.levels.Length + currentLevel);	
		}
	} 
	
	/// <summary>
	/// Runs the upload as a coroutine on this component, sending the stored user name, the title
	/// and saveScript.levelInfo.
	/// </summary>
	public void uploadLevel(){
		StartCoroutine(levelUploader.UploadALevel(PlayerPrefs.GetString("UserName"), saveLevelTitle, saveScript.levelInfo));	
	}
	
	/// <summary>
	/// Clears the scene, loads levels[currentLevel] in editor mode, and sets the title to the file
	/// name so that saving writes back to the same file. With 5 built-in levels and currentLevel 2,
	/// "CurrentLevel" becomes 7.
	/// </summary>
	public void loadLevelScript(){
		
		saveScript.deleteAll();
		saveScript.editorLoad = true;
		string fileName = levels[currentLevel].Replace(Application.persistentDataPath + "/","");
		string levelName = fileName.Replace(".txt","");
		saveScript.publicFileName = levelName;
		saveScript.LoadEditorLevel(levels[currentLevel]);
		PlayerPrefs.SetInt("CurrentLevel",levelSelectionScript.levels.Length + currentLevel);
		saveLevelTitle = levelName;	
	}
	
	
	/// <summary>
	/// Rereads the saved file list and opens the load menu, then hands the camera to
	/// editorCamFollow and hides the gameplay controls.
	/// </summary>
	public void enableEditor() {
		gamePlayButton.SetActive(false);
		// find out which saved levels we have to edit
		levels = Directory.GetFiles(Application.persistentDataPath + "/","*.txt");
		
		loadMenu.SetActive(true);
		loadPreMenu.SetActive(true);
		loadLevelMenu.SetActive(false);
		
		
		editorArrows.SetActive (true);
        gameObject.GetComponent<LevelEditor>().enabled = true;
		oldCamFollow = camScript.target;
        camScript.target = editorCamFollow;
		camScript.camFollow.parent = editorCamFollow;
		camScript.resetCam();
		camScript.editorMode = true;
		gameControls.SetActive(false);
		editorUI.SetActive(true);
		restartButton.SetActive(false);
	}
	/// <summary>
	/// Undoes enableEditor, restores the starting zoom and reloads levels[currentLevel] with
	/// editorLoad off, so play starts on the edited level; levels must hold that index.
	/// </summary>
	public void disableEditor() {
		editorArrows.SetActive (false);
        gameObject.GetComponent<LevelEditor>().enabled = false;
		camScript.target = oldCamFollow;
		camScript.camFollow.parent = oldCamFollow;
		camScript.editorMode = false;
		gameControls.SetActive(true);
		editorUI.SetActive(false);
		restartButton.SetActive(true);
		camScript.offset = new Vector3(camScript.offset.x, camScript.offset.y, camStartDistance);
		saveScript.deleteAll();
		saveScript.editorLoad = false;
		saveScript.LoadEditorLevel(levels[currentLevel]);
		gamePlayButton.SetActive(true);
	}
	

	/// <summary>
	/// Each physics step, raw axis input moves the selection (or the gizmo when nothing is
	/// selected), then the result is snapped. With gridSnapSize 1 an axis value of 0.3 rounds back
	/// to the same cell, so a move needs more than half a cell per step.
	/// </summary>
	void FixedUpdate(){
		// this keeps track of the button controls to move arrows
		 Vector3 currentPos = new Vector3();
		
		if (!editName){ // turns off keyboard controls when naming a level to prevent hopping
            if (currentObject != null)
            {
                // use arrow keys to move pieces on grid
                currentObject.transform.Translate(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), Input.GetAxis("Up"), Space.World);
                currentPos = new Vector3(currentObject.transform.position.x * gridSnapSize, currentObject.transform.position.y * gridSnapSize, currentObject.transform.position.z * gridSnapSize);
            }
            else
            {
                // bring up the editor arrows and use arrow keys to move the arrow gizmo on grid
                editorArrows.transform.Translate(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), Input.GetAxis("Up"), Space.World);
                currentPos = new Vector3(editorArrows.transform.position.x * gridSnapSize, editorArrows.transform.position.y * gridSnapSize, editorArrows.transform.position.z * gridSnapSize);
            }
            Vector3 newPos = new Vector3(Mathf.Round(currentPos.x), Mathf.Round(currentPos.y), Mathf.Round(currentPos.z));
            newPos = new Vector3(newPos.x / gridSnapSize, newPos.y / gridSnapSize, newPos.z / gridSnapSize);
            editorArrows.transform.position = newPos;
            if (newPos != startPos)
            {
                mouseDown = Input.mousePosition;
                startPos = newPos;
            }
            if (currentObject != null)
            {
                currentObject.transform.position = newPos;
            }
            else
            {
                editorArrows.transform.position = newPos;
            }
        }
	}


}
