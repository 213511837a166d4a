/*
 * Plays a random clip when this object hits anything not tagged ignoreTag, with random pitch and
 * louder sound for faster impacts.
 */
using UnityEngine;

public class CollisionSounds : MonoBehaviour {

	public AudioClip[] sounds;
	public Vector2 pitchRange;
	public AudioSource source;
	public float volumeMultiplier;
	public string ignoreTag;

	void Start () {
		
	}

	void PlaySound(float impactStrength){
		source.pitch = Random.Range(pitchRange.x,pitchRange.y);
		// For example, an impact speed of 2 and a multiplier of 0.25 give volume 0.5.
		source.volume = impactStrength*volumeMultiplier;
		source.PlayOneShot(sounds[Random.Range(0,sounds.Length)]);
	}

	void OnCollisionEnter(Collision collider){
		if(collider.gameObject.tag != ignoreTag){
			PlaySound(collider.relativeVelocity.magnitude);
		}
	}
}
