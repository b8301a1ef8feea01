using UnityEngine;

public class PopupFinish : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Restart()
	{
		// The finish popup leaves time stopped, so it is restored before leaving, along with the
		// default screen sleep.
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public void Exit()
	{
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.SystemSetting; 
		LoadLevel.Load("Main Screen");
	}
	
}
