/*
 * Places the shadow transform T according to the selected character and its current state. Each
 * character has a set of transforms per pose, chosen in SelectCorrectCharacter by character Id.
 * UpdateShadowReal picks a pose from the training name, the sleep flags or the standing default.
 * EventManager events trigger a new update while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShadowController : MonoBehaviour {

	public Transform T;

	[System.Serializable]
	public class TSetupClass {
		public CClass Hedgehog;
		public CClass Kangaroo;
		public CClass Koala;
		public CClass Turtle;
	}

	/// <summary>
	/// Per-character pose sets, filled in the inspector; indexed by Character Id 1 to 4.
	/// </summary>
	public TSetupClass TSetup;

	[System.Serializable]
	public class CClass {
		public TClass Standard;
		public TClass PushUps;
		public TClass Abdominals;
		public TClass Squats;
		public TClass TreeAbdominals;
		public TClass Burpees;
		public TClass TreeArms;
		public TClass BreakDance;
	}
	private CClass _setup;

	[System.Serializable]
	public class TClass {
		/// <summary>
		/// Inspector defaults for a new pose entry.
		/// </summary>
		public Vector3 Position = new Vector3(0f, -1.6f, 75f);
		public Vector3 Rotation = new Vector3(75f, 0f, 0f);
		public Vector3 Scale = Vector3.one * 0.9f;
	}
	/// <summary>
	/// Pose used while sleeping: the same defaults, moved to 9999 on each axis so the shadow is
	/// placed far away.
	/// </summary>
	private TClass _sleeping;

	void Start () {
		_setup = new CClass();
		_sleeping = new TClass();
		_sleeping.Position = new Vector3(9999f, 9999f, 9999f);
		T.gameObject.SetActive(true);
		SelectCorrectCharacter();
	}

	void SelectCorrectCharacter() {
		// An Id outside 1 to 4 keeps whatever set _setup already held.
		switch (Character.Selected.Id) {
			case 1 : 
				_setup = TSetup.Hedgehog;
				break;
			case 2 : 
				_setup = TSetup.Kangaroo;
				break;
			case 3 : 
				_setup = TSetup.Koala;
				break;
			case 4 : 
				_setup = TSetup.Turtle;
				break;
		}
		UpdateShadow();
	}

	void UpdateShadow() {
		// Runs as a coroutine so the pose can be applied once now and again after a delay.
		StartCoroutine(DelayUpdate());
	}

	void SetCorrectTransform(TClass t) {
		T.position = t.Position;
		T.eulerAngles = t.Rotation;
		T.localScale = t.Scale;
	}

	private IEnumerator DelayUpdate() {
		UpdateShadowReal();
		yield return new WaitForSeconds(0.3f);
		// Applied a second time after 0.3 s, so that state which changes shortly after the event
		// is also reflected.
		UpdateShadowReal();
	}

	private void UpdateShadowReal() {
		if (Character.Selected.DoingTrain) {
			// Both push-up variants share one pose; an unlisted training name leaves T where it
			// is.
			switch (Character.Selected.TrainSelectedName) {
				case "TrainAbs" : SetCorrectTransform(_setup.Abdominals); break;
				case "TrainTreeAbs" : SetCorrectTransform(_setup.TreeAbdominals); break;
				case "TrainTreeArms" : SetCorrectTransform(_setup.TreeArms); break;
				case "TrainBurpees" : SetCorrectTransform(_setup.Burpees); break;
				case "TrainSquats" : SetCorrectTransform(_setup.Squats); break;
				case "TrainPushUps1H" : 
				case "TrainPushUps2H" : SetCorrectTransform(_setup.PushUps); break;
				case "TrainBreakDance" : SetCorrectTransform(_setup.BreakDance); break;
			}
		}
		else if (Character.Selected.IsSleeping || Character.Selected.IsGoingToSleep) {
			SetCorrectTransform(_sleeping);
		}
		else {
			SetCorrectTransform(_setup.Standard);
		}
	}

	/// <summary>
	/// OnEnable runs before Start, so these events can arrive before _setup has been assigned from
	/// TSetup.
	/// </summary>
	public void OnEnable() {
		EventManager.CharacterChanged += SelectCorrectCharacter;
		EventManager.StartTrainReal += UpdateShadow;
		EventManager.ZoneChanged += UpdateShadow;
		EventManager.FinishTrain += UpdateShadow;
	}

	public void OnDisable() {
		EventManager.CharacterChanged -= SelectCorrectCharacter;
		EventManager.StartTrainReal -= UpdateShadow;
		EventManager.ZoneChanged -= UpdateShadow;
		EventManager.FinishTrain -= UpdateShadow;
	}
}
