/*
 * Builds levels from text files in the app's persistent data folder. Start writes the testFile
 * asset out as test.txt when needed, lists every .txt file in that folder, and loads the test
 * level if useTestLevel is set. LoadLevel reads one piece per line and instantiates the matching
 * prefab under levelParent. Dynamic pieces get a non-kinematic Rigidbody weighted by their
 * ObjectInfo weight, unless editorLoad is set. deleteAll destroys every object tagged EditorPiece.
 */
using UnityEngine;
using System.IO;
using System.Globalization;

public class menuLevelLoad : MonoBehaviour {

private StreamWriter thisFile;

public string publicFileName;
public GameObject[] pieces;

public LevelEditor editorScript;

public bool useTestLevel;
public TextAsset testFile;

[HideInInspector]
public bool editorLoad;

public Transform levelParent;

public string[] levels;




void Start () {
	
		// test.txt is rewritten from testFile whenever it is missing or the resetTestLevel2 flag
		// is still 0, replacing any edits to it.
		if (!File.Exists(Application.persistentDataPath + "/test.txt") || PlayerPrefs.GetInt("resetTestLevel2") == 0)
		{
			thisFile = File.CreateText(Application.persistentDataPath + "/test.txt");
			thisFile.Write(testFile.ToString());
			thisFile.Close();
			PlayerPrefs.SetInt("resetTestLevel2", 1);
		}
	
	// These are full paths in the order Directory.GetFiles returns them, and LoadLevel's index
	// points into this array; test.txt is among them.
	levels = Directory.GetFiles(Application.persistentDataPath + "/", "*.txt");
	
	if (useTestLevel)
	LoadLevel(0);


}

public void LoadLevel(int levelToLoad){
		
	string path = string.Empty;
	// With useTestLevel set, the index is ignored and test.txt is loaded, recreated under its own
	// resetTestLevel1 flag.
	if (!useTestLevel)
		path =  levels[levelToLoad];
	else
	{
		if (!File.Exists(Application.persistentDataPath + "/test.txt") || PlayerPrefs.GetInt("resetTestLevel1") == 0)
		{
			thisFile = File.CreateText(Application.persistentDataPath + "/test.txt");
			thisFile.Write(testFile.ToString());
			thisFile.Close();
			PlayerPrefs.SetInt("resetTestLevel1", 1);
		}

			path = Application.persistentDataPath + "/test.txt";
		
	}
		using StreamReader fileText = new StreamReader(path);
		string line = fileText.ReadLine();
		
			while (line != null){
		
			// Line format: piece index, dynamic flag, position xyz, rotation xyz, with a dot before any
			// decimals whatever the device's language. A short line or unparsable field throws.
			string[] currentLine = line.Split(","[0]);
			
			int thisPieceType = int.Parse(currentLine[0]);
			int isDynamic = int.Parse(currentLine[1]);
			
			Vector3 pos = new Vector3(float.Parse(currentLine[2], CultureInfo.InvariantCulture), float.Parse(currentLine[3], CultureInfo.InvariantCulture), float.Parse(currentLine[4], CultureInfo.InvariantCulture));
			Vector3 rot = new Vector3(float.Parse(currentLine[5], CultureInfo.InvariantCulture), float.Parse(currentLine[6], CultureInfo.InvariantCulture), float.Parse(currentLine[7], CultureInfo.InvariantCulture));
			
			GameObject pieceInst  = Instantiate(pieces[thisPieceType], pos, Quaternion.Euler(rot)) as GameObject;
			
			
			pieceInst.transform.parent = levelParent;
			pieceInst.transform.localScale = Vector3.one;
			// After parenting, the file position is applied again as a local position, so level
			// coordinates are relative to levelParent.
			pieceInst.transform.localPosition = pos;
			pieceInst.GetComponent<ObjectInfo>().pieceType = thisPieceType;
				
				if (isDynamic == 1) 
				{
					pieceInst.GetComponent<ObjectInfo>().isDynamic = 1;
					if (!editorLoad)
					{
					pieceInst.AddComponent<Rigidbody>();
					pieceInst.GetComponent<Rigidbody>().mass = pieceInst.GetComponent<ObjectInfo>().weight;
					pieceInst.GetComponent<Rigidbody>().isKinematic = false;
					}
				}
					
			line = fileText.ReadLine();
			}
			print("level " + path + " loaded");
			fileText.Close();
}

public void deleteAll ()
{

	GameObject[] thisArr = GameObject.FindGameObjectsWithTag("EditorPiece");
	
	foreach (GameObject go in thisArr)
   		{
   		
   		Destroy(go);
   		
		}
	 

}
}
