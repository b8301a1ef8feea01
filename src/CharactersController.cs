/*
 * Shows the selected character's 3D model and its level-up progress, and reacts to character, zone
 * and level events. Characters is indexed by Id - 1 and each Models array by Level - 1. Awake
 * records each character's starting scale and restores the saved selection. Start shows the model,
 * keeps the near clip plane at 400 for 0.6 s, then after another 0.8 s lets CheckLevel raise
 * level-ups. Every frame Update calls CheckLevel, which sets the four star sprites and raises
 * OnLevelUp once all progress values reach the LevelUpData row for the current level. The
 * EventManager handlers are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TMPro;
using System.Linq;

public class CharactersController : MonoBehaviour
{
	[System.Serializable]
	public class CharacterLockStatusClass
	{
		public TextMeshProUGUI FirstLine;
		public TextMeshProUGUI SecondLine;
		public GameObject Popup;
	}

	public Camera MainCamera;

	public CharacterLockStatusClass CharacterLockStatus;

	[System.Serializable]
	public class CharacterClass
	{
		public Animator AnimatorController;
		public GameObject Parent;
		public GameObject[] Models;
		/// <summary>
		/// Filled in Awake from the parent's x scale; every scale change below multiplies this
		/// value.
		/// </summary>
		[HideInInspector]
		public float InitScale;
	}

	public CharacterClass[] Characters;

	[System.Serializable]
	public class ToLevelUpClass
	{
		/// <summary>
		/// A row applies only while the selected character's Level equals this value; the four
		/// thresholds are compared with the character's LevelEat, LevelMinigame, LevelSleep and
		/// LevelTrain.
		/// </summary>
		public int Level;
		public int EatPercentage;
		public int MinigamePercentage;
		public int SleepPercentage;
		public int TrainPercentage;
	}

	public ToLevelUpClass[] LevelUpData;

	public static Animator AnimatorSelected;

	public Sprite StarEmpty;
	public Sprite StarFilled;

	public UnityEngine.UI.Image HungryStar;
	public UnityEngine.UI.Image EnergyStar;
	public UnityEngine.UI.Image TrainingStar;
	public UnityEngine.UI.Image MingameStar;

	public float ShrinkScale = 0.6f;
	public float GrowScale = 1.3f;

	public GameObject CharacterMask;

	private bool _updateDelay;

	void Awake()
	{
		for (int i = 0; i < Characters.Length; i++)
		{
			// Only the x component is read, so later scales are uniform even if a parent started
			// non-uniform.
			Characters[i].InitScale = Characters[i].Parent.transform.localScale.x;
		}

		Character.Selected.LevelingUp = false;
		// Geometry closer than 400 units is not drawn until Start sets the plane back to 0.3 after
		// 0.6 s.
		MainCamera.nearClipPlane = 400;
		if (User.CharacterSelected == string.Empty)
		{
			// The default key is the localized Hoggy name lowercased, so the lookup below only
			// succeeds when that text, lowercased, equals a CharacterList key.
			User.CharacterSelected = Character.HOGGY.TraducedName.ToLower();
		}
		Character.Selected = Character.CharacterList[User.CharacterSelected];
	}

	IEnumerator Start()
	{
		CharacterMaskDelay();
		ShowSelectedCharacter();
		yield return new WaitForSeconds(0.6f);
		MainCamera.nearClipPlane = 0.3f;
		yield return new WaitForSeconds(0.8f);
		// Until this flag is set, CheckLevel only updates the stars and never raises a level-up.
		_updateDelay = true;
	}

	public TextMeshProUGUI CharacterUnlockedText;

	void CorrectMessage(int i)
	{
		string _char = string.Empty;
		string key = "CharacterUnlocked";

		switch (i)
		{
		case 2:
			_char = Character.BOUNCY.TraducedName;
			break;
		case 3:
			_char = Character.KOYA.TraducedName;
			break;
		case 4:
			_char = Character.ZOOMIE.TraducedName;
			break;
		}
		CharacterUnlockedText.text = LanguageManager.GetText(key);
		// Puts the character name in place of "YYY"; for Id 1 or any unknown id it is replaced
		// with an empty string.
		CharacterUnlockedText.text = CharacterUnlockedText.text.Replace("YYY", _char);
	}

	void ShowSelectedCharacter()
	{
		// An Id beyond the Characters array is reset to the first character, saved, and the scene
		// is reloaded.
		if (Character.Selected.Id - 1 >= Characters.Length)
		{
			Character.Selected.Id = 1;
			User.CharacterSelected = Character.HOGGY.TraducedName.ToLower();
			Application.LoadLevel(Application.loadedLevelName);
		}

		AnimatorSelected = Characters[Character.Selected.Id - 1].AnimatorController;
		Characters[Character.Selected.Id - 1].Parent.SetActive(true);
		// Requires at least Level entries (up to 3) in the character's Models array.
		Characters[Character.Selected.Id - 1].Models[Character.Selected.Level - 1].SetActive(true);

		UpdateScale();

		CheckLevel();
		CheckStatus();
		CorrectMessage(Character.Selected.Id);
	}


	void UpdateScale()
	{

		switch (Character.Selected.Level)
		{
		case 1:
			// Level 1 uses InitScale × ShrinkScale, level 2 uses InitScale, and level 3 uses
			// InitScale × GrowScale; with InitScale 2 and the defaults that gives 1.2, 2 and 2.6.
			Characters[Character.Selected.Id - 1].Parent.transform.localScale = Vector3.one * Characters[Character.Selected.Id - 1].InitScale * ShrinkScale;
			break;
		case 2:
			Characters[Character.Selected.Id - 1].Parent.transform.localScale = Vector3.one * Characters[Character.Selected.Id - 1].InitScale;
			break;
		default:
			Characters[Character.Selected.Id - 1].Parent.transform.localScale = Vector3.one * Characters[Character.Selected.Id - 1].InitScale * GrowScale;
			break;

		}
	}

	void TrainingScaleTransition()
	{
		if (Character.Selected.CurrentZoneEnum == Character.Zone.TrainZone)
		{
			// In the train zone the model keeps its base scale whatever its level.
			Characters[Character.Selected.Id - 1].Parent.transform.localScale = Vector3.one * Characters[Character.Selected.Id - 1].InitScale;
		}
		else
		{
			UpdateScale();
		}
	}

	void HideSelectedCharacter()
	{
		Characters[Character.Selected.Id - 1].Parent.SetActive(false);
		Characters[Character.Selected.Id - 1].Models[Character.Selected.Level - 1].SetActive(false); 
	}

	void CharacterSelect(int n)
	{
		// Hiding must run before the selection changes, because it finds the objects through the
		// current Id and Level.
		HideSelectedCharacter();
		Character.SelectCharacter(n);
		ShowSelectedCharacter();
	}

	void CheckStatus()
	{
		if (!Character.Selected.Unlocked)
		{
			CharacterLockStatus.Popup.SetActive(true);
			CharacterLockStatus.SecondLine.gameObject.SetActive(false);
			CharacterLockStatus.FirstLine.gameObject.SetActive(true);

			string text = string.Empty;
			string prevChar = string.Empty;
			string prevCharTheir = string.Empty;
			// Names the requirement characters: prevChar is Id - 1 (needs level 2) and
			// prevCharTheir is Id - 2 (needs level 3).
			switch (Character.Selected.Id)
			{
			case 2:
				prevChar = FirstCharToUpper(Character.HOGGY.TraducedName);
				break;
			case 3:
				prevChar = FirstCharToUpper(Character.BOUNCY.TraducedName);
				prevCharTheir = FirstCharToUpper(Character.HOGGY.TraducedName);
				break;
			case 4:
				prevChar = FirstCharToUpper(Character.KOYA.TraducedName);
				prevCharTheir = FirstCharToUpper(Character.BOUNCY.TraducedName);
				break;
			}
			switch (Character.Selected.Id)
			{
			case 2:
				if (Character.Level((Character.Selected.Id - 1).ToString()) < 2)
				{
					text = LanguageManager.GetText("ToUnlockLevel2XXX");
					text = text.Replace("XXX", prevChar);
					CharacterLockStatus.FirstLine.text = text;
				}
				break;
			case 3:
			case 4:
				// Static Character.Level reads the raw value, so a character never played reads as
				// 0. Example for Id 3: Hoggy at level 3 and Bouncy at level 1 skips both Id - 2
				// checks and shows the level-2 message naming Bouncy. When both requirements are
				// met, FirstLine keeps its previous text.
				if(Character.Level((Character.Selected.Id - 2).ToString())  < 3)
				{
					if (Character.Level((Character.Selected.Id - 1).ToString()) < 2)
					{
						text = LanguageManager.GetText("ToUnlockLevel2XXXand3YYY");
						text = text.Replace("XXX", prevChar);
						text = text.Replace("YYY", prevCharTheir);
						CharacterLockStatus.FirstLine.text = text;
						break;
					}
				}
				if(Character.Level((Character.Selected.Id - 2).ToString()) < 3)
				{
					{
						text = LanguageManager.GetText("ToUnlockLevel3YYY");
						text = text.Replace("YYY", prevCharTheir);
						CharacterLockStatus.FirstLine.text = text;
						break;
					}
				}
				else if (Character.Level((Character.Selected.Id - 1).ToString()) < 2)
				{
					text = LanguageManager.GetText("ToUnlockLevel2XXX");
						text = text.Replace("XXX", prevChar);
						CharacterLockStatus.FirstLine.text = text;
						break;
				}
				break;
			}
		}
		else
		{
			CharacterLockStatus.Popup.SetActive(false);
		}
	}

	void CheckLevel()
	{
		if (!User.TutorialDone)
			return;

		if (Character.Selected.Level < 3)
		{
			for (int i = 0; i < LevelUpData.Length; i++)
			{
				if (LevelUpData[i].Level != Character.Selected.Level)
					continue;
				// Each star is filled when its progress value reaches the threshold in the row for
				// the current level.
				HungryStar.sprite = Character.Selected.LevelEat >= LevelUpData[i].EatPercentage ? StarFilled : StarEmpty;
				EnergyStar.sprite = Character.Selected.LevelSleep >= LevelUpData[i].SleepPercentage ? StarFilled : StarEmpty;
				TrainingStar.sprite = Character.Selected.LevelTrain >= LevelUpData[i].TrainPercentage ? StarFilled : StarEmpty;
				MingameStar.sprite = Character.Selected.LevelMinigame >= LevelUpData[i].MinigamePercentage ? StarFilled : StarEmpty;
			}
		}
		else
		{
			HungryStar.sprite = StarFilled;
			EnergyStar.sprite = StarFilled;
			TrainingStar.sprite = StarFilled;
			MingameStar.sprite = StarFilled;
		}

		if (!_updateDelay)
			return;
		
		// A level-up is raised only in EatZone, in EnergizerZone, or in TrainZone while no
		// training is running.
		if (Character.Selected.CurrentZoneEnum == Character.Zone.EatZone || ((Character.Selected.CurrentZoneEnum == Character.Zone.TrainZone && !Character.Selected.DoingTrain) || Character.Selected.CurrentZoneEnum == Character.Zone.EnergizerZone))
		{
			if (!User.ZoneChanging && !User.PopupOpened && Character.Selected.Level < 3)
			{
				for (int i = 0; i < LevelUpData.Length; i++)
				{
					if (LevelUpData[i].Level != Character.Selected.Level)
						continue;
					if (Character.Selected.LevelEat < LevelUpData[i].EatPercentage ||
					   Character.Selected.LevelTrain < LevelUpData[i].TrainPercentage ||
					   Character.Selected.LevelMinigame < LevelUpData[i].MinigamePercentage ||
					   Character.Selected.LevelSleep < LevelUpData[i].SleepPercentage)
						continue;
					// Because Update calls this every frame, OnLevelUp is raised on each frame in
					// which all of these conditions still hold.
					EventManager.OnLevelUp();
				}
			}
		}
	}

	IEnumerator LevelingUp()
	{
		Character.Selected.LevelingUp = true;
		// The 5 s wait matches the duration of the scale tween in ScaleLevelUp.
		yield return new WaitForSeconds(5f);
		EventManager.OnEndLevelUp();
	}

	void Update()
	{
		EventManager.TimeSpent += Time.deltaTime;
		CheckLevel();
	}

	void OnLevelUp()
	{
		StartCoroutine(LevelingUp());

		UnlockCharacter();

		// Expects Level to be at least 2 by the time this runs, since it swaps the previous
		// level's model for the current one.
		Characters[Character.Selected.Id - 1].Models[Character.Selected.Level - 2].SetActive(false);
		Characters[Character.Selected.Id - 1].Models[Character.Selected.Level - 1].SetActive(true);
	}

	void UnlockCharacter()
	{
		// How many characters are unlocked decides which one is checked next. Example: with one
		// unlocked and Hoggy above level 1, character 2 is unlocked. Character 3 needs Hoggy above
		// 2 and Bouncy above 1, and character 4 needs Bouncy above 2 and Koya above 1.
		switch (Character.Unlockeds())
		{
		case 1:
			if (Character.Level("1") > 1)
			{
				EventManager.OnUnlockCharacter(2);
			}
			break;
		case 2:
			if (Character.Level("1") > 2 && Character.Level("2") > 1)
			{
				EventManager.OnUnlockCharacter(3);
			}
			break;
		case 3:
			if (Character.Level("2") > 2 && Character.Level("3") > 1)
			{
				EventManager.OnUnlockCharacter(4);
			} 
			break;
		}
	}

	void ScaleLevelUp()
	{
		// Tweens to InitScale for levels 1–2 and to InitScale × GrowScale at level 3, over 5 s
		// with a bouncing ease.
		float scale = 1;

		if (Character.Selected.Level > 2)
		{
			scale = GrowScale;
		}

		DOTween.To(() => Characters[Character.Selected.Id - 1].Parent.transform.localScale, value => Characters[Character.Selected.Id - 1].Parent.transform.localScale = value, Vector3.one * Characters[Character.Selected.Id - 1].InitScale * scale, 5).SetEase(Ease.InOutBounce);

	}

	void CharacterMaskDelay()
	{
		// Stopping by name before starting again means repeated calls restart the 0.7 s window
		// rather than overlap.
		StopCoroutine("CharacterMaskDelayRoutine");
		StartCoroutine("CharacterMaskDelayRoutine");
	}

	IEnumerator CharacterMaskDelayRoutine()
	{
		User.SecureDelayInteractuate = true;

		yield return new WaitForSeconds(0.7f);

		User.SecureDelayInteractuate = false;
	}

	void OnEnable()
	{
		EventManager.CharacterChanged += CharacterMaskDelay;

		EventManager.LevelUp += ScaleLevelUp;
		EventManager.CharacterChange += CharacterSelect;
		EventManager.CheckLevel += CheckLevel;
		EventManager.ChangeCharacterLevelUp += OnLevelUp;
		EventManager.ZoneChanged += CheckLevel;
		EventManager.ZoneChanged += UpdateScale;
		EventManager.UpdateScale += UpdateScale;

		EventManager.UnlockCharacter += CorrectMessage;
	}

	void OnDisable()
	{
		EventManager.CharacterChanged -= CharacterMaskDelay;

		EventManager.LevelUp -= ScaleLevelUp;
		EventManager.CharacterChange -= CharacterSelect;
		EventManager.CheckLevel -= CheckLevel;
		EventManager.ChangeCharacterLevelUp -= OnLevelUp;
		EventManager.ZoneChanged -= CheckLevel;
		EventManager.ZoneChanged -= UpdateScale;
		EventManager.UpdateScale -= UpdateScale;

		EventManager.UnlockCharacter -= CorrectMessage;
	}
		
	public string FirstCharToUpper(string input)
	{
		// First throws InvalidOperationException on an empty string.
		char first = input.First ();
		return first.ToString().ToUpper ()+ input.Substring (1);
	}

}
