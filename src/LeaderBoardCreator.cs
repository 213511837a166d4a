using UnityEngine;
using System.Collections.Generic;

public class LeaderBoardCreator : MonoBehaviour {
	public OnlineScoreHandler scoreHandler;
	public GameObject tile;
	public float tileSeperation;
	private List<GameObject> tiles = new List<GameObject>();
	
	// One row per entry of the handler's lists, best first, in place of the rows before.
	public void createList(){
		clearTiles();
		if(scoreHandler.UserNames == null)
			return;
		for(int i = 0; i < scoreHandler.UserNames.Length; i++){
			// An empty board comes back as a single empty name.
			if(scoreHandler.UserNames[i] != string.Empty)
				addTile((i + 1).ToString(), scoreHandler.UserNames[i], formatScore(scoreHandler.Scores[i]), scoreHandler.Trucks[i]);
		}
	}
	
	public void createBlankTile(string user){
		clearTiles();
		addTile("-", user, "--:--:--", string.Empty);
	}
	
	void clearTiles(){
		foreach(GameObject go in tiles)
			Destroy(go);
		tiles.Clear();
	}
	
	void addTile(string place, string user, string score, string truck){
		LeaderBoardTile newTile = (Instantiate(tile, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<LeaderBoardTile>();
		newTile.transform.parent = transform;
		newTile.transform.localScale = Vector3.one;
		newTile.transform.localPosition = Vector3.down * tileSeperation * tiles.Count;
		newTile.number.text = place;
		newTile.userName.text = user;
		newTile.score.text = score;
		newTile.truck.text = truck;
		newTile.gameObject.SetActive(true);
		tiles.Add(newTile.gameObject);
	}
	
	// Scores are times in seconds, shown as the level list shows them.
	string formatScore(string score){
		float seconds;
		if(!float.TryParse(score, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
			return score;
		System.TimeSpan t = System.TimeSpan.FromSeconds(seconds);
		return string.Format("{0}:{1}:{2:000}", t.Minutes, t.Seconds, t.Milliseconds);
	}
}
