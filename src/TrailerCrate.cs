/*
 * Counts a crate falling off a trailer. On its first collision with an object outside layers 8, 10
 * and 18, it increments the trailer's hitGround, applies a penalty of 1 through LevelStuff,
 * unparents itself and retags itself "EditorPiece".
 */
using UnityEngine;

public class TrailerCrate : MonoBehaviour {
    public TrailerConnector trailerScript;
    private LevelStuff levelScript;
    private bool hit;
    void Start()
    {
        levelScript = GameObject.Find("LevelStuff").GetComponent<LevelStuff>();
    }
    void OnCollisionEnter(Collision collider)
    {
        // The hit flag limits this to one count and one penalty per crate.
        if (collider.gameObject.layer != 8 && collider.gameObject.layer != 10 && collider.gameObject.layer != 18 && hit == false)
        {
            trailerScript.hitGround++;
            levelScript.penalty(1);
            hit = true;
            transform.parent = null;
            transform.tag = "EditorPiece";
        }
    }
}
