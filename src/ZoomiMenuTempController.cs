using UnityEngine;

public class ZoomiMenuTempController : MonoBehaviour {
	public void Restart () {
		// Reloads the current scene by name, restarting all its objects.
		Application.LoadLevel (Application.loadedLevelName);
	}
	public void Back () {
		Application.LoadLevel ("Main Screen");
	}
}
