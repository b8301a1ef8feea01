/*
 * Resets Time.timeScale to 1 before reloading the current scene or loading Main Screen, because
 * timeScale carries over across scene loads.
 */
using UnityEngine;

public class ZoomiMenuTempController : MonoBehaviour {
	public void Restart () {
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevelName);
	}
	public void Back () {
		Time.timeScale = 1;
		Application.LoadLevel ("Main Screen");
	}
}
