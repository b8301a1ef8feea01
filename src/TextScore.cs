/*
 * Floating score label that rises three units over two seconds and destroys itself at the end of
 * those two seconds.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class TextScore : MonoBehaviour {
	
	private TextMeshPro text;
	private float initY;

	// Use this for initialization
	void Start () {
		
		initY = transform.localPosition.y;

		text = GetComponent<TextMeshPro>();

		transform.DOMoveY(initY + 3,2,false);
		DestroyObject(gameObject,2);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ChangeScore(int score)
	{
		// The component is fetched here because the caller sends ChangeScore right after
		// instantiating, before Start has run.
		text = GetComponent<TextMeshPro>();
		Debug.Log("Text: " + text);
		text.text = string.Empty + score;
	}

}
