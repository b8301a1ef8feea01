using UnityEngine;

/// <summary>
/// The character panel, closed with the popups.
/// </summary>
public class CharacterPanelController : MonoBehaviour
{
	public void ClosePopup()
	{
		gameObject.SetActive(false);
	}
}
