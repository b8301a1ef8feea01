/*
 * Rotates the object about Z by -Speed degrees each frame, so its speed depends on frame rate.
 */
using UnityEngine;

public class LoadingGifController : MonoBehaviour
{
    public float Speed = 0.5f;

	void Update ()
    {
        transform.Rotate(Vector3.forward * -Speed);
	}
}
