/*
 * Keeps a loading screen alive across scene changes while loading "Main Screen" asynchronously. It
 * shows the seconds elapsed until an EventManager.StopTime event freezes the counter.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {
	public TextMeshProUGUI LoadText;
	public bool StopTime;

	private AsyncOperation _async;
	private float _timeElapsed;

	void Awake()	{
		// Survives the scene load so the counter keeps running after "Main Screen" replaces this
		// scene.
		DontDestroyOnLoad(transform.gameObject);
	}

	void Start()	{
		StartCoroutine(Load());
	}

	void Update()	{
		if(!StopTime)	{
			_timeElapsed += Time.deltaTime;
			LoadText.text = _timeElapsed.ToString();
		}
	}

	IEnumerator Load()	{
		_async = Application.LoadLevelAsync("Main Screen"); 
		yield return _async;
	}

	void Stop()	{
		StopTime = true;
	}

	void OnEnable()	{
		EventManager.StopTime += Stop;
	}

	void OnDisable()	{
		EventManager.StopTime -= Stop;
	}
}
