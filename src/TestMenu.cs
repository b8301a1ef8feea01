/*
 * Test menu whose buttons load scenes by name: four minigames, the scan-unlock scene and the main
 * screen. Each call replaces the current scene.
 */
using UnityEngine;

public class TestMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClickMinigame1()
	{
		Application.LoadLevel("MinigameOalatu");
	}
	
	public void ClickMinigame2()
	{
		Application.LoadLevel("MinigameZoomi");
	}
	
	public void ClickMinigame3()
	{
		Application.LoadLevel("MinigameKika");
	}	

	public void ClickMinigame4()
	{
		Application.LoadLevel("MinigameFiuuu");
	}
	
	public void ClickVuforia()
	{
		Application.LoadLevel("ScanUnlock");
	}

	public void ClickHanimonz()
	{
		Application.LoadLevel("Main Screen");
	}

}
