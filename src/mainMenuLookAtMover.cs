using UnityEngine;

/// <summary>
/// Moves this object along its own points in step with a spline follower. It reads the follower's
/// current segment and step size and scales that step by the ratio of its own segment length to the
/// follower's. It then eases its position toward the resulting target. The index rule assumes both
/// point arrays have matching segments.
/// </summary>
public class mainMenuLookAtMover : MonoBehaviour {
    public PointSplinePathFollow splineScript;
    public Transform[] points;
    public float moveLerpSpeed;
    private Vector3 targetPosition;
    private int currentSet;
	void Start () {
        transform.position = points[0].position;
        targetPosition = transform.position;
	}
	
	void Update () {
        currentSet = splineScript.currentSet;
        int mode = 0;
        // On the last point, mode equals currentSet + 1, so (1 + currentSet) - mode is 0 and the
        // segment wraps to the first point; with 4 points, set 3 pairs with index 0.
        if (currentSet == points.Length - 1)
            mode = currentSet + 1;
        if (splineScript.moving)
        {
            float moveDistance = Vector3.Distance(splineScript.points[currentSet].position, splineScript.points[(1 + currentSet) - mode].position);
            float myDistance = Vector3.Distance(points[currentSet].position, points[(1 + currentSet) - mode].position);
            // If this segment is twice as long as the follower's, the ratio is 2 and the target
            // moves twice as far per step.
            float ratio = myDistance / moveDistance;
            float moveSpeed = splineScript.moveAmount * ratio;
            if (moveSpeed > 0)
            {
                targetPosition = Vector3.MoveTowards(targetPosition, points[(1 + currentSet) - mode].position, moveSpeed);
            }
            else
            {
                // A negative step moves back toward the current segment's starting point, using
                // its absolute size.
                targetPosition = Vector3.MoveTowards(targetPosition, points[currentSet].position, -moveSpeed);
            }
        }
        transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * moveLerpSpeed);
	}
}
