/*
 * Logs this object's world position to the console once on Start.
 */
using UnityEngine;

public class TestModel : MonoBehaviour
{
	public GameObject Model;

	private void Start()
	{
		Debug.Log("Pos " + transform.position);
	}
}
