using UnityEngine;

public class AutoDestroyObj : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// Removes the object once it falls below y = -5.
		if (transform.position.y < -5) {
			DestroyObject (gameObject);
		}
	}
}
