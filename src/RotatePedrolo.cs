using UnityEngine;

public class RotatePedrolo : MonoBehaviour {
	public int eje=0;//0 x, 1 z

	float angle=0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 axis=new Vector3(0f, 0f, 0f);
		if(eje==0){
			axis.x=(-angle)*4f;
		}else if(eje==1){
			axis.z=(-angle)*4f;
		}

		transform.Rotate(axis);
		angle+=0.5f;
		if(angle>1f){
			angle=0f;
		}

		if (transform.localPosition.z< -3f) {
			DestroyObject(this.gameObject);
		}
	}
}
