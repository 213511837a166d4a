/*
 * Adds rotation degrees about x, after delay and over speed seconds, on the first trigger entry or
 * whenever rotate is called.
 */
using UnityEngine;

public class TriggerRotate : MonoBehaviour {
	public float speed;
	public float rotation;
	public float delay;

	private bool used;
	
	private void OnTriggerEnter () {
		if (!used) {
			rotate();
		}
	}
	
	public void rotate () {
		iTween.RotateAdd(gameObject, iTween.Hash("delay", delay,  "x", rotation, "easeType", "easeOutSine", "time", speed));
	
		used = true;
	}
}
