/*
 * Sets up a mine that takes a random material and rocks back and forth forever in a looping
 * DOTween sequence; Explode plays a sound, spawns three effects near it and destroys it.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class BombMine : MonoBehaviour
{
	public Material[] materials;
	public AudioClip sExplosion;
	public GameObject pExplosion;

	// Use this for initialization
	void Start ()
	{
		Renderer re = GetComponent<Renderer> ();
		// The integer Random.Range leaves out its upper bound, so only indexes 0 to 2 are drawn
		// and materials needs at least three entries.
		re.material = materials [UnityEngine.Random.Range (0, 3)];

		Sequence sequence = DOTween.Sequence ();
		sequence.Append(transform.DORotate(new Vector3(10f,0f,10f),2f));
		sequence.Append(transform.DORotate(new Vector3(0f,0f,0f),1f));
		sequence.Append(transform.DORotate(new Vector3(-10f,0f,-10f),2f));
		sequence.Append(transform.DORotate(new Vector3(0f,0f,0f),1f));
		sequence.SetLoops(-1);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void Explode(){
        if (User.Sound) { AudioSource.PlayClipAtPoint(sExplosion, Camera.main.transform.position, 1f); }

		for (int i=0; i<3; i++) {
			GameObject pE = (GameObject)Instantiate (pExplosion,transform.position + new Vector3(UnityEngine.Random.Range(-0.5f,0.5f),UnityEngine.Random.Range(-0.5f,0.5f),0f),transform.rotation);
		}

		DestroyObject (gameObject);
	}
}
