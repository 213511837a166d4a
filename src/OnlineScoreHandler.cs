/*
 * Talks to a score server with HTTP POST requests in coroutines: it submits scores, fetches the
 * player's rank, and fetches leaderboard lists into public fields for other components. A
 * submission that fails or has no user name is stored in PlayerPrefs under "FailedUpload" + Level
 * as "score,truck". GetRank resends that stored score before asking for a rank, and sets redoRank
 * so UploadScore requests the rank again once the upload ends.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class OnlineScoreHandler : MonoBehaviour {
	
	public string[] UserNames;
	public string[] Scores;
	public string[] Trucks;
	/// <summary>
	/// Server text from the last successful GetRank, or empty while an upload is in progress.
	/// </summary>
	public string rank;
	public LeaderBoardCreator visualBoard;
	public GameObject scoreMessage;
	/// <summary>
	/// Set when GetRank resends a stored score, so the rank is fetched after the upload.
	/// </summary>
	private bool redoRank;
	
	void Update () {
		
	}
	
	public IEnumerator UploadScore(string UserName, string Level, float Score, string Truck) {
		if(!string.IsNullOrEmpty(UserName)){
			rank = string.Empty;
			WWWForm form = new WWWForm();
			form.AddField("action","SubmitHighscore");
			form.AddField("UserName", UserName);
			form.AddField("Level", Level);
			// Invariant culture keeps the decimal point as "." in any locale, matching the parse
			// in GetRank.
			form.AddField("Score", Score.ToString(CultureInfo.InvariantCulture));
			form.AddField("Truck", Truck);
			string url = "http://scores.example/TruckTrials2/submitscores.php";
			WWW upload = new WWW(url, form);
			yield return upload;
			if(upload.error != null){
				print(upload.error);
				scoreMessage.SetActive(true);
				// Overwrites any earlier pending score for the same level, so each level keeps at
				// most one.
				PlayerPrefs.SetString("FailedUpload" + Level, Score.ToString(CultureInfo.InvariantCulture) + "," + Truck );
				print(PlayerPrefs.GetString("FailedUpload" + Level));
			}
			// Checked after either outcome of the upload.
			if(redoRank){
				StartCoroutine(GetRank(UserName, Level));
				redoRank = false;
			}
		} else{
			scoreMessage.SetActive(true);
			PlayerPrefs.SetString("FailedUpload" + Level, Score.ToString(CultureInfo.InvariantCulture) + "," + Truck );
			print(PlayerPrefs.GetString("FailedUpload" + Level));
		}

	}
	
	public IEnumerator GetRank(string UserName, string Level){
		scoreMessage.SetActive(false);
		// The rank is queried only when no failed upload is pending for the level.
		if(PlayerPrefs.GetString("FailedUpload" + Level) == string.Empty  || PlayerPrefs.GetString("FailedUpload" + Level) == null){
		WWWForm form = new WWWForm();
		form.AddField("UserName",UserName);
		form.AddField("Level",Level);
		string url = "http://scores.example/TruckTrials2/GetRank.php";
		WWW upload = new WWW(url,form);
		yield return upload;
		if(upload.error != null){
				print(upload.error);
		}
		else{
			rank = upload.text;	
		}
		} else{
			redoRank = true;
			// info[0] is the score and info[1] the truck, in the format UploadScore writes; the
			// entry is cleared before resending.
			string [] info = PlayerPrefs.GetString("FailedUpload" + Level).Split(',');
			PlayerPrefs.SetString("FailedUpload" + Level, string.Empty );
			StartCoroutine(UploadScore(PlayerPrefs.GetString("UserName"), Level, float.Parse(info[0], CultureInfo.InvariantCulture), info[1]));
		}
	}
	
	/// <summary>
	/// Fetches names, scores and trucks in three requests in that order; each later request reuses
	/// the same form with a fetch_action field added.
	/// </summary>
	public IEnumerator GetHighScores(string Level, string Action, string User){
		scoreMessage.SetActive(false);
		string getScores = "Loading";
		string getNames = "Loading";
		string getTrucks = "Loading";
		// A failed request leaves no list, so no earlier level's scores are shown.
		UserNames = null;
		string url = "http://scores.example/TruckTrials2/retrievescores.php";
		WWWForm form = new WWWForm();
		form.AddField("level",Level);
		form.AddField("action", Action);
		form.AddField("user", User);
		WWW getHighscores = new WWW(url, form);
		yield return getHighscores;
		if(getHighscores.error != null){
				print("Error: " + getHighscores.error);
		}
		else{
			getNames = getHighscores.text;
			form.AddField("fetch_action", "Scores");
			getHighscores = new WWW( url, form );
			yield return getHighscores;
			if(getHighscores.error != null){
				print("Error: " + getHighscores.error);
			}else{
				getScores = getHighscores.text;
				form.AddField("fetch_action", "Trucks");
				getHighscores = new WWW( url, form );
				yield return getHighscores;
				if(getHighscores.error != null){
					print("Error: " + getHighscores.error);
				}else{
					getTrucks = getHighscores.text;
					// The lists are split on commas and trimmed only when all three requests
					// succeed; otherwise UserNames stays null.
					UserNames = getNames.Split(',');
					for(int i = 0; i < UserNames.Length; i++) {
				    	UserNames[i] = UserNames[i].Trim();
					}
					Scores = getScores.Split(',');
					for(int i = 0; i < Scores.Length; i++) {
				    	Scores[i] = Scores[i].Trim();
					}
					Trucks = getTrucks.Split(',');
					for(int i = 0; i < Trucks.Length; i++) {
				    	Trucks[i] = Trucks[i].Trim();
					}
				}
			}
		}
		// "GetAll" always builds the list; otherwise an empty reply, which splits to [""], gives a
		// blank tile for User.
		if(Action == "GetAll" || (UserNames != null && UserNames[0] != string.Empty)){
			visualBoard.createList();
		}else{
			visualBoard.createBlankTile(User);
		}
	}	
}
