/*
 * Switches TestPanelGO on or off depending on whether it is active in the hierarchy.
 */
using UnityEngine;

public class TestPanel : MonoBehaviour {

	public GameObject TestPanelGO;

	public void ShowHide() {
		TestPanelGO.SetActive(!TestPanelGO.activeInHierarchy);
	}

}
