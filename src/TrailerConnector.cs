using UnityEngine;

public class TrailerConnector : MonoBehaviour {
	// Counted up by each TrailerCrate that falls off.
	public int hitGround;
}
