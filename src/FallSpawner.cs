/*
 * Spawns falling obstacles at a rate that rises with play time. Launch walks through a randomly
 * chosen row of patterns one entry per spawn, each entry choosing between a pair of obstacle
 * prefabs, while FixedUpdate keeps rescheduling it.
 */
using UnityEngine;

public class FallSpawner : MonoBehaviour {
	public GameObject[] obstacles;
	float velocity=2f;
	
	int lastlevel=0;
	int pidx=0;
	int idxPattern;
	int lastIdxPattern;

	int distance=0;
	int level=0;
	
	// 1 par, 2 impar
	int[,] patterns={
			{1,2,1,1,2,1},
			{2,1,2,1,2,1},
			{1,1,1,2,1,1},
			{2,1,1,1,1,2},
			{1,1,1,1,2,1},
			{2,2,2,1,2,2}
	};

	// Use this for initialization
	void Start () {
		// Difficulty sets the starting level: 0, 4 or 9.
		if (Character.Selected.Level == 1) {
			level = 0;
		}else if (Character.Selected.Level == 2) {
			level = 4;
		}else if (Character.Selected.Level == 3) {
			level = 9;
		}

		Launch();
		
		AudioSource audio=GetComponent<AudioSource>();
		if(!User.Sound){
			audio.Stop();
		}
	}

	void FixedUpdate(){
		distance++;
		// Every 500 physics steps the level rises by one, up to 15.
		if(distance>=500){
			distance=0;
			level++;
			if(level>15) level=15;
		}

		// Example: level 0 gives 1.5 s and level 11 about 0.85 s; from level 12 on it is clamped
		// to 0.8.
		float nextTime = 1.5f-(level/17f);//va desde 1.5 a 0.8
		if(nextTime<0.8f) nextTime=0.8f;
		Debug.Log("LEVEL: "+level+" ------ nextTime: "+nextTime);

		Invoke("Launch", nextTime);
	}

	void Launch(){
		CancelInvoke ("Launch");

		if (pidx == 0) {//seleccionamos un nuevo patron
			// idxPattern and lastIdxPattern both start at 0, so on the first spawn the loop draws
			// a row from 1 to 5.
			while(idxPattern==lastIdxPattern){
				idxPattern=Random.Range(0, 6);
			}
			lastIdxPattern=idxPattern;
		}



		int idxObj=patterns[idxPattern, pidx];
		pidx++;
		if(pidx>5) pidx=0;




		// 1 maps to obstacle 0 or 1 and 2 maps to obstacle 2 or 3, so obstacles needs at least
		// four entries.
		if(idxObj==1){//cualquiera de las dos opsiones par
			idxObj=Random.Range(0, 2);
		}else if(idxObj==2){//cualquiera de las dos opsiones impar
			idxObj=Random.Range(2, 4);
		}


		Debug.Log("pidx: "+pidx+"   idxPattern: "+idxPattern+"    idxObj: "+idxObj);
		GameObject newInst = (GameObject)Instantiate (obstacles [idxObj], transform.position + new Vector3 (0f, -1.04f, 0f), transform.rotation);
		Rigidbody rb = newInst.GetComponent<Rigidbody> ();
		// With velocity 2 the applied force is (0, -50, -200).
		rb.AddForce(new Vector3(0f, (-25f), (-100f)) * velocity);
	}
}
