using UnityEngine;

public class OptionsMenu : MonoBehaviour {
	public AudioSource music;
	
	// A stored value of 1 means off, as SoundSetting reads them.
	public void checkOptions(){
		AudioListener.pause = PlayerPrefs.GetInt("Sounds") == 1;
		music.ignoreListenerPause = true;
		music.mute = PlayerPrefs.GetInt("Music") == 1;
		music.Play();
	}
}
