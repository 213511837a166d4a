/*
 * Unlock starts the lock and chain tweens and the sound effect together in a single call.
 */
using UnityEngine;

public class UnlockAnimation : MonoBehaviour {
	public TweenPosition lockPos;
	public TweenRotation lockTop;
	public TweenScale chainScale;
	public TweenScale lockScale;
	public AudioSource soundfx;

	public void Unlock(){
		lockPos.Play();
		lockTop.Play();
		chainScale.Play();
		lockScale.Play();
		soundfx.Play();
	}
}
