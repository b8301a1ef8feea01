using UnityEngine;

public class SizeScreen : MonoBehaviour {
	private void Start() {
		TMPro.TextMeshProUGUI component = this.GetComponent<TMPro.TextMeshProUGUI>();
		float num = Screen.height / Screen.dpi;
		UnityEngine.Debug.Log("[[[[[[[[[[[[[[ SIZE ]]]]]]]]]]]]]: " + num);
		component.text = num.ToString("0.000");
	}
}
