/*
 * Drives the options panel: trainer selection, sound and notification toggles, and the slide-in
 * panel itself. Each of these buttons also feeds Code, which advances User.Code1 through a fixed
 * sequence of button presses. Reaching 22 flips User.Code2 and the Toggle object. Start resets the
 * sequence and restores the sprites and trainer images from User settings. Trainer picks are sent
 * to Google Analytics and announced through EventManager.OnChangeOwner.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour {
	public Color SelectedCharacterColor, UnselectedCharacterColor;
	public TextMeshProUGUI AcText, TiText, MelText;
	public GameObject OwnerSelectorPanel;
	public Image SoundImage, NotificationsImage;
	public Sprite OnSprite, OffSprite;
	public GameObject OptionPanel;
	public RectTransform OptionPanelRect;
	public TrainersImgChangeClass TrainersImgChange;
	public GameObject Toggle;

	private bool _show;

	void Start()	{
		User.Code1 = 0;
		UpdateColorText();
		NotificationsImage.sprite = User.Notifications ? OnSprite : OffSprite;
		SoundImage.sprite = User.Sound ? OnSprite : OffSprite;
		// Applies the trainer images for the entry whose enum name matches User.Language. If
		// several entries match, the last one wins.
		for(var i=0; i<TrainersImgChange.Languages.Length; i++)	{
			if(TrainersImgChange.Languages[i].Lang.ToString() == User.Language)	{
				TrainersImgChange.Ac.sprite = TrainersImgChange.Languages[i].Ac;
				TrainersImgChange.Ti.sprite = TrainersImgChange.Languages[i].Ti;
				TrainersImgChange.Mel.sprite = TrainersImgChange.Languages[i].Mel;
			}
		}

		if(User.Code2)	{
			Toggle.SetActive(true);
		}
	}

	public void SelectOwner(int i)	{
		// Maps trainer indices onto sequence steps 4 to 6.
		Code(i+4);
		string owner = string.Empty;
		switch(i)	{
			case OwnersController.Owners.Ac : owner = "AC"; break;
			case OwnersController.Owners.Ti : owner = "TI"; break;
			case OwnersController.Owners.Mel : owner = "MEL"; break;
		}
		GoogleAnalytics.Client.SendEventHit("Selection", "Trainer", owner, 1, false);

		User.Owner = i;
		UpdateColorText();
		EventManager.OnChangeOwner();
	}

	void UpdateColorText()	{
		AcText.color = UnselectedCharacterColor;
		TiText.color = UnselectedCharacterColor;
		MelText.color = UnselectedCharacterColor;

		switch(User.Owner)	{
			case OwnersController.Owners.Ac:
				AcText.color = SelectedCharacterColor;
				break;
			case OwnersController.Owners.Ti:
				TiText.color = SelectedCharacterColor;
				break;
			case OwnersController.Owners.Mel:
				MelText.color = SelectedCharacterColor;
				break;
		}
	}

	void OwnerPanel(bool b)	{
		OwnerSelectorPanel.SetActive(b);
	}

	public void TakeASelfie()	{
		EventManager.LoadLevel("TakeASelfie");
	}

	public void PlayIntro()	{
		EventManager.LoadLevel("PlayIntro");
	}

	public void OnOffNotifications()	{
		Code(3);
		User.Notifications = !User.Notifications;
		NotificationsImage.sprite = User.Notifications ? OnSprite : OffSprite;
	}

	public void OnOffSound()	{
		Code(2);
		User.Sound = !User.Sound;
		SoundImage.sprite = User.Sound ? OnSprite : OffSprite;

		Debug.Log("here?");
		if(!User.Sound)	{
			EventManager.OnMuteSound();
		}else	{
			EventManager.OnResumeSound();
		}
	}


	public void OpenCloseOptionPanel()	{
		_show = !_show;
		User.OptionsOpened = _show;
		if(!User.ShopOpened && !User.PopupOpened)	{
			// Reads activeSelf before the panel changes: opening an inactive panel blocks
			// interaction, and closing a still-active panel restores it. Interaction is left alone
			// while the shop or a popup is open.
			User.CanInteractuate = OptionPanel.activeSelf;
		}
		// Killing the id first stops an open and a close tween from fighting over the position.
		DOTween.Kill("OptionPanel");
		if(_show)	{
			Code (1);
			OptionPanel.SetActive(true);
			DOTween.To( ()=> OptionPanelRect.anchoredPosition, x=> OptionPanelRect.anchoredPosition = x, new Vector2(0, OptionPanelRect.anchoredPosition.y), 0.5f ).SetId("OptionPanel").SetEase(Ease.InOutSine);
		}else	{
			// Closing slides the panel right by its own width and deactivates it only when the
			// tween completes.
			DOTween.To( ()=> OptionPanelRect.anchoredPosition, x=> OptionPanelRect.anchoredPosition = x, new Vector2(OptionPanelRect.sizeDelta.x, OptionPanelRect.anchoredPosition.y), 0.5f ).SetId("OptionPanel").SetEase(Ease.InOutSine).OnComplete(()=> OptionPanel.SetActive(false));
		}
	}

	/// <summary>
	/// Steps must come in order: step 1 three times (0 to 3), step 2 five times (to 8), step 3 five
	/// times (to 13), step 4 three times (to 16), step 5 twice (to 18), step 6 once (to 19), then
	/// step 1 three more times (to 22). Any press out of order resets to 0. Step 1 also keeps
	/// counting from 19 upward.
	/// </summary>
	void Code(int i)	{
		switch(i)	{
			case 1: if(User.Code1 < 3 || User.Code1 >=19) { User.Code1++; } else { User.Code1 = 0; } break;
			case 2: if(User.Code1 >= 3 && User.Code1 < 8) { User.Code1++; } else { User.Code1 = 0; } break;
			case 3: if(User.Code1 >= 8 && User.Code1 < 13) { User.Code1++; } else { User.Code1 = 0; } break;
			case 4: if(User.Code1 >= 13 && User.Code1 < 16) { User.Code1++; } else { User.Code1 = 0; } break;
			case 5: if(User.Code1 >= 16 && User.Code1 < 18) { User.Code1++; } else { User.Code1 = 0; } break;
			case 6: if(User.Code1 == 18) { User.Code1++; } else { User.Code1 = 0; } break;
		}
		// The toggle fires only at exactly 22. Further step-1 presses move past it without
		// toggling back.
		if(User.Code1 == 22)	{
			Toggle.SetActive(!Toggle.activeInHierarchy);
			User.Code2 = !User.Code2;
		}
	}
	
	public void OnEnable()	{
		EventManager.OwnerPanel += OwnerPanel;
	}
	
	public void OnDisable()	{
		EventManager.OwnerPanel -= OwnerPanel;
	}


	[Serializable]
	public class TrainersImgChangeClass	{
		public Image Ac, Ti, Mel;
		public Subclass[] Languages;

		[Serializable]
		public class Subclass	{
			public User.Languages Lang;
			public Sprite Ac;
			public Sprite Ti;
			public Sprite Mel;
		}
	}
}
