using UnityEngine;

public class S1GUI : MonoBehaviour {
		
		
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		void OnGUI() {
			
			GUI.Label(new Rect(10, 10, 100, 20), "hallo, hier ist scene1!!!"); 
			
			if (GUI.Button(new Rect(10, 70, 50, 30), "Back")) {
				Application.LoadLevel(0);
			}
		}
}
