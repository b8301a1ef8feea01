// Stand-in for the ScreenshotManager plug-in: saves a blank screenshot (the renderer has no pixels) to an album folder.
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	public static void SaveScreenshot(string fileName, string albumName, string fileType, Rect screenArea)
	{
		int w = screenArea.width > 0 ? (int)screenArea.width : Screen.width;
		int h = screenArea.height > 0 ? (int)screenArea.height : Screen.height;
		var tex = new Texture2D(w, h);
		string dir = Path.Combine(Application.persistentDataPath, albumName);
		string path = Path.Combine(dir, fileName + "." + fileType);
		Directory.CreateDirectory(dir);
		File.WriteAllBytes(path, fileType == "png" ? tex.EncodeToPNG() : tex.EncodeToJPG());
		Debug.Log("Screenshot saved to the gallery: " + path);
	}
}
