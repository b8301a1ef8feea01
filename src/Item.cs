/*
 * Builds one shop entry from the data passed to SetupItem and keeps its buy button pointed at the
 * right action. SetupItem shows either a sprite (type 2) or an instantiated model, fills the
 * labels and background, and decides whether the entry is locked. A locked entry's button runs
 * UnlockScene, while an unlocked one lets CheckCurrency choose between BuyItem and NotEnoughMoney.
 * CheckCurrency runs again on enable and on every EventManager.CheckCurrency broadcast while the
 * component is enabled, so the button follows the player's balance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Linq;

public class Item : MonoBehaviour {
	public RectTransform ModelPos;
	public Image ItemImage, BG;
	public GameObject LockGo;
	public TextMeshProUGUI ItemName, ItemValue, ItemPrice;
	public Button BuyButton;
	public TextMeshProUGUI BuyText;
	public Sprite StandardBG, ExclusiveBG;
	public GameObject LightBG;

	private int _price;
	private	bool _lock;
	private string _name;
	private bool _training, _alreadyToBuy, _specialItem;

	private ItemAtributes.ItemTypesEnum _type;

	/// <summary>
	/// type 1 marks an Energetics item and also lights LightBG, type 2 marks a training item shown
	/// as a sprite, and any other value takes the model branch.
	/// </summary>
	public void SetupItem(Sprite img, GameObject model, string thisName,  int value, int price, bool locked, int type, bool exclusiveItem, bool specialItem)	{
		_specialItem = specialItem;

		if(type == 1)	{
			_type = ItemAtributes.ItemTypesEnum.Energetics;
			LightBG.SetActive(true);
		}
		if(type == 2)	{
			_training = true;
			ItemImage.gameObject.SetActive(true);
			// The sprite is rebuilt from the source texture and rect with its pivot at the
			// bottom-left corner (Vector2.zero).
			ItemImage.sprite = Sprite.Create(img.texture, new Rect(img.rect), Vector2.zero);
		}else	{
			var itemModel = (GameObject)Instantiate(model);
			var itemModelRt = itemModel.GetComponent<RectTransform>();

			itemModelRt.SetParent(ModelPos.transform);
			itemModelRt.anchoredPosition = ModelPos.anchoredPosition;
			itemModelRt.anchoredPosition3D = new Vector3(0, 0, -600);
			itemModelRt.eulerAngles = Vector3.zero;
			// The model sits under ModelPos at z -600 with a scale of 13000, so it renders large
			// enough inside the UI.
			itemModelRt.localScale = Vector3.one * 13000f;
		}

		ItemValue.text = "+" + value + "%";
		ItemPrice.text = price.ToString();
		_name = thisName;

		BG.sprite = (exclusiveItem || specialItem) ? ExclusiveBG : StandardBG;

		// The locked flag only takes effect when neither the global unlock nor a stored unlock for
		// this exact name is set.
		if (locked && !VuforiaPPref.UnlockAll && !VuforiaPPref.IsUnlocked(_name))	{
			_lock = true;
			if(BuyText != null)	{
				BuyText.text = "UNLOCK";
			}
			ItemImage.color = new Color(0.5f,0.5f, 0.5f,1f);
			LockGo.SetActive(true);
			// AddListener stacks rather than replaces, so calling SetupItem twice on one entry
			// would attach UnlockScene twice.
			BuyButton.onClick.AddListener(UnlockScene);

		}else	{
			CheckCurrency();
		}

		ItemName.text = FirstCharToUpper(_name);

		// For types 1 and 2 the displayed name is a localized lookup keyed by the raw name, which
		// overrides the capitalized form.
		if(type == 1 || type == 2)	{
			ItemName.text = LanguageManager.GetText(_name);
		}

		_price = price;

		CheckCurrency();
	}

	private void CheckStatus()	{
		if (_lock && !VuforiaPPref.UnlockAll && !VuforiaPPref.IsUnlocked(_name))	{
			if(BuyText != null)	{
				BuyText.text = "UNLOCK";
			}
			ItemImage.color = new Color(0.5f,0.5f, 0.5f, 1f);
			LockGo.SetActive(true);
			BuyButton.onClick.RemoveAllListeners();
			BuyButton.onClick.AddListener(UnlockScene);

		}else	{
			if(BuyText != null)	{
				BuyText.text = "BUY";
			}
			ItemImage.color = Color.white;
			LockGo.SetActive(false);
			BuyButton.onClick.RemoveAllListeners();
			BuyButton.onClick.AddListener(BuyItem);
		}
	}

	/// <summary>
	/// Only Spanish users go to scanning: special items raise the QR scan event and others load the
	/// ScanUnlock scene. Every other language gets the code-unlock popup.
	/// </summary>
	public void UnlockScene()	{
		if(User.LanguageEnum == User.Languages.Spanish)	{
			if(_specialItem)	{
				EventManager.OnQRSCan();
			}else	{
				LoadLevel.Load("ScanUnlock");
			}

		}else	{
			EventManager.OnPopup(PopupsController.PopupTypes.CodeUnlock);
		}
	}


	private void CheckCurrency()	{
		// Locked entries keep their UnlockScene listener untouched.
		if(_lock)	{return;}

		// _alreadyToBuy latches the last state so listeners are rebuilt only when affordability
		// changes. For example, with a price of 50 and a balance of 80 the button gets BuyItem. If
		// the balance later drops to 30, it switches to NotEnoughMoney.
		if(_price <= User.Currency && !_alreadyToBuy)	{
			_alreadyToBuy = true;
			BuyButton.onClick.RemoveAllListeners();
			BuyButton.onClick.AddListener(BuyItem);

		}else if(_price > User.Currency && _alreadyToBuy)	{
			_alreadyToBuy = false;
			BuyButton.onClick.RemoveAllListeners();
			BuyButton.onClick.AddListener(NotEnoughMoney);
		}
	}

	private void NotEnoughMoney()	{
		EventManager.OnPopup(PopupsController.PopupTypes.NotEnoughMoney);
	}

	private void BuyItem()	{
		if(_lock)	{return;}

		// Passes a negative amount to spend the price, then rechecks so the button reflects the
		// new balance.
		EventManager.OnCurrency(-_price);
		CheckCurrency();

		// Ownership is recorded under the lower-cased name with a value of 1.
		User.Item.SetItem(_name.ToLower(), 1);

		if(_training)	{
			EventManager.OnPopup(PopupsController.PopupTypes.TrainBought);
			EventManager.OnBuyTraining();

		}else	{
			EventManager.OnBuyItem();
			EventManager.OnPopup((_type == ItemAtributes.ItemTypesEnum.Energetics) ? PopupsController.PopupTypes.EnergitzerBought : PopupsController.PopupTypes.ItemBought);
		}
	}

	public void InitQRScan()	{
		EventManager.OnQRSCan();
	}

	void OnEnable()	{
		CheckCurrency();
		EventManager.CheckCurrency += CheckCurrency;
	}
	
	void OnDisable()	{
		EventManager.CheckCurrency -= CheckCurrency;
	}

	public string FirstCharToUpper(string input)	{
		// For example, "apple" becomes "Apple". Enumerable.First throws on an empty string.
		var firstLetter = input.First();
		return  firstLetter.ToString().ToUpper() + input.Substring(1);
	}

}
