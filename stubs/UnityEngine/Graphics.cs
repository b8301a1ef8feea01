// Stand-in for Unity's rendering side (UnityEngine): renderers, materials, textures, cameras, the screen and the
// device. Nothing is drawn: rendered and camera pixels are blank; PNG/JPG encoding and image loading are real.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Renderer : Component
	{
		Material _material, _shared;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return _shared; } set { _shared = value; _material = null; } }
		// As in Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get { return _material ?? (_material = _shared == null ? new Material() : new Material(_shared)); }
			set { _shared = _material = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, _pixels, _pixels.Length); }
		public void Apply() { }

		// The renderer stand-in draws nothing, so what is read is blank (opaque black).
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			for (int y = Math.Max(destY, 0); y < Math.Min(destY + (int)source.height, height); y++)
				for (int x = Math.Max(destX, 0); x < Math.Min(destX + (int)source.width, width); x++)
					_pixels[y * width + x] = Color.black;
		}

		// Rows top first, as image files have them (Unity's pixels start at the bottom).
		byte[] Bytes(int comps)
		{
			var b = new byte[width * height * comps];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = _pixels[(height - 1 - y) * width + x];
					float[] v = { c.r, c.g, c.b, c.a };
					for (int k = 0; k < comps; k++)
						b[(y * width + x) * comps + k] = (byte)Math.Round(Math.Clamp(v[k], 0, 1) * 255);
				}
			return b;
		}
		public byte[] EncodeToPNG()
		{
			var s = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(Bytes(4), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s);
			return s.ToArray();
		}
		public byte[] EncodeToJPG()
		{
			var s = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WriteJpg(Bytes(3), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, s, 75);
			return s.ToArray();
		}
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try
			{
				img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			width = img.Width;
			height = img.Height;
			_pixels = new Color[width * height];
			for (int i = 0; i < _pixels.Length; i++)
			{
				int p = (((height - 1 - i / width) * width) + i % width) * 4;
				_pixels[i] = new Color(img.Data[p] / 255f, img.Data[p + 1] / 255f, img.Data[p + 2] / 255f, img.Data[p + 3] / 255f);
			}
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	// A camera that gives blank pictures.
	public class WebCamTexture : Texture
	{
		public WebCamTexture()
		{
			width = height = 16;
		}
		public void Play()
		{
			width = 640;
			height = 480;
		}
		public void Stop() { }
		public Color[] GetPixels() { return Enumerable.Repeat(Color.black, width * height).ToArray(); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; } = 5;
		public float nearClipPlane { get; set; } = 0.3f;
		public RenderTexture targetTexture { get; set; }

		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		public void Render() { }
		// Raycasts hit what the host says is under the pointer, so the ray holds nothing.
		public Ray ScreenPointToRay(Vector3 pos) { return new Ray(); }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// The screen's size and dpi are for the host to set.
	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static float dpi { get; set; } = 320;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Resolution[] resolutions { get { return new[] { new Resolution { width = width, height = height } }; } }
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum FullScreenMovieControlMode { CancelOnInput }
	public enum FullScreenMovieScalingMode { Fill }

	public static class Handheld
	{
		// The movie is not shown: playback ends at once.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("PlayFullScreenMovie: " + path);
			return true;
		}
	}
}
