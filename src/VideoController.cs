/*
 * Plays an intro movie sized for a phone or a tablet, then loads the Main Screen scene.
 */
using UnityEngine;

public class VideoController : MonoBehaviour {
    string _lang;
    string _prefix = "_small";
	// Use this for initialization
	void Start () {
        _prefix = IsTablet() ? "_big" : "_small";
        Debug.Log("QUE VIDEO VAS A REPRODUCIR: " + "Videos/video" + _prefix + ".mp4");
        Debug.Log("Screen.height / Screen.dpi = " + Screen.height / Screen.dpi);
		Handheld.PlayFullScreenMovie ("Videos/video"+_prefix+".mp4",Color.black,FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
		LoadLevel.Load ("Main Screen");
	}

    public void PlayVideo()
    {
        _prefix = IsTablet() ? "_big" : "_small";
        Handheld.PlayFullScreenMovie("Videos/video" + _prefix + ".mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
    }

    public bool IsTablet()
    {
        // Screen.height over Screen.dpi gives the height in inches: 1920 px at 480 dpi is 4
        // inches, which counts as a tablet, so the _big file plays. A dpi of 0 gives infinity and
        // also counts as a tablet.
        float screenHeightInches = Screen.height / Screen.dpi;
        if (screenHeightInches < 3.5f) return false;
        return true;
    }
	
	void EndVideo () {
		CancelInvoke ("EndVideo");
		LoadLevel.Load ("Main Screen");
	}
}
