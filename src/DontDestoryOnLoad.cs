using UnityEngine;

public class DontDestoryOnLoad : MonoBehaviour {

	public bool destroyOnLoad;

	// Use this for initialization
	void Start () {

		// Objects with destroyOnLoad set stay scene-local and are removed on the next load.
		if(!destroyOnLoad)
		{
			DontDestroyOnLoad(this.gameObject);
		}
	}
}
