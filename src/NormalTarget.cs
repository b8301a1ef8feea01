using UnityEngine;

public class NormalTarget : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
		
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Reached through SendMessageUpwards from Arrow. The 0.2 s delay leaves the hit visible
	/// briefly.
	/// </summary>
	public void Eliminate()
	{
		Debug.Log ("TARGET ELIMINADO");
		DestroyObject(gameObject,0.2f);
	}

}
