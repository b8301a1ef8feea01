/*
 * Activates one random variant from objs with a random material, then sets this object tilting in
 * a tween that loops forever. One cycle takes 6 s: tilt to 10 degrees, back, to -10, back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System;
public class Pedrolin : MonoBehaviour {
	public Material[] materials;
	public GameObject[] objs;

	// Use this for initialization
	void Start () {
		int idx = UnityEngine.Random.Range(0, objs.Length);

		GameObject obj = objs [idx];
		obj.SetActive (true);
		// Index 0 uses a SkinnedMeshRenderer and materials 0 to 2; the others use materials 3 or
		// 4, so materials needs at least five.
		if (idx == 0) {//PedroloEnfadado es diferente al resto
			SkinnedMeshRenderer m = obj.GetComponent<SkinnedMeshRenderer> ();
			m.material = materials [UnityEngine.Random.Range (0, 3)];
		} else {
			Renderer m = obj.GetComponent<Renderer> ();
			m.material = materials [UnityEngine.Random.Range (3, 5)];
		}


		Sequence shake = DOTween.Sequence ();
		shake.Append (transform.DORotate (new Vector3 (10f, 0f, 10f), 2f));
		shake.Append (transform.DORotate (new Vector3 (0f, 0f, 0f), 1f));
		shake.Append (transform.DORotate (new Vector3 (-10f, 0f, -10f), 2f));
		shake.Append (transform.DORotate (new Vector3 (0f, 0f, 0f), 1f));

		shake.SetLoops (-1);
	}

	// Update is called once per frame
	void Update () {

	}
}
