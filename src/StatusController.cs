/*
 * Component whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class StatusController : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
