/*
 * Pressing N hides every model in Models and shows the next one, wrapping to index 0 after the
 * last.
 */
using UnityEngine;

public class TestModels : MonoBehaviour {

	public GameObject[] Models;

	int _selected;
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.N)) NextModel();
	}

	void NextModel() {
		foreach(GameObject obj in Models) obj.SetActive(false);
		_selected++;
		if (_selected >= Models.Length) _selected = 0;
		Models[_selected].SetActive(true);
	}
}
