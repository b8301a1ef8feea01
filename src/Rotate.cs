/*
 * Spins its object around the world up axis by Speed degrees each frame, using either the cached
 * RectTransform or the plain transform.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	public bool Transform;
	public float Speed = 1;

	private RectTransform _rt;

	void Start() {
		if(!Transform)	{
			 _rt = GetComponent<RectTransform>();
		}
	}
	
	void Update () {
		if(!Transform)	{
			// The rotation is per frame rather than per second, so the visible speed follows the
			// frame rate.
			_rt.Rotate(Vector3.up, Speed);
		}else	{
			transform.Rotate(Vector3.up, Speed);
		}
	}
}
