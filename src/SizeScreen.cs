/*
 * Shows the screen height in inches, pixels divided by dpi, e.g. 1920 / 480 gives "4.000".
 */
using UnityEngine;

public class SizeScreen : MonoBehaviour {
	private void Start() {
		TMPro.TextMeshProUGUI label = this.GetComponent<TMPro.TextMeshProUGUI>();
		float heightInches = Screen.height / Screen.dpi;
		Debug.Log("[[[[[[[[[[[[[[ SIZE ]]]]]]]]]]]]]: " + heightInches);
		label.text = heightInches.ToString("0.000");
	}
}
