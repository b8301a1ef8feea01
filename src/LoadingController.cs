/*
 * Starts as soon as it wakes and first waits one fixed update, or TimeToWait seconds when that is
 * non-zero. It then loads the scene named in LoadLevel.SceneName, or InitSceneName when none was
 * set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour {
	public string InitSceneName = "MainMenu";

	public float TimeToWait;

	private AsyncOperation _async;

	void Awake()	{
		Debug.Log("LoadLevel.SceneName: "+ LoadLevel.SceneName);
		StartCoroutine(Load());
	}

	IEnumerator Load()	{
		// A TimeToWait of 0 still yields once, so the load never starts during Awake itself.
		if(TimeToWait == 0)	{
			yield return new WaitForFixedUpdate();
		}else	{
			yield return new WaitForSeconds(TimeToWait);
		}

		if(LoadLevel.SceneName != null)	{
			Debug.Log("<color=white>Load Level: " + LoadLevel.SceneName + "</color>");
			_async = Application.LoadLevelAsync(LoadLevel.SceneName);
		}else	{
			Debug.Log("<color=red> No SceneName detected. Doing init Loading.</color>");
			Application.LoadLevelAsync(InitSceneName);
		}

		yield return _async;
	}
}
