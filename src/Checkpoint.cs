/*
 * Counts a checkpoint for LevelStuff the first time an object on layer 8, 10 or 19 enters its
 * trigger, then hides both cones' lines and destroys itself.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

	LevelStuff levelStuff;
	private bool hit = false;
	public CheckpointCone cone1;
	public CheckpointCone cone2;
	public Transform lookAtObject;

	void Start () {
		levelStuff = GameObject.FindGameObjectWithTag("LevelStuff").GetComponent<LevelStuff>();
	}

void OnTriggerEnter(Collider collider){
    if(!hit){
		if(collider.gameObject.layer == 8 || collider.gameObject.layer == 10 || collider.gameObject.layer == 19){
			levelStuff.checkpointsHit++;
			cone1.line.enabled = false;
			cone2.line.enabled = false;
			// Destroy only takes effect at the end of the frame, so the flag stops a second entry
			// in the same frame from counting twice.
			hit = true;
			Destroy(gameObject);
		}
    }
}
}
