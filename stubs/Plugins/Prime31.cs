// Stand-in for Prime31's Etcetera Android plug-in: a blank camera photo, image scaling and loading, and a printed e-mail composer.
using System;
using System.IO;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroidManager
	{
		public static Action<string> albumChooserSucceededEvent, photoChooserSucceededEvent;
	}

	public static class EtceteraAndroid
	{
		// The camera gives a blank photo of the screen's size, saved under the name given.
		public static void promptToTakePhoto(string name)
		{
			string path = Path.Combine(Application.persistentDataPath, name);
			var tex = new Texture2D(Screen.width, Screen.height);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllBytes(path, IsJpg(path) ? tex.EncodeToJPG() : tex.EncodeToPNG());
			Debug.Log("Camera took a photo: " + path);
			if (EtceteraAndroidManager.photoChooserSucceededEvent != null)
				EtceteraAndroidManager.photoChooserSucceededEvent(path);
		}

		public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML, string attachmentFilePath)
		{
			Debug.Log("E-mail composer: to '" + toAddress + "', subject '" + subject + "', text '" + text + "', attachment " + attachmentFilePath);
		}

		// Nearest-pixel rescale of the image file in place.
		public static void scaleImageAtPath(string filePath, float scale)
		{
			var src = textureFromFileAtPath(filePath);
			int w = Math.Max(1, (int)(src.width * scale)), h = Math.Max(1, (int)(src.height * scale));
			Color[] from = src.GetPixels(), to = new Color[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					to[y * w + x] = from[y * src.height / h * src.width + x * src.width / w];
			var dst = new Texture2D(w, h);
			dst.SetPixels(to);
			File.WriteAllBytes(filePath, IsJpg(filePath) ? dst.EncodeToJPG() : dst.EncodeToPNG());
		}

		public static Texture2D textureFromFileAtPath(string filePath)
		{
			var tex = new Texture2D(2, 2);
			tex.LoadImage(File.ReadAllBytes(filePath));
			return tex;
		}

		static bool IsJpg(string path)
		{
			string ext = Path.GetExtension(path).ToLowerInvariant();
			return ext == ".jpg" || ext == ".jpeg";
		}
	}
}
