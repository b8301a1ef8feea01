/*
 * Shows the mesh only while the selected character is training with TrainSquats, rechecking at
 * start and, while enabled, on each train animation or train-finish event.
 */
using UnityEngine;

public class Weights : MonoBehaviour {
	MeshRenderer _mr;

	void Start () {
		_mr = GetComponent<MeshRenderer> ();

		UpdateStatus ();	
	}

	void UpdateStatus () {
		if (Character.Selected.TrainSelectedName == "TrainSquats" && Character.Selected.InTrain) {
			_mr.enabled = true;
		} else {
			_mr.enabled = false;
		}
	}

	void CheckEvent (ItemAtributes.TrainTypeEnum t) {
		UpdateStatus ();
	}

	void OnEnable (){
		EventManager.Anim.TrainCorrectAnimation += CheckEvent;
		EventManager.Anim.TrainFinish += UpdateStatus;
	}
	void OnDisable (){
		EventManager.Anim.TrainCorrectAnimation -= CheckEvent;
		EventManager.Anim.TrainFinish -= UpdateStatus;
	}
}
