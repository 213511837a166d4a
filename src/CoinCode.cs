/*
 * Lets the player type a code into a UI text box and adds money when the text matches a code
 * downloaded from a server. Start begins fetching a comma-separated list of code:amount pairs and
 * marks desktop platforms. Update checks the current text against that list on every frame. Once
 * the text box is clicked, Update also sends input to either physical-keyboard or touch-keyboard
 * editing. A matching code adds its amount to the saved Money preference, is recorded in
 * PlayerPrefs so it is not credited again, and clears the text.
 */
using UnityEngine;
using System.Collections;

public class CoinCode : MonoBehaviour {

	public UILabel labelText;
	public GameObject textBox;
	public Camera UICam;
	private string text = string.Empty;
	private TouchScreenKeyboard touchKeyboard;
	private bool pc;
	private bool active;
	private string[] codes;
	private int[] amounts;
	public VehicleEditor editor;

	// Use this for initialization
	void Start () {
		// The download runs asynchronously; until it finishes, codes stays null and CheckCode
		// returns right after its fixed-code test.
		StartCoroutine(GetCodes());
		if(Application.platform == RuntimePlatform.WindowsEditor 
			|| Application.platform == RuntimePlatform.OSXEditor 
			|| Application.platform == RuntimePlatform.OSXPlayer 
			|| Application.platform == RuntimePlatform.WindowsPlayer){
			pc = true;
		}
	}

	// Update is called once per frame
	void Update () {
	
		// Because this runs on every frame, a code is redeemed as soon as the typed text matches,
		// with no submit step.
		if(text != string.Empty){
		CheckCode();
		}
		
		if(active){
			if(pc){
				editName();
			}else{
				editNameTouch();
			}
		}
		
		// A left-button release is raycast through the UI camera; hitting the text box turns on
		// editing and opens a touch keyboard seeded with the current text.
		if(Input.GetMouseButtonUp(0)){
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);   
			RaycastHit hit;
		       if (Physics.Raycast(ray, out hit, 100)){
				   if(hit.collider.gameObject == textBox){
					   active = true;
					   
					   touchKeyboard = TouchScreenKeyboard.Open(text); 
				   }
			   }
		}
		
	
	}
	
	private void editName () {
		
		
		string inputString = Input.inputString;
		
		for (int i = 0; i < inputString.Length; i++) {
			char c = inputString[i];
			
			// Backspace trims one character, or empties a one-character string; newline, return
			// and a backspace on empty text are dropped.
			if (text.Length > 1 && c == "\b"[0]) {
				text = text.Remove(text.Length - 1);
			}else if( text.Length == 1 && c == "\b"[0]){
				text = string.Empty;
			} else {
				if (c == "\n"[0] || c == "\r"[0] || c == "\b"[0] ) {
					continue;
				}
				text += c;
			}
			
			// Spaces become underscores, so typing "AB C" leaves "AB_C".
			text = text.Replace(' ', '_');
		}
		labelText.text = text + "|";
		
		// The text is cut to 16 characters after the label is drawn.
		if(text.Length > 16){
			text = text.Remove(16);
		}
		
		
		if(text == string.Empty){
		text = string.Empty;
		}
		
		
	}
	
	void editNameTouch () {
		if (touchKeyboard != null) {
			// The touch keyboard text gets the same normalising, with newline and return also
			// turned into underscores, then becomes the working text.
			touchKeyboard.text = touchKeyboard.text.Replace(' ', '_');
			
			touchKeyboard.text = touchKeyboard.text.Replace('\n', '_');
			touchKeyboard.text = touchKeyboard.text.Replace('\r', '_');
			
			
			if(touchKeyboard.text.Length > 16){
				touchKeyboard.text = touchKeyboard.text.Remove(16);
			}
			
			text = touchKeyboard.text;
		}
		labelText.text = text + "|";
	}
	
	 public IEnumerator GetCodes(){
        WWWForm form = new WWWForm();
         
         form.AddField("Action", "Check");

        string url = "http://codes.example/TruckTrials2/Codes.php";

        WWW upload = new WWW(url, form);
        yield return upload;
        if (upload.error != null)
        {
             print("No Codes: " + upload.error);
        }else{
			// A response such as "X:100,Y:50" yields codes ["X","Y"] and amounts [100,50]; every
			// entry must hold a colon followed by an integer.
			codes = upload.text.Split(',');
			amounts = new int[codes.Length];
			
			for(int i = 0; i < codes.Length; i++){
			string[] pair = codes[i].Split(':');
			codes[i] = pair[0];
			amounts[i] = int.Parse(pair[1]);
			}
		}
		

    }
	
	
	void success(int toUse){
		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + amounts[toUse]);
		editor.UpdateMoney();
		// Used codes are stored under keys UsedCode0, UsedCode1 and so on, with CodesUsed as the
		// count that CheckCode scans.
		PlayerPrefs.SetString("UsedCode" + PlayerPrefs.GetInt("CodesUsed"), codes[toUse]);
		PlayerPrefs.SetInt("CodesUsed", PlayerPrefs.GetInt("CodesUsed") + 1);
		text = string.Empty;
		touchKeyboard.active = false;
	}
	
	void CheckCode(){
		
		// This fixed code sets the DevMode preference whether or not the code list has loaded.
		if(text == "DEV_MODE_CODE_PLACEHOLDER"){
		 PlayerPrefs.SetInt("DevMode", 1);
		}
		
		if(codes == null){
			return;
		}
		
		for(int i = 0; i < codes.Length; i++){
			if(text == codes[i]){
				bool notUsed = false;
				
				// notUsed becomes true when the code is already in the used list, so success runs
				// only when it stays false.
				for(int j = 0; j < PlayerPrefs.GetInt("CodesUsed"); j++){
					
					if(PlayerPrefs.GetString("UsedCode" + j) == codes[i]){
						notUsed = true;
					}
					
				}
				
				if(notUsed == false){
					success(i);
				}
			}
		}
	}
}
