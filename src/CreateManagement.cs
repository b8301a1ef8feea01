/*
 * Runs an Android photo screen through the Prime31 plugin. One second after Start it asks for a
 * photo. When the album or photo chooser succeeds, imageLoaded scales the image by 0.5 and shows
 * it as the texture of the "Photo" object. Save hides the Canvas, stores a screenshot and shows
 * the finish popup half a second later. TakeScreenshot hides the Canvas, writes a PNG capture,
 * opens an email composer with it attached and restores the UI two seconds later. Start adds the
 * chooser handlers and OnDisable removes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;

public class CreateManagement : MonoBehaviour {

	public GameObject popupFinish;
	public GameObject popupTutorial;
	public GameObject bCapture;		 //Button to make the screenshot
	
	string imagePath = string.Empty;
	GameObject parent;
	GameObject photo;
	GameObject _UI;

	// Use this for initialization
	void Start () {
		photo = GameObject.Find("Photo");
		_UI = GameObject.Find("Canvas");

		Prime31.EtceteraAndroidManager.albumChooserSucceededEvent += imageLoaded;
		Prime31.EtceteraAndroidManager.photoChooserSucceededEvent += imageLoaded;

		Invoke ("TakePhoto", 1f);
	}
	
	void OnDisable(){
		Prime31.EtceteraAndroidManager.albumChooserSucceededEvent -= imageLoaded;
		Prime31.EtceteraAndroidManager.photoChooserSucceededEvent -= imageLoaded;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Back(){
		LoadLevel.Load ("Main Screen");
	}
	public void Save(){
        // GoogleAnalytics
	    GoogleAnalytics.Client.SendEventHit("TakeSelfie", "take_photo", string.Empty, 1, false);
		_UI.SetActive(false);
		ScreenshotManager.SaveScreenshot("MyScreenshot", "Animonz", "jpeg", new Rect());
		Invoke("ShowPopup",0.5f);
	}

	public void TakeScreenshot ()
	{
		_UI.SetActive(false);
		StartCoroutine(saveScreenshotToSDCard( path => {
			Prime31.EtceteraAndroid.showEmailComposer(string.Empty, "Hanimon's selfie", string.Empty, true, path);
		} ));
	}

	public void TakePhoto(){
		// Cancels any pending invoke, so the one scheduled in Start does not prompt again when a
		// button calls this first.
		CancelInvoke ("TakePhoto");
		Prime31.EtceteraAndroid.promptToTakePhoto("photo.jpg");
	}



	System.Collections.IEnumerator saveScreenshotToSDCard (System.Action<string> completionHandler)
	{
		_UI.SetActive(false);
        // Reading pixels has to wait until the frame has finished rendering with the Canvas
        // hidden, so the capture leaves the UI out.
        yield return new WaitForEndOfFrame();
        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        var bytes = tex.EncodeToPNG();
		Destroy (tex);
		
		string path = Path.Combine(Application.persistentDataPath, "myImage.png");
		
        File.WriteAllBytes( path, bytes );
		completionHandler( path ); // Pass the image path to the parameter
		Invoke("RestoreUI",2f);
	}


	void ShowPopup(){
		CancelInvoke("ShowPopup");
		_UI.SetActive(true);
		popupFinish.SetActive(true);
	}
	public void HidePopup(){
		popupFinish.SetActive(false);
	}
	public void ShowPopupInfo(){
		popupTutorial.SetActive(true);
	}
	public void HidePopupInfo(){
		popupTutorial.SetActive(false);
	}

	void RestoreUI(){
		CancelInvoke("RestoreUI");
		_UI.SetActive(true);
	}

	public void imageLoaded( string imagePath )
	{
		Prime31.EtceteraAndroid.scaleImageAtPath( imagePath, 0.5f );

		photo.GetComponent<Renderer>().material.mainTexture = Prime31.EtceteraAndroid.textureFromFileAtPath( imagePath );
	}
}
