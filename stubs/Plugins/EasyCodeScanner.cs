// Stand-in for the EasyCodeScanner plug-in: a camera scanner that hands over what the host says the camera reads.
using System;
using UnityEngine;

public static class EasyCodeScanner
{
	public static Action<string> OnScannerMessage, OnScannerEvent, OnDecoderMessage;

	static bool launched;

	public static void Initialize()
	{
		launched = false;
		Debug.Log("Scanner ready");
	}

	public static void launchScanner(bool showUI, string defaultText, int symbols, bool forceLandscape)
	{
		launched = true;
		Debug.Log("Scanner opens the camera: " + defaultText);
		if (OnScannerEvent != null)
			OnScannerEvent("EVENT_OPENED");
	}

	// Host only: the camera reads text; a launched scanner hands it to the game and closes.
	public static bool CameraReads(string text)
	{
		if (!launched)
			return false;
		launched = false;
		if (OnScannerEvent != null)
			OnScannerEvent("EVENT_CLOSED");
		if (OnScannerMessage != null)
			OnScannerMessage(text);
		return true;
	}
}
