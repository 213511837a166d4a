using UnityEngine;

public class SoundSetting : MonoBehaviour {

	public AudioSource music;
	// Use this for initialization
	void Start () {

		// Keeps music audible while the listener is paused.
		music.ignoreListenerPause = true;

		// A stored value of 1 means off for both settings.
		if (PlayerPrefs.GetInt ("Sounds") == 1) {
						AudioListener.pause = true;
				}

		if(PlayerPrefs.GetInt ("Music") == 1){
			music.mute = true;
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
