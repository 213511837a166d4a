/*
 * Plays a clip from a given point: it moves this object there, scales the volume by
 * volumeSensitivity and picks a random pitch within pitchRange.
 */
using UnityEngine;

public class WorldCollideSounds : MonoBehaviour {
	public AudioSource source;
	public Vector2 pitchRange;
	public float volumeSensitivity;

	public void playSound(AudioClip sound, Vector3 position, float volume)
	{
		transform.position = position;
		source.volume = volume * volumeSensitivity;
		source.pitch = Random.Range(pitchRange.x, pitchRange.y);
		source.PlayOneShot(sound);	
	}
}
