using UnityEngine;

/// <summary>
/// Activates firstTut on the first run, then sets Tutorial to 1 so later runs skip it.
/// </summary>
public class displayTut : MonoBehaviour {
    public GameObject firstTut;
	void Start () {
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            firstTut.SetActive(true);
            PlayerPrefs.SetInt("Tutorial", 1);
        }
	}
}
