using UnityEngine;
using GoogleAnalytics;

public class GoogleAnalyticsMinigame : MonoBehaviour {
	public string minigame_name=string.Empty;
	// Use this for initialization
	void Start () {
		GoogleAnalytics.Client.SendEventHit("Minigames", "visit", minigame_name, 1, false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
