/*
 * Handles the pause popup's buttons. Showing the popup freezes the game by setting Time.timeScale
 * to 0, while hiding, restarting or exiting set it back to 1. Each plays a click sound when sound
 * is on.
 */
using UnityEngine;

public class PopupPause : MonoBehaviour {

	public GameObject popupPause;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ShowPopupPause()
	{	
		if(User.Sound) AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Audios/BOTO1"), Camera.main.transform.position);

		Time.timeScale = 0;
		
		if(!popupPause.activeInHierarchy)
			popupPause.SetActive(true);
	}
	
	public void HidePopupPause()
	{	
		Time.timeScale = 1;
		if(User.Sound) AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Audios/BOTO1"), Camera.main.transform.position);

		popupPause.SetActive(false);
	}

	public void Restart()
	{
		// Time scale and the system sleep timeout are restored before loading, so the next scene
		// does not start frozen.
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		if(User.Sound) AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Audios/BOTO1"), Camera.main.transform.position);
	
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void Exit()
	{
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.SystemSetting; 
		
		if(User.Sound) AudioSource.PlayClipAtPoint((AudioClip)Resources.Load("Audios/BOTO1"), Camera.main.transform.position);

		LoadLevel.Load("Main Screen");
	}
}
