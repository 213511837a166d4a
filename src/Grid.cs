using UnityEngine;

public class Grid : MonoBehaviour {
	public Vector3 startPos;
	public int gridX, gridZ, gridSpacing;
	public GameObject cube;		// this will be a placeholder for x,z stuff
	// Use this for initialization
	void Start () {
		// This lays out gridX by gridZ copies at gridSpacing intervals from startPos, all at the
		// same height and childed to this object.
		for (int j = 0; j < gridZ; j++){
			for (int i = 0; i < gridX; i++){
				
				GameObject cubeSpawn = Instantiate (cube, new Vector3(startPos.x + i * gridSpacing, startPos.y, startPos.z + j * gridSpacing),Quaternion.identity) as GameObject;
				cubeSpawn.transform.parent = transform;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
