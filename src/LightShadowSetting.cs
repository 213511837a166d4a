/*
 * Turns off this object's light shadows at start when the saved ShadowSetting preference is 1.
 */
using UnityEngine;

public class LightShadowSetting : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.GetInt("ShadowSetting") == 1)
		{
		  GetComponent<Light>().shadows = LightShadows.None;
		}
	
	}
	
}
