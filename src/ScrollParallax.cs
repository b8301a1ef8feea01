/*
 * Scrolls side pieces and background layers downward every physics step and moves pieces back to
 * the top once they pass the bottom. Start fits the layout to the screen width: it puts two box
 * colliders just beyond the left and right edges and the side pieces just inside them. FixedUpdate
 * then moves them at two speeds, the side pieces faster than the backgrounds.
 */
using UnityEngine;

public class ScrollParallax : MonoBehaviour {
	public GameObject[] left;
	public GameObject[] right;
	public GameObject[] backgrounds;

	float speed = 0.02f;
	float speed2 = 0.009f;
	// Use this for initialization
	void Start () {
		BoxCollider[] romboides = GetComponents<BoxCollider> ();
		// Half the visible width in world units for an orthographic camera; e.g. size 5 on a
		// 1920×1080 screen gives about 8.89.
		float vectorTamaño = (Camera.main.orthographicSize*Screen.width) / Screen.height;
		// Needs at least two BoxColliders on this object; they sit 0.5 beyond each edge.
		romboides[0].center=new Vector3(-(vectorTamaño+0.5f),5f,-5f);
		romboides[1].center=new Vector3(vectorTamaño+0.5f,5f,-5f);

		// Each side has two pieces 10 units apart vertically, placed 0.75 inside the edge.
		left[0].transform.localPosition=new Vector3(-(vectorTamaño-0.75f),4f,0f);
		left[1].transform.localPosition=new Vector3(-(vectorTamaño-0.75f),14f,0f);
		right[0].transform.localPosition=new Vector3((vectorTamaño-0.75f),4f,0f);
		right[1].transform.localPosition=new Vector3((vectorTamaño-0.75f),14f,0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate(){
		// Side pieces drop 0.02 per physics step and jump to 13.8 once below -6, so each pair
		// keeps cycling.
		left[0].transform.localPosition=new Vector3(left[0].transform.localPosition.x,left[0].transform.localPosition.y-speed,left[0].transform.localPosition.z);
		left[1].transform.localPosition=new Vector3(left[1].transform.localPosition.x,left[1].transform.localPosition.y-speed,left[1].transform.localPosition.z);
		if(left[0].transform.localPosition.y<-6f){
			left[0].transform.localPosition=new Vector3(left[0].transform.localPosition.x,13.8f,left[0].transform.localPosition.z);
		}
		if(left[1].transform.localPosition.y<-6f){
			left[1].transform.localPosition=new Vector3(left[1].transform.localPosition.x,13.8f,left[1].transform.localPosition.z);
		}

		right[0].transform.localPosition=new Vector3(right[0].transform.localPosition.x,right[0].transform.localPosition.y-speed,right[0].transform.localPosition.z);
		right[1].transform.localPosition=new Vector3(right[1].transform.localPosition.x,right[1].transform.localPosition.y-speed,right[1].transform.localPosition.z);
		if(right[0].transform.localPosition.y<-6f){
			right[0].transform.localPosition=new Vector3(right[0].transform.localPosition.x,13.8f,right[0].transform.localPosition.z);
		}
		if(right[1].transform.localPosition.y<-6f){
			right[1].transform.localPosition=new Vector3(right[1].transform.localPosition.x,13.8f,right[1].transform.localPosition.z);
		}

		// backgrounds[0] scrolls only until it reaches -12 and then stays put; it never wraps.
		if(backgrounds[0].transform.localPosition.y>-12f)
			backgrounds[0].transform.localPosition=new Vector3(backgrounds[0].transform.localPosition.x,backgrounds[0].transform.localPosition.y-speed2,backgrounds[0].transform.localPosition.z);
		
		// The other three backgrounds move at speed2, under half the side speed, and wrap to 27.5
		// once below -8.
		backgrounds[1].transform.localPosition=new Vector3(backgrounds[1].transform.localPosition.x,backgrounds[1].transform.localPosition.y-speed2,backgrounds[1].transform.localPosition.z);
		backgrounds[2].transform.localPosition=new Vector3(backgrounds[2].transform.localPosition.x,backgrounds[2].transform.localPosition.y-speed2,backgrounds[2].transform.localPosition.z);
		backgrounds[3].transform.localPosition=new Vector3(backgrounds[3].transform.localPosition.x,backgrounds[3].transform.localPosition.y-speed2,backgrounds[3].transform.localPosition.z);
		if(backgrounds[1].transform.localPosition.y<-8f){
			backgrounds[1].transform.localPosition=new Vector3(backgrounds[1].transform.localPosition.x,27.5f,backgrounds[1].transform.localPosition.z);
		}
		if(backgrounds[2].transform.localPosition.y<-8f){
			backgrounds[2].transform.localPosition=new Vector3(backgrounds[2].transform.localPosition.x,27.5f,backgrounds[2].transform.localPosition.z);
		}
		if(backgrounds[3].transform.localPosition.y<-8f){
			backgrounds[3].transform.localPosition=new Vector3(backgrounds[3].transform.localPosition.x,27.5f,backgrounds[3].transform.localPosition.z);
		}
	}


}
