using UnityEngine;

public class OpenUrl : MonoBehaviour {
    public string androidUrl;

    public string iosUrl;

    public void OpenAppUrl()
    {
        GoogleAnalytics.Client.SendEventHit("Cards", "visit_link");
        #if UNITY_ANDROID
        Application.OpenURL(androidUrl);
        #elif UNITY_IPHONE
        Application.OpenURL(iosUrl);
        #else
        Application.OpenURL(androidUrl);
        #endif
    }
}
