using UnityEngine;
using System.Collections;

public class UploadLevel : MonoBehaviour {
	
	public UILabel text;
	
	public IEnumerator UploadALevel(string UserName, string LevelName, string LevelInfo){
		
		
		
	    // The form fields are sent as a POST to the upload script.
	    WWWForm form = new WWWForm();
		form.AddField("UserName",UserName);
		form.AddField("LevelName",LevelName);
		form.AddField("LevelInfo",LevelInfo);
		
		string url = "http://levelserver.example/TruckTrials2/UploadLevel.php";
		
		WWW upload = new WWW(url,form);
		yield return upload;
		// The result is shown on the label. The text turns red on an error, and white again on a
		// later success.
		if (upload.error != null)
		{
		    print(upload.error);
			text.text = upload.error;
			text.color = Color.red;
		}
		else
		{
			text.color = Color.white;
			text.text = "Upload Complete!";
		}
	}
	
}
