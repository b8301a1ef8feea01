using UnityEngine;
using DG.Tweening;

public class MinigameMusic : MonoBehaviour {
	AudioSource audio;
	public float maxVol=0.3f;
	// Use this for initialization
	void Start () {
		audio = GetComponent<AudioSource> ();



		DOTween.To(()=> audio.volume, value=> audio.volume = value, maxVol, 3f).SetEase(Ease.InOutSine);
	}
	
	// Update is called once per frame
	void Update () {
		if (!User.Sound) {
			audio.Stop();
		}
	}
}
