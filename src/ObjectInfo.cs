/*
 * Holds per-piece data that the editor sets (pieceType, isDynamic) and plays collideSound through
 * soundPlayer on every collision, passing the collision's relative speed.
 */
using UnityEngine;

public class ObjectInfo : MonoBehaviour {
	
	[HideInInspector]
	public int pieceType;
	public float weight;
	public Vector3 originPosition;
	public Vector3 originRotation;
	public int isDynamic;
	public WorldCollideSounds soundPlayer;
	public AudioClip collideSound;
	
	void OnCollisionEnter(Collision collider){
		soundPlayer.playSound(collideSound, transform.position, collider.relativeVelocity.magnitude);
	}
}
