using UnityEngine;
using System.IO;
using System.Globalization;

/// <summary>
/// The level scene's loader and saver. It keeps menuLevelLoad's fields, line format and deleteAll.
/// Each load first removes the pieces already placed, so loading again does not stack levels.
/// </summary>
public class LevelReadAndWrite : menuLevelLoad {
	
	[HideInInspector]
	public string levelInfo;
	
	// Hides menuLevelLoad's Start: the sample level is copied in the menu, not here.
	void Start () {
	}
	
	public void LoadBuiltInLevel(TextAsset level){
		readLevel(level.text);
	}
	
	public void LoadEditorLevel(string path){
		readLevel(File.ReadAllText(path));
	}
	
	// Every placed piece, the editor's included, with its position local to levelParent.
	public void SaveLevel(string path){
		string text = string.Empty;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("EditorPiece")){
			ObjectInfo info = go.GetComponent<ObjectInfo>();
			if (info == null)
				continue;
			Vector3 pos = levelParent.InverseTransformPoint(go.transform.position);
			Vector3 rot = go.transform.eulerAngles;
			text += string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},{7}\n", info.pieceType, info.isDynamic, pos.x, pos.y, pos.z, rot.x, rot.y, rot.z);
		}
		File.WriteAllText(path, text);
		levelInfo = text;
	}
	
	void readLevel(string text){
		deleteAll();
		levelInfo = text;
		StringReader fileText = new StringReader(text);
		string line = fileText.ReadLine();
		while (line != null){
			string[] currentLine = line.Split(',');
			int thisPieceType = int.Parse(currentLine[0]);
			Vector3 pos = new Vector3(float.Parse(currentLine[2], CultureInfo.InvariantCulture), float.Parse(currentLine[3], CultureInfo.InvariantCulture), float.Parse(currentLine[4], CultureInfo.InvariantCulture));
			Vector3 rot = new Vector3(float.Parse(currentLine[5], CultureInfo.InvariantCulture), float.Parse(currentLine[6], CultureInfo.InvariantCulture), float.Parse(currentLine[7], CultureInfo.InvariantCulture));
			GameObject pieceInst = Instantiate(pieces[thisPieceType], pos, Quaternion.Euler(rot)) as GameObject;
			pieceInst.transform.parent = levelParent;
			pieceInst.transform.localScale = Vector3.one;
			pieceInst.transform.localPosition = pos;
			ObjectInfo info = pieceInst.GetComponent<ObjectInfo>();
			info.pieceType = thisPieceType;
			if (int.Parse(currentLine[1]) == 1){
				info.isDynamic = 1;
				if (!editorLoad){
					Rigidbody body = pieceInst.AddComponent<Rigidbody>();
					body.mass = info.weight;
					body.isKinematic = false;
				}
			}
			line = fileText.ReadLine();
		}
	}
}
