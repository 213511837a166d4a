using UnityEngine;

/// <summary>
/// Hides its own GameObject on the first left mouse release.
/// </summary>
public class ClickDisable : MonoBehaviour {
	
	private int clicks;
	
	void Update () {
		
		if(Input.GetMouseButtonUp(0)){
			clicks++;
		}
		
		if(clicks > 0){
		this.gameObject.SetActive(false);
		}
		
		
	}
}
