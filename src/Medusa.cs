/*
 * Sets up an obstacle that sweeps along x to 1, 0, -1 and back to its start in a loop; Electrify
 * plays a sound and spawns three effects near it, and the object stays.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Medusa : MonoBehaviour
{
	public AudioClip sElectric;
    public GameObject pElectric;
	GameObject player;
	bool changed = false;
	bool dirX = true;

	// Use this for initialization
	void Start ()
	{
		player = GameObject.FindGameObjectWithTag ("Player");

		Sequence sequence = DOTween.Sequence ();
		sequence.Append(transform.DOMoveX(1,2f));
		sequence.Append(transform.DOMoveX(0,2f));
		sequence.Append(transform.DOMoveX(-1,2f));
		// The start x is read when the sequence is built, before any tween moves it, so each loop
		// ends where it began.
		sequence.Append(transform.DOMoveX(transform.position.x,2f));
		sequence.SetLoops(-1);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void Electrify(){
        if (User.Sound) { AudioSource.PlayClipAtPoint(sElectric, Camera.main.transform.position, 1f); }

		for (int i=0; i<3; i++) {
			GameObject pE = (GameObject)Instantiate (pElectric, transform.position + new Vector3(UnityEngine.Random.Range(-0.5f,0.5f),UnityEngine.Random.Range(-0.5f,0.5f),0f),transform.rotation);
		}
	}
}
