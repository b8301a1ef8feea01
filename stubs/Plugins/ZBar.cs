// Stand-in for the ZBar iOS scanner plug-in (UZBarReaderViewController, UIBinding, MessageReceiver, k… enums): prints what it would open.
using UnityEngine;

public enum kCameraDevice
{
	ZBAR_CAMERA_DEVICE_REAR = 0
}

public enum kScanSymbolType
{
	ZBAR_I25 = 25
}

public enum kScanConfigOptions
{
	ZBAR_CFG_ENABLE = 0
}

public enum kCameraFlashMode
{
	ZBAR_CAMERA_FLASH_MODE_AUTO = 0
}

public class UZBarReaderViewController
{
	public kCameraDevice cameraDevice;
	public kScanSymbolType symbolType;
	public kScanConfigOptions configOpt;
	public int configSymbolValue;
	public kCameraFlashMode cameraFlashMode;
	public bool showsZBarControls;

	public string getZBarInfos()
	{
		return "camera " + cameraDevice + ", symbol " + symbolType + ", " + configOpt + "=" + configSymbolValue + ", flash " + cameraFlashMode + ", controls " + showsZBarControls;
	}
}

public static class UIBinding
{
	public static void ActivateUI(string infos)
	{
		Debug.Log("ZBar scanner opens: " + infos);
	}
}

public class MessageReceiver
{
	static MessageReceiver instance;

	public string QRInfo = "";

	/// <summary>
	/// No scanner in this stub writes into QRInfo, so it changes only when other code assigns it.
	/// </summary>
	public static MessageReceiver Instance()
	{
		if (instance == null)
			instance = new MessageReceiver();
		return instance;
	}
}
