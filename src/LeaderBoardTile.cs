/*
 * Holds four label references, for number, user name, score and truck.
 */
using UnityEngine;

public class LeaderBoardTile : MonoBehaviour {

	public UILabel number;
	public UILabel userName;
	public UILabel score;
	public UILabel truck;
	
}
