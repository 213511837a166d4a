/*
 * Copies solverCount into this object's Rigidbody solver iteration count once, at Start.
 */
using UnityEngine;

public class ChangeSolverIterationCount : MonoBehaviour {

	public int solverCount;
	
	void Start () {
		GetComponent<Rigidbody>().solverIterationCount = solverCount;
	}
}
