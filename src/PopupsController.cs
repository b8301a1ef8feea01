/*
 * Shows game popups over a shared background in response to EventManager events and keeps
 * User.PopupOpened and User.CanInteractuate in step with the shop and options panels. ShowPopup
 * picks a panel, scales it in under the tween id "AnimatePopup" and plays a correct or error
 * sound. ClosePopup hides every panel and replays any character unlock that was put off. Unlocks
 * are sequenced through _characterUnlock, _levelThreePopup and _waitForCharacterUnlocked, so the
 * unlock popup waits until a running level-up and any level-three popup are finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupsController : MonoBehaviour {
	public Ease EaseType = Ease.InOutSine;
	public float EffectTime = .5f;
	public TraduceText TraduceTextUnlockCharacter;
	public TextMeshProUGUI CharacterUnlockPopupText;
	public CharacterPanelController CharacterPanel;
	public GameObject BG, NotEnoughMoney, ItemLocked, ItemUnlocked, ItemBought, TrainBought, EnergitzerBought, TrainNeedEnergy, TrainNeedFood, TrainFinish, CharacterUnlocked, LevelThree, MustFinishTrain, EnergitzerTime, AllLevelsThree, CodeUnlock, Currency, NoItemsPopupGo, CharacterNameInfo;
	public TextMeshProUGUI CharacterUnlockText, NoItemsPopupText;
	public EnergitzerTimeClass EnergitzerTimeSetup;

	private GameObject _target;

	private bool _characterUnlock, _levelThreePopup;
	private int _waitForCharacterUnlocked;
	private bool _HOTFIX;

	private static Dictionary<string, int> ev;

	public enum PopupTypes	{ NotEnoughMoney, ItemLocked, ItemUnlocked, ItemBought, TrainBought, EnergitzerBought, TrainNeedEnergy, TrainNeedFood, TrainFinish, CharacterUnlock, LevelThree, MustFinishTrain, EnergitzerTime, CodeUnlock, Currency}

	void ShowPopup(PopupTypes t)	{
		// Nothing shows until the tutorial is done.
		if(!User.TutorialDone)	{return;}

		var positive = false;
		BG.SetActive(true);
		User.PopupOpened = true;
		// Interaction is already blocked while the shop or options are open, so the flag is only
		// cleared here when neither is open.
		if(!User.ShopOpened && !User.OptionsOpened)	{
			User.CanInteractuate = false;
		}

		switch(t)	{
			case PopupTypes.NotEnoughMoney :
				positive = false;
				_target = NotEnoughMoney;
				break;

			case PopupTypes.ItemLocked :
				positive = false;
				_target = ItemLocked;
				break;

			case PopupTypes.ItemUnlocked :
				positive = false;
				_target = ItemUnlocked;
				break;

			case PopupTypes.ItemBought :
				positive = true;
				_target = ItemBought;
				break;

			case PopupTypes.TrainBought :
				positive = true;
				_target = TrainBought;
				break;

			case PopupTypes.EnergitzerBought :
				positive = true;
				_target = EnergitzerBought;
				break;

			case PopupTypes.TrainNeedEnergy :
				positive = false;
				_target = TrainNeedEnergy;
				break;

			case PopupTypes.TrainNeedFood :
				positive = false;
				_target = TrainNeedFood;
				break;

			case PopupTypes.TrainFinish :
				positive = true;
				_target = TrainFinish;
				break;

			case PopupTypes.CharacterUnlock :
				positive = true;
				_target = CharacterUnlocked;
				break;

			case PopupTypes.LevelThree :
				positive = true;
				GoogleAnalytics.Client.SendEventHit("Character", "Level Three", Character.Selected.TraducedName, 1, false);
				// When both of these characters have reached level 3, the all-levels panel
				// replaces the single level-three panel.
				if(Character.KOYA.Level >= 3 && Character.ZOOMIE.Level >= 3)	{
					_target = AllLevelsThree;
				}else	{
					_target = LevelThree;
				}
				break;

			case PopupTypes.MustFinishTrain :
				positive = false;
				_target = MustFinishTrain;
				break;

			case PopupTypes.EnergitzerTime :
				EnergitzerTimeSetup.Opened = true;
				positive = false;
				_target = EnergitzerTime;
				break;

			case PopupTypes.CodeUnlock :
				positive = true;
				_target = CodeUnlock;
				break;

			case PopupTypes.Currency :
				positive = true;
				_target = Currency;
				break;
		}
 
		// Starting from zero scale makes the DOScale tween grow the panel into view over
		// EffectTime.
		_target.transform.localScale = Vector3.zero;
		_target.SetActive(true);
		_target.transform.DOScale(Vector3.one, EffectTime).SetEase(EaseType).SetId("AnimatePopup");
		EventManager.OnSound(positive ? SoundController.UI.Correct : SoundController.UI.Error);
	}

	public void ClosePopup()	{
		CharacterPanel.ClosePopup();
		EnergitzerTimeSetup.Opened = false;
		User.PopupOpened = false;
		User.CanInteractuate = true;
		DOTween.Kill("AnimatePopup");
		BG.SetActive(false);
		HideAll();
		EventManager.OnSound(SoundController.UI.Standard);

		if(_levelThreePopup)	{
			_levelThreePopup = false;
		}
		// An unlock that was waiting on the level-three popup is shown now that it has closed.
		if(_waitForCharacterUnlocked > 0)	{
			CharacterUnlock(_waitForCharacterUnlocked);
			_waitForCharacterUnlocked = 0;
		}
	}

	public void ShowHideCharacterNameInfo()	{
		if(!CharacterNameInfo.activeSelf)	{
			BG.SetActive(true);
			User.CanInteractuate = false;
			CharacterNameInfo.SetActive(true);
		}else	{
			BG.SetActive(false);
			User.CanInteractuate = true;
			HideAll();
		}
	}

	void HideAll()	{
		NotEnoughMoney.SetActive(false);
		ItemLocked.SetActive(false);
		ItemUnlocked.SetActive(false);
		ItemBought.SetActive(false);
		TrainBought.SetActive(false);
		EnergitzerBought.SetActive(false);
		TrainNeedEnergy.SetActive(false);
		TrainNeedFood.SetActive(false);
		TrainFinish.SetActive(false);
		LevelThree.SetActive(false);
		CharacterUnlocked.SetActive(false);
		MustFinishTrain.SetActive(false);
		EnergitzerTime.SetActive(false);
		CodeUnlock.SetActive(false);
		Currency.SetActive(false);
		NoItemsPopupGo.SetActive(false);
		AllLevelsThree.SetActive(false);
		CharacterNameInfo.SetActive(false);
	}

	/// <summary>
	/// The id selects the character: 1 to 4 map to the four names in the switch below.
	/// </summary>
	void CharacterUnlock(int i)	{
		StartCoroutine(CharacterUnlockFixTime(i));
	}

	/// <summary>
	/// After a half-second delay, the unlock is stored for later while the selected character is
	/// levelling up. It is also stored while a level-three popup is pending, in which case
	/// ClosePopup replays it.
	/// </summary>
	IEnumerator CharacterUnlockFixTime(int i)	{
		yield return new WaitForSeconds(.5f);

		if(Character.Selected.LevelingUp)	{
			_characterUnlock = true;
			_waitForCharacterUnlocked = i;
			yield break;
		}
		if(_levelThreePopup)	{
			_waitForCharacterUnlocked = i;
			yield break;
		}
		ShowPopup(PopupTypes.CharacterUnlock);

		var name = string.Empty;
		switch(i)	{
			case 1: name = Character.HOGGY.Name; break;
			case 2: name = Character.BOUNCY.Name; break;
			case 3: name = Character.KOYA.Name; break;
			case 4: name = Character.ZOOMIE.Name; break;
		}

		
		// German text holds combined pronoun placeholders. Localization is switched off so the
		// adjusted text is not overwritten.
		if(User.LanguageEnum == User.Languages.German)	{
			TraduceTextUnlockCharacter.enabled = false;

			Debug.LogWarning("1");
			ReplaceText(name, CharacterUnlockPopupText.text, "Er/Sie", "Er", "Sie");
			// The second call receives the text already rewritten by the first.
			ReplaceText(name, CharacterUnlockPopupText.text, "ihn/sie", "ihn", "sie");
		}
		_characterUnlock = false;
		_waitForCharacterUnlocked = 0;
	}

	void ReplaceText(string name, string t, string substitute, string m, string f)	{
		Debug.LogWarning("2: " + t + " // subtitute: " + substitute);
		// The comparison with "bouncy" is case-sensitive; it gets the feminine form and every
		// other name the masculine one.
		if(t.Contains(substitute))	{
			Debug.LogWarning("3: " + name);
			switch(name)	{
				case "bouncy" :
					t = t.Replace(substitute, f);
					break;
				default :
					t = t.Replace(substitute, m);
					break;
			}
		}
		CharacterUnlockPopupText.text = t;
	}

	void LevelUp()	{
		StartCoroutine(LevelUpWait());
	}

	IEnumerator LevelUpWait()	{
		yield return new WaitForSeconds(.2f);
		_levelThreePopup = true;
		ShowPopup(PopupTypes.LevelThree);
	}

	/// <summary>
	/// Once a level-up ends, a level of 3 or more queues the level-three popup first. Otherwise a
	/// stored unlock is replayed right away.
	/// </summary>
	void EndLevelUp()	{
		if(Character.Selected.Level >= 3)	{
			LevelUp();

		}else if(_characterUnlock)	{
			_levelThreePopup = false;
			CharacterUnlock(_waitForCharacterUnlocked);
		}
	}

	void Update()	{
		if(EnergitzerTimeSetup.Opened)	{
			// Shows the time left in a one-day window that began at the stored energizer date. For
			// example, a date 6 hours ago gives 6h minus 1 day, or -18h, which negated displays
			// "18:00:00".
			var elapsed = DateTime.Now - DateTime.FromBinary(User.EnergizerDate);
			elapsed = elapsed.Subtract(new TimeSpan(1,0,0,0));
			elapsed = elapsed.Negate();
			EnergitzerTimeSetup.SetTime(elapsed);
		}
	}

	public void CurrencyPopup()	{
		ShowPopup(PopupTypes.Currency);
	}

	public void NoItemsPopup()	{
		if(!User.TutorialDone)	{return;}
		// Unlike ShowPopup, this popup refuses to stack on top of one that is already open.
		if(User.PopupOpened) {return;}

		BG.SetActive(true);
		User.PopupOpened = true;
		if(!User.ShopOpened && !User.OptionsOpened)	{
			User.CanInteractuate = false;
		}
		NoItemsPopupGo.SetActive(true);
		EventManager.OnSound(SoundController.UI.Error);

		// The message depends on the zone of the selected character. Any other zone leaves the
		// previous text in place.
		switch(Character.Selected.CurrentZoneEnum)	{
			case Character.Zone.EatZone :
				NoItemsPopupText.text = "Ups!\n\nNo tienes comida pero puedes comprarla en la tienda o escanear las cartas."; 
				break;
			case Character.Zone.EnergizerZone :
				NoItemsPopupText.text = "Ups!\n\nNo tienes Ultraelements pero puedes comprarlos en la tienda o escanear las cartas."; 
				break;
			case Character.Zone.TrainZone :
				NoItemsPopupText.text = "Ups!\n\nNo tienes sesiones de entrenamiento pero puedes comprarlas en la tienda o escanear las cartas."; 
				break;
		}
	}

	void OnEnable()	{
		EventManager.Popup += ShowPopup;

		EventManager.UnlockCharacter += CharacterUnlock;
		EventManager.EndLevelUp += EndLevelUp;
	}
	
	void OnDisable()	{
		EventManager.Popup -= ShowPopup;
		
		EventManager.UnlockCharacter -= CharacterUnlock;
		EventManager.EndLevelUp -= EndLevelUp;
	}

	public string FirstCharToUpper(string input)	{
		var firstLetter = input.First();
		return  firstLetter.ToString().ToUpper() + input.Substring(1);
	}


	[Serializable]
	public class EnergitzerTimeClass	{
		public TextMeshProUGUI Time;

		[HideInInspector]
		public bool Opened;

		public void SetTime(TimeSpan remaining)	{
			// Only the Hours component is formatted, so whole days are not shown.
			Time.text = remaining.Hours.ToString("00") + ":" + remaining.Minutes.ToString("00") + ":" + remaining.Seconds.ToString("00");
		}
	}
}
