/*
 * Loads the scene at build index sceneToLoad after delayTime seconds; unfreeze first resets time
 * scale to 1 and schedules the same load.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {
	
	public int sceneToLoad;
	public float delayTime;
	
	public float iosDelay;
	public float iosTimeScale;
	
	// Use this for initialization
	void Start () 
	{
		Invoke("loadScene",delayTime);
	}

	void unfreeze ()
	{
		
		Time.timeScale = 1;
		// Invoke counts scaled time, so this delay can only elapse once the time scale above is
		// nonzero.
		Invoke("loadScene",delayTime);
	}
	
	void loadScene () 
	{
		Application.LoadLevel(sceneToLoad);
	}
}
