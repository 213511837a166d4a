/*
 * Builds a vertical list of level buttons, one per built-in TextAsset and then one per .txt file
 * in persistentDataPath, and loads the level whose index is stored in PlayerPrefs "CurrentLevel".
 * Each frame Update scales the buttons by their distance from this object, treats the enlarged one
 * as current, shows its saved best time and penalties, and handles taps, the snow toggle and the
 * leaderboard button. In snow mode " Winter" is appended to the level name, and saved results live
 * under levelName + "Time" and levelName + "Penalties". After a run, endLevel, updateScore and
 * advanceLevelSelection recenter the list, store better results and unlock the next level.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelection : MonoBehaviour {
	public LevelReadAndWrite levelLoader;
	public TextAsset[] levels;
	public GameObject levelButton;
	public GameObject goldGear;
	public GameObject dragPanel;
	public GameObject leaderboardButton;
	
	public GameObject leaderboard;
	public GameObject highscorePanel;
	public GameObject levelSectionPanel;
	public GameObject scrollBar;
	public GameObject endLevelPanel;
	public GameObject backButton;
	public GameObject snowFlake;
	
	public ParticleSystem gearBurst;
	
	public float levelButtonSize;
	public float buttonUpScale;
	public float clickDragSensitivity;
	/// <summary>
	/// Full file paths; they take the list indices after the last built-in level.
	/// </summary>
	private string[] editorLevels;
	
	public UILabel time;
	public UILabel rank;
	public UILabel conesHit;
	public UILabel titleText;
	
	/// <summary>
	/// Order matches level numbering: built-in levels first, then editor levels.
	/// </summary>
	private List<GameObject> levelButtons = new List<GameObject>();
	private GameObject currentLevel;
	/// <summary>
	/// The previously highlighted button, kept to detect a selection change and to reset its
	/// colour.
	/// </summary>
	private GameObject oldLevel;
	private int currentLevelNumber;
	
	/// <summary>
	/// Screen y at mouse press, compared at release to tell a tap from a drag.
	/// </summary>
	private float mouseStart;
	
	public InGameButtons buttonScript;
	public LevelStuff levelStuff;
	public Transform listParent;
	/// <summary>
	/// Saved best time of the selected level; 0 means no time is recorded.
	/// </summary>
	[HideInInspector]
	public float thisScore;
	/// <summary>
	/// Displayed time, animated toward thisScore in Update.
	/// </summary>
	[HideInInspector]
	public float timeScore;
	/// <summary>
	/// Uses realtimeSinceStartup, so the animation step is unaffected by Time.timeScale.
	/// </summary>
	private float lastTime;
	public Camera UICam;
	/// <summary>
	/// Set only when the press lands on the current button, so a drag that ends on it does not
	/// start the level.
	/// </summary>
	private bool canClick;
	public string levelName;
	[HideInInspector]
	public bool viewingBoards;
	[HideInInspector]
	public bool levelEnded;
	[HideInInspector]
	public bool advanced;
	public OnlineScoreHandler onlineScores;

void Start(){
	editorLevels = System.IO.Directory.GetFiles(Application.persistentDataPath + "/", "*.txt");
	levelName = currentName(PlayerPrefs.GetInt("CurrentLevel"));
	if(PlayerPrefs.GetInt("SnowMode") ==1 ){
			levelName += " Winter";
	}
	// Clones are stacked downward from the template, levelButtonSize apart.
	Vector3 position = levelButton.transform.position;
	for (int i = 0; i < levels.Length; i ++){
		GameObject newButton = Instantiate(levelButton, position, Quaternion.identity) as GameObject;
		newButton.transform.parent = levelButton.transform.parent;
		
		UILabel nameLabel = null;
		foreach(UILabel label in newButton.GetComponentsInChildren<UILabel>()){
				if(label.name == "LevelName"){
					nameLabel = label;
				}
		}
		// The template must contain a UILabel named LevelName; if several match, the last one
		// found is used.
		nameLabel.text = levels[i].name;
		
		
		position -= (Vector3.up) * levelButtonSize;
		levelButtons.Add(newButton);
			// A built-in level is unlocked if it is the first, if the previous level has a saved
			// time in either normal or winter mode, or in DevMode; for example level 3 opens once
			// level 2's "Time" or " WinterTime" key is nonzero.
			if(i == 0 || PlayerPrefs.GetFloat(levels[i-1].name + "Time") != 0 || PlayerPrefs.GetFloat(levels[i-1].name + " WinterTime") != 0 || PlayerPrefs.GetInt("DevMode") == 1){
				foreach(UISprite sprite in newButton.GetComponentsInChildren<UISprite>()){
						if(sprite.gameObject.name == "Lock"){
							sprite.gameObject.SetActive(false);
						}
				}
			}
		}
		
		for(int i = 0; i < editorLevels.Length; i++){
			GameObject newButton = Instantiate(levelButton, position, Quaternion.identity) as GameObject;
			newButton.transform.parent = levelButton.transform.parent;
			
			UILabel nameLabel = null;
			foreach(UILabel label in newButton.GetComponentsInChildren<UILabel>()){
					if(label.name == "LevelName"){
						nameLabel = label;
					}
			}
			nameLabel.text = removeExtension(editorLevels[i]);
			
			position -= (Vector3.up) * levelButtonSize;
			levelButtons.Add(newButton);
			// Editor levels are always unlocked.
			foreach(UISprite sprite in newButton.GetComponentsInChildren<UISprite>()){
						if(sprite.gameObject.name == "Lock"){
							sprite.gameObject.SetActive(false);
						}
			}
		}
		// The template is removed only after every clone has been made from it.
		Destroy(levelButton);
		if(PlayerPrefs.GetInt("SnowMode") == 1){
			snowFlake.SetActive(true); 
			SetName();
		}else{
			snowFlake.SetActive(false);
		}
		
		loadLevel();
		gameObject.SetActive(false);
		centerOnCurrent();
}

private void SetName(){
	if(currentLevel != null){
	foreach(UILabel label in currentLevel.GetComponentsInChildren<UILabel>()){
				if(label.name == "LevelName"){
					label.text = levelName;
				}	
	}
	}
}
	
void Update(){
	int listPosition = 0;
	foreach(GameObject button in levelButtons){
		// Scale falls off by 1/20 per unit of vertical distance; with buttonUpScale 0.5, a button
		// 5 units away gets 1.25, and one 10 or more units away gets 1.
		float target = 1 + buttonUpScale - Mathf.Abs(button.transform.position.y - transform.position.y) / 20f;
		target = Mathf.Clamp(target, 1, 1 + buttonUpScale);
		button.transform.localScale = Vector3.one * target;
		// Passes when the distance is under 8 × buttonUpScale (4 units for 0.5); if several
		// buttons pass, the last one in the list becomes current.
		if(target > 1+ buttonUpScale*.6f){
			currentLevel = button;
			currentLevelNumber = listPosition;
		}
		listPosition ++;
	}
	// Refreshes the info panel once per change of the selected button.
	if(currentLevel != oldLevel){
		loadLevelInfo();	
	}
	
	// Raycasts through the UI camera against colliders up to 100 units away.
	if(Input.GetMouseButtonDown(0)){
		mouseStart = Input.mousePosition.y;
		Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 100f)){
			if(hit.collider.gameObject == currentLevel){
				canClick = true;
			}
			// Toggles SnowMode and reloads the info, so the name and scores switch to the winter
			// keys.
			if(hit.collider.gameObject.name == "Snow"){
					if(PlayerPrefs.GetInt("SnowMode") == 0){
				PlayerPrefs.SetInt("SnowMode", 1);
				snowFlake.SetActive(true);
					}else{PlayerPrefs.SetInt("SnowMode", 0);snowFlake.SetActive(false);}
					loadLevelInfo();
			}
		}
	}
	
	if(Input.GetMouseButtonUp(0)){
		// The release counts as a tap only if the pointer moved vertically less than
		// clickDragSensitivity pixels.
		float dist = Mathf.Abs(mouseStart - Input.mousePosition.y);
		if(dist < clickDragSensitivity){
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 100f)){
				if(hit.collider.gameObject == currentLevel && canClick){
					// Stores the chosen index and reloads the scene; Start then loads that level
					// through loadLevel.
					PlayerPrefs.SetInt("CurrentLevel", currentLevelNumber);
					Application.LoadLevel(Application.loadedLevel);
				}else if(hit.collider.gameObject == leaderboardButton){
					// Hides the selection panels, shows the board, and requests the player's rank
					// and all scores for levelName.
					viewingBoards = true;
					endLevelPanel.SetActive(false);
					highscorePanel.SetActive(false);
					levelSectionPanel.SetActive(false);
					snowFlake.SetActive(false);
					titleText.text = levelName + " Highscores";
					leaderboard.SetActive(true);
					backButton.SetActive(true);
					StartCoroutine(onlineScores.GetRank(PlayerPrefs.GetString("UserName"), levelName));
					StartCoroutine(onlineScores.GetHighScores(levelName, "GetAll", PlayerPrefs.GetString("UserName")));
				}
			}
		}
		// Reset on every release, whether or not anything was hit.
		canClick = false;
	}
	if(thisScore == 0){time.text = "--:--:--"; rank.text = "-";}
	else{
	float elapsed = Time.realtimeSinceStartup - lastTime;
	// Moves toward the target at 30 displayed seconds per real second, so counting up to 45 s
	// takes 1.5 s.
	timeScore = Mathf.MoveTowards(timeScore, thisScore, elapsed * 30);	
	System.TimeSpan t = System.TimeSpan.FromSeconds(timeScore);
	// Shows minutes:seconds:milliseconds; 83.5 s becomes "1:23:500", and seconds are not
	// zero-padded.
	time.text = string.Format("{0}:{1}:{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
	lastTime = Time.realtimeSinceStartup;
		// rank is empty while an upload is under way, because UploadScore clears it.
		if(onlineScores.rank == string.Empty){rank.text = "-";}
		else{
			rank.text = "#" + onlineScores.rank;
		}
	}
	
	// The e key clears the saved time and penalties of the selected level in the current mode.
	if(Input.GetKeyDown("e")){
				levelName = currentName(currentLevelNumber);
				if(PlayerPrefs.GetInt("SnowMode") == 1){
					levelName += " Winter";
				}
				PlayerPrefs.SetInt(levelName + "Penalties", 0);
				PlayerPrefs.SetFloat(levelName + "Time", 0);
				loadLevelInfo();
	}
}
	
public void loadLevel(){
	
	// Indices past the built-in levels address editorLevels; with 5 built-in levels, CurrentLevel
	// 6 loads editorLevels[1].
	if(PlayerPrefs.GetInt("CurrentLevel") < levels.Length){
		levelLoader.LoadBuiltInLevel(levels[PlayerPrefs.GetInt("CurrentLevel")]);
	}else{
		levelLoader.LoadEditorLevel(editorLevels[PlayerPrefs.GetInt("CurrentLevel") - levels.Length]);
	}
	buttonScript.loadedLevel();
}
	
// Editor levels are numbered after the built-in levels.
private string currentName(int level){
		return level < levels.Length ? levels[level].name : removeExtension(editorLevels[level - levels.Length]);
}

private string removeExtension(string fileName){
		// Strips the directory prefix and every ".txt" occurrence, leaving the name shown on the
		// button.
		fileName = fileName.Replace(Application.persistentDataPath + "/", string.Empty);
		fileName = fileName.Replace(".txt", string.Empty);
		return fileName;
}
	

private void loadLevelInfo(){
	// Falls back to the button at currentLevelNumber when none has been selected yet.
	if(!currentLevel){
		currentLevel = levelButtons[currentLevelNumber];
	}
	if(oldLevel){
		oldLevel.GetComponent<UISprite>().color = Color.white;
	}
	// Highlights the current button in orange; the previous one was reset to white above.
	currentLevel.GetComponent<UISprite>().color = new Color(1,0.3f,0,1);
	oldLevel = currentLevel;

	if(currentLevelNumber < levelButtons.Count){
		levelName = currentName(currentLevelNumber);
		
		if(PlayerPrefs.GetInt("SnowMode") == 1){
			levelName += " Winter";
		}
		thisScore = PlayerPrefs.GetFloat(levelName + "Time");
		// The gold gear shows for a saved time with zero penalties; otherwise the penalty count is
		// shown.
		if(PlayerPrefs.GetInt(levelName + "Penalties") == 0 && thisScore > 0){
			goldGear.SetActive(true);
			conesHit.gameObject.SetActive(false);
		}else{
			goldGear.SetActive(false);
			conesHit.gameObject.SetActive(true);
			conesHit.text = PlayerPrefs.GetInt(levelName + "Penalties").ToString();
		}
		// With no saved time, neither the gold gear nor the penalty count is visible.
		if(thisScore == 0){
			conesHit.gameObject.SetActive(false);
		}
	// The rank is requested again on every selection change.
	StartCoroutine(onlineScores.GetRank(PlayerPrefs.GetString("UserName"), levelName));
	SetName();
	}
}
	
/// <summary>
/// Scrolls the list back to the start, then down by one button size per index, and sets both
/// timeScore and thisScore to the saved best so the display does not animate.
/// </summary>
public void endLevel(){
	listParent.GetComponent<UIDraggablePanel>().ResetPosition();
	currentLevelNumber = PlayerPrefs.GetInt("CurrentLevel");
		
	levelName = currentName(currentLevelNumber);
	if(PlayerPrefs.GetInt("SnowMode") == 1){
			levelName += " Winter";
	}
	
	currentLevel = levelButtons[currentLevelNumber];
	
	listParent.GetComponent<UIDraggablePanel>().MoveRelative(Vector3.up * (levelButtonSize * currentLevelNumber));
	listParent.GetComponent<UICenterOnChild>().Recenter();
	timeScore = PlayerPrefs.GetFloat(levelName + "Time") ;
	thisScore = timeScore;
}
	
/// <summary>
/// Compares the finished run in levelStuff with the saved record; updateScore needs endLevel to run
/// first, since timeScore holds the saved best only after endLevel.
/// </summary>
public void updateScore(){
		levelName = currentName(PlayerPrefs.GetInt("CurrentLevel"));
		if(PlayerPrefs.GetInt("SnowMode") == 1){
			levelName += " Winter";
		}
		// Penalties are saved when fewer than before or when no time exists; for example saved 2,
		// run 0 stores 0 and plays the gold gear.
		if(levelStuff.penalties < PlayerPrefs.GetInt(levelName + "Penalties") || timeScore == 0){
			PlayerPrefs.SetInt(levelName + "Penalties", levelStuff.penalties);
			// The gold gear is won only by a run without penalties.
			if(levelStuff.penalties == 0){
			goldGear.SetActive(true);
			goldGear.GetComponent<TweenPosition>().PlayForward();
			goldGear.GetComponent<TweenScale>().PlayForward();
			goldGear.GetComponent<AudioSource>().PlayDelayed(0.3f);
			gearBurst.Play(true);
			}
		}
		// A lower time, or a first time when timeScore is 0, is saved and animated; for example
		// 38.9 replaces 40.2.
		if(levelStuff.timer < timeScore || timeScore == 0){
			time.GetComponent<TweenColor>().PlayForward();
			time.GetComponent<TweenScale>().PlayForward();
			time.GetComponent<AudioSource>().Play();
			PlayerPrefs.SetFloat(levelName + "Time", levelStuff.timer);
		}
		loadLevelInfo();
}

/// <summary>
/// Moves the list by one button and, after 0.5 s, plays the unlock animation on the next level.
/// </summary>
public void advanceLevelSelection(){
	listParent.GetComponent<UIDraggablePanel>().MoveAbsolute(Vector3.up * levelButtonSize);
	listParent.GetComponent<UICenterOnChild>().Recenter();
	Invoke("RemoveLock", 0.5f);
}

/// <summary>
/// Unlocks the button just after CurrentLevel.
/// </summary>
private void RemoveLock(){
	// The last level in the list has no next one to unlock.
	if(PlayerPrefs.GetInt("CurrentLevel") + 1 < levelButtons.Count)
	foreach(UnlockAnimation sprite in levelButtons[PlayerPrefs.GetInt("CurrentLevel") + 1].GetComponentsInChildren<UnlockAnimation>()){
					sprite.Unlock();
				}
}

/// <summary>
/// Scrolls by levelButtonSize per index so the stored level sits in the centre.
/// </summary>
private void centerOnCurrent(){
	currentLevelNumber = PlayerPrefs.GetInt("CurrentLevel");
	
	
	listParent.GetComponent<UIDraggablePanel>().MoveRelative(Vector3.up * (levelButtonSize * currentLevelNumber));
	listParent.GetComponent<UICenterOnChild>().Recenter();
}

/// <summary>
/// Restores the level selection panels after the leaderboard.
/// </summary>
public void disableBoard (){
	viewingBoards = false;
	highscorePanel.SetActive(true);
	levelSectionPanel.SetActive(true);
	if(PlayerPrefs.GetInt("SnowMode") == 1){
			snowFlake.SetActive(true);
			SetName();
	}
	scrollBar.SetActive(true);
		titleText.text = "Select Level";
	leaderboard.SetActive(false);
	// After a finished level the back button is hidden, and the list advances only on the first
	// return, guarded by advanced.
	if(levelEnded){
		backButton.SetActive(false);
		if(!advanced){
		advanceLevelSelection();
		}
		advanced = true;
	}
}
}
