/*
 * Immediate-mode GUI: each OnGUI call draws the latest QRInfo text from MessageReceiver and a
 * button that opens a rear-camera ZBar reader.
 */
using UnityEngine;


public class QRGUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnGUI() {
		
		GUI.Label(new Rect(10, 10, 500, 20), MessageReceiver.Instance().QRInfo); 
		
		if (GUI.Button(new Rect(10, 70, 70, 30), "QR Start!")) {
			Debug.Log ("Clicked the button with text");


			// Built fresh on each click; its settings are passed as info to UIBinding.ActivateUI.
			UZBarReaderViewController zbarView = new UZBarReaderViewController();
			zbarView.cameraDevice = kCameraDevice.ZBAR_CAMERA_DEVICE_REAR;
			zbarView.symbolType = kScanSymbolType.ZBAR_I25;
			zbarView.configOpt = kScanConfigOptions.ZBAR_CFG_ENABLE;
			zbarView.configSymbolValue = 0;
			zbarView.cameraFlashMode = kCameraFlashMode.ZBAR_CAMERA_FLASH_MODE_AUTO;
			zbarView.showsZBarControls = true;
			UIBinding.ActivateUI(zbarView.getZBarInfos());
			
		}
	}
}
