/*
 * Orbits this object around Target's up axis by Speed degrees every frame, so the orbit rate
 * follows the frame rate.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour {
	public Transform Target;
	private Transform _trans;
	public float Speed = 5;

	void Start () {
		_trans = GetComponent<Transform>();
	}

	void Update () {
		_trans.RotateAround(Target.position, Target.up, Speed);
	}
}
