/*
 * Gives one penalty to the tagged LevelStuff object the first time this cone moves more than
 * sensitivity from its start; hit stops repeats.
 */
using UnityEngine;

public class CheckpointCone : MonoBehaviour {
	private LevelStuff levelStuff;
	private bool hit;
	public LineRenderer line;
	public GameObject celebration;

	public float sensitivity;
	private Vector3 startPos;
	
	private void Start () {
		levelStuff = GameObject.FindGameObjectWithTag("LevelStuff").GetComponent<LevelStuff>();
	
		startPos = transform.position;
	}
	
	private void Update () {
		if (!hit) {
			if (Vector3.Distance(startPos, transform.position) > sensitivity) {
				levelStuff.penalty(0);

				hit = true;
			}
		}
	}
}
