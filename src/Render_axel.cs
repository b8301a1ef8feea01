/*
 * Editor capture tool that renders the attached camera off-screen at a chosen device resolution
 * and writes PNG files. Update reads keys to cycle the resolution, pause time, and either take one
 * shot or toggle per-frame video recording. GerRes turns the resolution and orientation into pixel
 * sizes, and ScreenShotName builds each path. The _frames counter numbers video frames and is
 * reset each time recording is toggled.
 */
using UnityEngine;
using System;
using System.Reflection;

public class Render_axel : MonoBehaviour {
	/// <summary>
	/// In video mode, Space toggles continuous recording; otherwise Space takes a single shot.
	/// </summary>
	public bool Video;
	public bool StartInPlay;
	
	public enum OrientationEnum {Portait=0, Landscape=1}
	/// <summary>
	/// Portrait swaps width and height in GerRes.
	/// </summary>
	public OrientationEnum Orientation;

	public enum ResolutionsEnum {Iphone4=0, Iphone5=1, Iphone6=2, Iphone6P=3, Ipad=4, FullHD=5}
	public ResolutionsEnum Resoluion;

	public string Path;
	public bool UseName;
	public string Name;

	/// <summary>
	/// When set, files go into a subfolder named after User.Language under Path.
	/// </summary>
	public bool SaveOnLanguageSubFolder;
	
	/// <summary>
	/// Frame number in video file names; padded to three digits, so it grows past three digits
	/// after 999.
	/// </summary>
	private int _frames;
	private bool _record;

	void Start(){
		Resolution[] rs = Screen.resolutions;
		// Switches the player to the first resolution Screen.resolutions reports, in fullscreen.
		Screen.SetResolution (rs[0].width, rs[0].height, true);
		
		if (StartInPlay && Video) {
			Debug.Log("RECORDING!");
			_record = true;
		}
	}
	
	/// <summary>
	/// Uses reflection to reach an internal editor method, so it only works where the UnityEditor
	/// assembly is loaded.
	/// </summary>
	public static Vector2 GetMainGameViewSize()
	{
		Type T = Type.GetType("UnityEditor.GameView,UnityEditor");
		MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView",BindingFlags.NonPublic | BindingFlags.Static);
		System.Object Res = GetSizeOfMainGameView.Invoke(null,null);
		return (Vector2)Res;
	}
	
	/// <summary>
	/// For example, Path "Shots", scene "Menu", Iphone5 and frame 7 give
	/// "Shots/Menu-Iphone5-007.png"; still shots drop the frame part. The width and height
	/// arguments do not appear in the name.
	/// </summary>
	public string ScreenShotName(int width, int height) {
		if (!SaveOnLanguageSubFolder)
		{
			if (Video) {
				return string.Format("{0}/{1}-{2}-{3}.png", 
				                     Path, UseName ? Name : Application.loadedLevelName , Resoluion, _frames.ToString("000"));
			}
			else {
				return string.Format("{0}/{1}-{2}.png", 
				                     Path, UseName ? Name : Application.loadedLevelName, Resoluion);
			}
		}
		else
		{
			if (Video) {
				return string.Format("{0}/{4}/{1}-{2}-{3}.png", 
				                     Path, UseName ? Name : Application.loadedLevelName , Resoluion, _frames.ToString("000"), User.Language);
			}
			else {
				return string.Format("{0}/{3}/{1}-{2}.png", 
				                     Path, UseName ? Name : Application.loadedLevelName, Resoluion, User.Language);
			}
		}
	}
	
	/// <summary>
	/// Latched by TakeHiResShot or by Space, and cleared after the next capture in Update.
	/// </summary>
	private bool takeHiResShot = false;
	public void TakeHiResShot() {
		takeHiResShot = true;
	}
	
	void Update(){
		if ( Video && Input.GetKeyDown(KeyCode.Space)){
			Debug.Log("record");
			_frames = 0;
			_record = !_record;
		}

		if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.Alpha1)) {
			// Steps up one size at a time and stops at Ipad; FullHD is neither entered nor left by
			// these keys.
			switch (Resoluion) {
				case ResolutionsEnum.Iphone4: Resoluion = ResolutionsEnum.Iphone5; break;
				case ResolutionsEnum.Iphone5: Resoluion = ResolutionsEnum.Iphone6; break;
				case ResolutionsEnum.Iphone6: Resoluion = ResolutionsEnum.Iphone6P; break;
				case ResolutionsEnum.Iphone6P: Resoluion = ResolutionsEnum.Ipad; break;
			}
			Debug.Log("Resolution UP to: " + Resoluion);
		}
		else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.Alpha2)) {
			switch (Resoluion) {
				case ResolutionsEnum.Iphone5: Resoluion = ResolutionsEnum.Iphone4; break;
				case ResolutionsEnum.Iphone6: Resoluion = ResolutionsEnum.Iphone5; break;
				case ResolutionsEnum.Iphone6P: Resoluion = ResolutionsEnum.Iphone6; break;
				case ResolutionsEnum.Ipad: Resoluion = ResolutionsEnum.Iphone6P; break;
			}
			Debug.Log("Resolution DOWN to: " + Resoluion);
		}
		else if (Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.Alpha3)) {
			// Toggles a full pause, so captures can be taken of a frozen frame.
			Time.timeScale = Time.timeScale == 0 ? 1 : 0;
		}

		Vector2 ScreenSize = GerRes();

		int width = (int) ScreenSize.x;
		int height = (int) ScreenSize.y;
		if (!Video) takeHiResShot |= Input.GetKeyDown(KeyCode.Space);
		// While recording in video mode, one file is written every frame, so the capture rate
		// follows the frame rate.
		if ((_record && Video) || takeHiResShot) {
			RenderTexture rt = new RenderTexture (width, height, 24);
			GetComponent<Camera> ().targetTexture = rt;
			Texture2D screenShot = new Texture2D (width, height, TextureFormat.RGB24, false);
			GetComponent<Camera> ().Render ();
			// ReadPixels reads from the active render texture, so rt must be active before
			// reading.
			RenderTexture.active = rt;
			screenShot.ReadPixels (new Rect (0, 0, width, height), 0, 0);
			// Restores screen rendering before rt is destroyed.
			GetComponent<Camera> ().targetTexture = null;
			RenderTexture.active = null; // added to avoid errors
			Destroy (rt);
			byte[] bytes = screenShot.EncodeToPNG ();
			Destroy (screenShot);
			string filename = ScreenShotName (width, height);
			System.IO.File.WriteAllBytes (filename, bytes);
			Debug.Log (string.Format ("Took screenshot to: {0}", filename));
			takeHiResShot = false;
			_frames++;
		}
	}

	/// <summary>
	/// For example, Iphone6 gives 1334x750 in landscape and 750x1334 in portrait.
	/// </summary>
	Vector2 GerRes()
	{
		Vector2 res = Vector2.zero;

		switch (Resoluion) {
			case ResolutionsEnum.Iphone4: res = new Vector2 (960f, 640f); break;
			case ResolutionsEnum.Iphone5: res = new Vector2 (1136f, 640f); break;
			case ResolutionsEnum.Iphone6: res = new Vector2 (1334f, 750f); break;
			case ResolutionsEnum.Iphone6P: res = new Vector2 (2208f, 1242f); break;
			case ResolutionsEnum.Ipad: res = new Vector2 (2048f, 1536f); break;
			case ResolutionsEnum.FullHD: res = new Vector2 (1920f, 1080f); break;
		}

		if (Orientation == OrientationEnum.Portait) {
			res = new Vector2(res.y, res.x);
		}

		return res;
	}

}
