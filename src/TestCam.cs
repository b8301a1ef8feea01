/*
 * Shows the default webcam feed as the texture of renderer from Start. TakePhoto copies the
 * current frame into a Texture2D, writes it as photo.jpg relative to the working directory and
 * then stops the camera.
 */
using UnityEngine;
using System.IO;

public class TestCam : MonoBehaviour {

	public Renderer renderer;
	WebCamTexture webCamTexture;

	// Use this for initialization
	void Start () {
		webCamTexture = new WebCamTexture();
		renderer.material.mainTexture = webCamTexture;
		webCamTexture.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TakePhoto(){
		Texture2D photo = new Texture2D(webCamTexture.width, webCamTexture.height);
		photo.SetPixels(webCamTexture.GetPixels());
		photo.Apply();

		byte[] bytes = photo.EncodeToJPG();
		File.WriteAllBytes("photo.jpg", bytes);

		webCamTexture.Stop();
	}
}
