/*
 * Walks the object round a closed loop of points, starting at points[currentSet]: a positive
 * moveAmount steps toward the following point, a negative one steps back toward
 * points[currentSet], and each arrival shifts currentSet with wraparound.
 */
using UnityEngine;

public class PointSplinePathFollow : MonoBehaviour {
	public Transform[] points;
	public int currentSet;
	public bool moving;
	// Step per frame along the segment from points[currentSet]; negative goes back.
	public float moveAmount;
	
	void Start () {
		transform.position = points[currentSet].position;
	}
	
	void OnDisable () {
		moving = false;
	}
	
	void Update () {
		moving = moveAmount != 0;
		int next = (currentSet + 1) % points.Length;
		if(moveAmount > 0){
			transform.position = Vector3.MoveTowards(transform.position, points[next].position, moveAmount);
			if(transform.position == points[next].position)
				currentSet = next;
		}
		else if(moving){
			transform.position = Vector3.MoveTowards(transform.position, points[currentSet].position, -moveAmount);
			// With four points and currentSet 0, reaching points[0] on the way back sets
			// currentSet to (0 + 4 - 1) % 4 = 3.
			if(transform.position == points[currentSet].position)
				currentSet = (currentSet + points.Length - 1) % points.Length;
		}
	}
}
