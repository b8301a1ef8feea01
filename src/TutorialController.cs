/*
 * Runs a two-part first-launch tutorial, setting up stats, items and the eat zone only while
 * User.TutorialDone is false. Part One advances through a public call that cross-fades between two
 * images. Part Two advances each time EventManager.TutorialChangeScreen fires: PartTwoChangeScreen
 * grants starter items and starts WaitToChangeScreen, which hides the current screen, increments
 * PartTwo.ID, and runs timed zone changes and automatic advances. The last step sets TutorialDone,
 * which makes Awake and Start skip the setup afterwards.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Collections.Generic;


public class TutorialController : MonoBehaviour {
	public GameObject Parent;
	public PartOneClass PartOne;
	public PartTwoClass PartTwo;
	public Sprite StarEmpty;
	public Sprite StarFilled;
	public Image HungryStar;
	public Image EnergyStar;
	public Image TrainingStar;
	public Image MingameStar;
	public Button Training;
	public GameObject MenuBlock;

	void Awake () {
		if (User.TutorialDone) return;

		Character.HOGGY.ResetAllStats ();
	}

	void Start () {
		for (var i = 0; i < PartOne.Texts.Length; i++) {
			// Texts hold localization keys and are overwritten in place with the translated
			// strings, even when the tutorial is already done.
			PartOne.Texts [i] = LanguageManager.GetText (PartOne.Texts [i]);
		}

		PartOne.T.text = PartOne.Texts [PartOne.ID];

		if (User.TutorialDone) return;

		EventManager.OnResetAllItems ();
		EventManager.OnZoneChange (Character.Zone.EatZone);
		Character.Selected.CurrentZone = Character.Zone.EatZone.ToString ();

		User.TutorialCaress = 0;
		User.TutorialCaressScreen = false;

		Parent.SetActive (true);
		PartOne.Parent.SetActive (true);
	}

	void Update () {
		// N raises the same event the tutorial screens use to advance, while the tutorial runs.
		if (Input.GetKeyDown (KeyCode.N) && !User.TutorialDone) {
			EventManager.OnTutorialChangeScreen ();
		}
	}
	
	public void PartOneChangeImg () {
		PartOne.ID++;
		// Moving past the last sprite ends Part One and opens Part Two's first screen with all
		// four stars empty.
		if (PartOne.ID >= PartOne.Sprts.Length) {
			PartOne.Parent.SetActive (false);
			PartTwo.Parent.SetActive (true);
			PartTwo.Screens [0].Parent.SetActive (true);
			User.TutorialCaressScreen = true;

			// Set default stars sprites of second tutorial
			HungryStar.sprite = StarEmpty;
			EnergyStar.sprite = StarEmpty;
			TrainingStar.sprite = StarEmpty;
			MingameStar.sprite = StarEmpty;
			return;
		}
		var fadeOutIndex = 0;
		var fadeInIndex = 0;
		// Even IDs fade out image 1 and fade in image 0, and odd IDs do the reverse, matching the
		// image that receives the new sprite below; at ID 3, Imgs[1] gets Sprts[3] and fades in.
		if (PartOne.ID % 2 == 0) {
			fadeOutIndex = 1;
		} else {
			fadeInIndex = 1;
		}
		PartOne.Imgs[PartOne.ID % 2].sprite = PartOne.Sprts [PartOne.ID];
		PartOne.T.text = PartOne.Texts [PartOne.ID];
		PartOne.Imgs[fadeOutIndex].DOFade (0f, PartOne.EffectTime).SetEase (Ease.InOutSine);
		PartOne.Imgs[fadeInIndex].DOFade (1f, PartOne.EffectTime).SetEase (Ease.InOutSine);

		// The last Part One image shows all four stars filled.
		if (PartOne.ID == PartOne.Sprts.Length - 1) {
			HungryStar.sprite = StarFilled;
			EnergyStar.sprite = StarFilled;
			TrainingStar.sprite = StarFilled;
			MingameStar.sprite = StarFilled;
		}
	}

	void PartTwoChangeScreen () {	
		Debug.Log ("Part Two ID: " + PartTwo.ID);
		// The coroutine runs only up to its first yield, before PartTwo.ID is incremented, so the
		// switch below still sees the screen being left; leaving screen 0 grants one Guanaban and
		// one Push Ups and fires both buy events.
		StartCoroutine (WaitToChangeScreen ());

		switch (PartTwo.ID) {
		case 0:
			User.Item.SetItem ("Guanaban", 1);
			EventManager.OnBuyItem ();
			User.Item.SetItem ("Push Ups", 1);
			EventManager.OnBuyTraining ();
			break;
		case 1:
			break;
		}
	}

	IEnumerator WaitToChangeScreen () {
		MenuBlock.SetActive (true);

		// Yields once, so the increment and the screen swap happen after the caller's switch has
		// read the old ID.
		yield return new WaitForSeconds (0f);

		PartTwo.Screens [PartTwo.ID].Parent.SetActive (false);
		PartTwo.ID++;

		Debug.Log ("<color=red> Part Two ID: " + PartTwo.ID + "</color>");

		switch (PartTwo.ID) {
		case 2:
			MenuBlock.SetActive (true);
			EventManager.OnFlash ();
			yield return new WaitForSeconds (Flash.FlashTime);
			EventManager.OnZoneChange (Character.Zone.TrainZone);
			Character.Selected.CurrentZone = Character.Zone.TrainZone.ToString();
			EventManager.OnUnflash ();

			yield return new WaitForSeconds (0.2f);

			EventManager.OnZoneChangedReal ();
			break;
		// Screen 6 stays up for five seconds and then raises the advance event itself; yield break
		// skips the unblock below, so the menu stays blocked into the next step.
		case 6:
			MenuBlock.SetActive (true);
			PartTwo.Screens[PartTwo.ID].Parent.SetActive (true);
			yield return new WaitForSeconds (5f);
			EventManager.OnTutorialChangeScreen();
			yield break;
		// On the final screen, TutorialDone is set as screen 9 appears, and the whole tutorial
		// hides 5.5 seconds later before the common tail runs.
		case 9:
			MenuBlock.SetActive (true);
			yield return new WaitForSeconds (3.5f);
			MenuBlock.SetActive (false);
			PartTwo.Screens[PartTwo.ID].Parent.SetActive (true);
			User.TutorialDone = true;
			yield return new WaitForSeconds (5.5f);
			Parent.SetActive (false);
			break;
		}

		// The common tail unblocks the menu and shows the screen for the new ID.
		MenuBlock.SetActive (false);
		PartTwo.Screens[PartTwo.ID].Parent.SetActive (true);
	}

    void ThrowFood() {
        PartTwo.Screens[1].GoToDisable[0].SetActive(false);
    }

	public void OnEnable () {
		EventManager.TutorialChangeScreen += PartTwoChangeScreen;
        EventManager.ThrowFood += ThrowFood;
	}
	public void OnDisable () {
		EventManager.TutorialChangeScreen -= PartTwoChangeScreen;
        EventManager.ThrowFood -= ThrowFood;
	}

	[System.Serializable]
	public class PartOneClass {
		public GameObject Parent;
		[HideInInspector]
		public int ID = 0;
		public string [] Texts;
		public float EffectTime = 0.5f;
		public Image [] Imgs;
		public Sprite [] Sprts;
		public TextMeshProUGUI T;
	}

	[System.Serializable]
	public class PartTwoClass {
		public GameObject Parent;
		[HideInInspector]
		public int ID = 0;
		public ScreenClass [] Screens;
	}

	[System.Serializable]
	public class ScreenClass {
		public GameObject Parent;
		public GameObject [] GoToEnable;
		public GameObject [] GoToDisable;

		/// <summary>
		/// Activates the parent, then disables and enables the listed objects; an object in both
		/// lists ends up enabled because the enable pass runs last.
		/// </summary>
		public void SetGo () {
			Parent.SetActive (true);
			for (int i = 0; i < GoToDisable.Length; i++) {
				GoToDisable [i].SetActive (false);
			}

			for (int i = 0; i < GoToEnable.Length; i++) {
				GoToEnable[i].SetActive (true);
			}
		}
	}
}
