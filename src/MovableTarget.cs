using UnityEngine;
using DG.Tweening;

public class MovableTarget : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		// Slides to x=6 over 5 s and back forever, tilting up to 15 degrees in step.
		transform.DOMoveX(6,5,false).SetEase(Ease.InOutSine).SetLoops(-1,LoopType.Yoyo);
		transform.DORotate(new Vector3(0,0,15),5).SetEase(Ease.InOutSine).SetLoops(-1,LoopType.Yoyo);
	}
		
	// Update is called once per frame
	void Update () {
	
	}

}
