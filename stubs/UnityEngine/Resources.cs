// Stand-in for Unity's Resources and TextAsset (UnityEngine): Load reads Resources/<path>.* beside the build,
// text files as TextAsset and sound files as AudioClip (a .wav's length from its header, others 1 s).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string file = Directory.Exists(Path.GetDirectoryName(full)) ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault() : null;
			if (file == null)
				return null;
			string name = Path.GetFileName(path);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".wav":
					return AudioClip.Create(name, WavLength(File.ReadAllBytes(file)));
				case ".ogg":
				case ".mp3":
					return AudioClip.Create(name, 1);
				default:
					return new TextAsset { name = name, text = File.ReadAllText(file) };
			}
		}

		static float WavLength(byte[] b)
		{
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
			{
				string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
				if (id == "fmt ")
					byteRate = BitConverter.ToInt32(b, i + 16);
				else if (id == "data")
					return byteRate == 0 ? 0 : (float)BitConverter.ToInt32(b, i + 4) / byteRate;
			}
			return 0;
		}
	}
}
