using UnityEngine;

/// <summary>
/// Projects shadow markers onto surfaces. Every physics step it destroys all existing "ShadowChunk"
/// objects, then casts a gridX by gridZ fan of rays from lightSource. A ray that hits mask1 is
/// re-cast from that point against mask2, and a chunk is spawned where the second ray lands.
/// </summary>
public class raycastShadows : MonoBehaviour {
    public Transform lightSource;
    public int gridX;
    public int gridZ;
    public float gridSpacing;
    public GameObject shadowChunk;
    private Vector2 startOffset;
    public LayerMask mask1;
    public LayerMask mask2;
	void Start () {
        // Integer division drops the fraction before scaling: gridX 5 with spacing 1 gives 5/2 = 2
        // and an offset of -2.
        startOffset = new Vector2(-(gridX / 2 * gridSpacing), -(gridZ / 2 * gridSpacing));
	}
	
	void FixedUpdate ()
    {
        foreach (GameObject o in GameObject.FindGameObjectsWithTag("ShadowChunk"))
        {
            Destroy(o);
        }
        for (int j = 0; j < gridZ; j++ )
        {
            for (int i = 0; i < gridX; i++)
            {
                Vector3 rayDirection = lightSource.TransformDirection(Vector3.forward);
                // The light's forward direction is offset in x and z by the grid cell, which fans
                // the rays out; the vector is not normalized.
                rayDirection = new Vector3(startOffset.x + rayDirection.x + (gridSpacing * i), rayDirection.y, startOffset.y + rayDirection.z + (gridSpacing * j));
                RaycastHit hit;
                if (Physics.Raycast(lightSource.position, rayDirection, out hit, 200, mask1))
                {
                    RaycastHit hit2;
                    if (Physics.Raycast(hit.point,  rayDirection, out hit2, 200, mask2))
                    {
                        Debug.DrawLine(hit.point, hit2.point);
                        // Raised 0.01 above the hit to sit just over the surface, and rotated 90
                        // degrees about x.
                        Instantiate(shadowChunk, new Vector3(hit2.point.x, hit2.point.y + 0.01f, hit2.point.z), Quaternion.Euler(90, 0, 0));
                    }
                }
            }
        }
	}
}
