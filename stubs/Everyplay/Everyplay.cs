// Stands in for the Everyplay replay recording service: reports the calls and does nothing else.
using UnityEngine;

public static class Everyplay {
	public static void ShowWithPath (string path) { Debug.Log("Everyplay.ShowWithPath(" + path + ")"); }

	public static void PlayLastRecording () { Debug.Log("Everyplay.PlayLastRecording()"); }
}
