/*
 * Spawns targets for the selected character level each time NextTarget is called. Level 1 places
 * one target at a random entry of positions, level 2 places two at distinct entries, and level 3
 * only activates the liana object. Spawned targets are turned 180 degrees around Y and placed
 * under parent.
 */
using UnityEngine;

public class TargetsController : MonoBehaviour {

	public GameObject pTarget;
	public GameObject parent;
	public GameObject liana;

	public Vector3[] positions;
	
	private int idx;
	private int lastIdx = -1;


	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void NextTarget()
	{
		if (Character.Selected.Level == 1) {
		
			idx = Random.Range(0,positions.Length);
			
			// Avoids repeating the previous spot. positions needs at least two entries or this
			// loop never ends.
			while(idx == lastIdx)
			{
				idx = Random.Range(0,positions.Length);
			}
			
			Vector3 pos = positions[idx];
			GameObject obj = Instantiate(pTarget,pos,Quaternion.Euler(new Vector3(0,-180,0))) as GameObject;
			obj.transform.parent = parent.transform;
			Debug.Log("PASA POR AQUI");
			lastIdx = idx;

		} else if (Character.Selected.Level == 2) {
		
			// NIVEL DE PROFUNDIDAD
			
			idx = Random.Range(0,positions.Length);
			int idx2 = Random.Range(0,positions.Length);
			
			// Keeps the two targets apart, which also needs at least two positions.
			while(idx == idx2)
			{
				idx2 = Random.Range(0,positions.Length);
			}
			
			Vector3 pos = positions[idx];
			Vector3 pos2 = positions[idx2];
			GameObject obj = Instantiate(pTarget,pos,Quaternion.Euler(new Vector3(0,-180,0))) as GameObject;
			obj.transform.parent = parent.transform;
			GameObject obj2 = Instantiate(pTarget,pos2,Quaternion.Euler(new Vector3(0,-180,0))) as GameObject;
			obj2.transform.parent = parent.transform;


		}else if (Character.Selected.Level == 3) {

			liana.SetActive(true);

		}
	}

}
