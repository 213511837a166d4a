/*
 * While the left button is held, a UI-camera ray that hits the picker collider moves the marker to
 * that point and reads pickerTex at the matching spot into pickerColor.
 */
using UnityEngine;

public class ColorPicker : MonoBehaviour {
	
	public Transform picker;
	public Camera UICam;
	public GameObject pickerCollision;
	public Color pickerColor;
	public Vector2 pickerSize;
	public Texture2D pickerTex;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButton(0)){
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,100)){
				if(hit.collider.gameObject == pickerCollision){
					picker.position = hit.point;

					Vector3 pickerPos = picker.localPosition;
					// Maps a local position centred on the origin to 0..1 of pickerSize: with
					// pickerSize.x of 2, x = -1 gives 0 and x = 0 gives 0.5.
					Vector2 percent = new Vector2((pickerPos.x+pickerSize.x/2)/pickerSize.x,(pickerPos.y+pickerSize.y/2)/pickerSize.y);

					Vector2 size = new Vector2(pickerTex.width,pickerTex.height);
					
					pickerColor = pickerTex.GetPixel(Mathf.RoundToInt(size.x*percent.x),Mathf.RoundToInt(size.y*percent.y));
				}
			}
		}
	}
}
