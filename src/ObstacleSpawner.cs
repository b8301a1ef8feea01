/*
 * Spawns falling obstacles about once a second from the table for the selected level and pushes
 * them down, with a push that grows as a frame counter rises.
 */
using System;
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour
{
	public GameObject[] obstacles1;
	public GameObject[] obstacles2;
	public GameObject[] obstacles3;

	float distance = 0;
	float velocity = 0.001f;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		// A new Invoke is queued every frame, but Launch cancels all pending ones when it runs, so
		// launches happen about once a second, not once per frame.
		Invoke ("Launch", 1f);
		// The counter counts frames and stops at 6500; below 1500 velocity keeps its 0.001 start,
		// and from 6500 no branch matches, so it stays at 0.0016.
		if (distance < 6500) {
			distance ++;
		} 

		// En funcion de la distancia recorrida, aceleramos el velocity
		if (distance >= 1500 && distance < 2500) {
			velocity = 0.0011f;
		} else if (distance >= 2500 && distance < 3500) {
			velocity = 0.0012f;
		} else if (distance >= 3500 && distance < 4500) {
			velocity = 0.0013f;
		} else if (distance >= 4500 && distance < 5500) {
			velocity = 0.0015f;
		} else if (distance >= 5500 && distance < 6500) {
			velocity = 0.0016f;
		}
	}

	void Launch(){
		CancelInvoke ("Launch");
		Debug.Log ("Que velocidad llevamos: " + velocity);

		float x = UnityEngine.Random.Range (-3f, 3f);
		float force = UnityEngine.Random.Range (-10f, -15f);

		GameObject obstacle = null;
		int type = 0;

		if(Character.Selected.Level == 1){
			type = UnityEngine.Random.Range (0, obstacles1.Length);
			obstacle = obstacles1[type];
		}else if(Character.Selected.Level == 2){
			// Range(0,100) yields 0 to 99, so level 2 picks type 0 for 81 of 100 values and type 1
			// for 19.
			int ra = UnityEngine.Random.Range(0,100);
			if(ra <= 80){
				type = 0;
			}else if(ra > 80){
				type = 1;
			}
			obstacle = obstacles2[type];
		}else if(Character.Selected.Level == 3){
			// Level 3 picks type 0 for 86 values, type 1 for 10 and type 2 for 4; the last two get
			// the weaker -4 push.
			int ra = UnityEngine.Random.Range(0,100);
			if(ra <= 85){
				type =0;
			}else if(ra > 85 && ra <= 95){
				type = 1;
			}else if(ra > 95){
				type = 2;
			}
			obstacle = obstacles3[type];

			if(type == 1 || type == 2){
				force = -4;
			}
		}

		GameObject o = (GameObject)Instantiate (obstacle, transform.position + new Vector3(x,0f,0f),transform.rotation);

		// Change scale for Mina
		if (type == 0) {
			// The scale is drawn between 0.5 and 0.8.
			float miniScale = UnityEngine.Random.Range(0.8f,0.5f);
			o.transform.localScale = new Vector3(miniScale,miniScale,miniScale);
		}

		Rigidbody rigidObs = o.GetComponent<Rigidbody> ();
		// Example: a force of -12 at velocity 0.001 applies -0.012 along y.
		rigidObs.AddForce(new Vector3(0f,force,0f) * velocity);
	}
}
