/*
 * Builds and drives a tabbed shop screen. On Start it records the codes of every locked item in
 * User.ItemCodes, unlocks (and flags as exclusive) the items whose codes the user owns, and then
 * instantiates one prefab per item into a panel chosen by item type. The public Show methods are
 * tab handlers. Each one resets all label colours, hides panels, activates one panel and makes it
 * the ScrollRect content. _subFoodSelected is the shared state that lets primary tab 1 reopen on
 * the sub-tab last chosen in ShowSecondaryPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using TMPro;

public class ShopController : MonoBehaviour
{
	/// <summary>
	/// Tab labels. The code pairs PrimaryTexts[id] with PrimaryShopPanels[id] and
	/// SecondaryTexts[id] with SecondaryShopPanels[id], so each array's order must match its panel
	/// array.
	/// </summary>
	[System.Serializable]
	public class TextsClass
	{
		public TextMeshProUGUI[] PrimaryTexts;
		public TextMeshProUGUI[] SecondaryTexts;
		public TextMeshProUGUI SpecialItemsText;
	}

	public Color SelectedColor;
	public Color UnselectedColor;
	public Color SpecialItemColorUnselected;

	public ItemList ItemListScript;
	public GameObject ItemPrefab;
	public GameObject SpecialItemPrefab;
	public GameObject QuestionMarkSpecialItemsPopup;
	public RectTransform LimitBotRectTransform;
	public RectTransform ContentPanelRectTransform;
	public RectTransform TopBar;
	public GameObject BotBar;
	public GameObject PopUpSpecialItems;
	public TextsClass Texts;
	public GameObject SpecialItemsButtonShop;
	public RectTransform[] PrimaryShopPanels;
	public RectTransform[] SecondaryShopPanels;
	public RectTransform SpecialItemsPanel;
	public ScrollRect ScrollRectContent;
	/// <summary>
	/// TopBar height used while the bottom sub-tab bar is shown. HiddenBotBarHeight (250) is used
	/// while the bar is hidden.
	/// </summary>
	private const int VisibleBotBarHeight = 170;
	private const int HiddenBotBarHeight = 250;
	/// <summary>
	/// Index into SecondaryShopPanels of the last chosen sub-tab. It starts at 0, which matches the
	/// selection Start sets up.
	/// </summary>
	private int _subFoodSelected;

	private void Start()
	{
		// Only activated for English. For other languages the button keeps whatever active state
		// it has in the scene.
		if (User.LanguageEnum == User.Languages.English)
		{
			SpecialItemsButtonShop.SetActive(true);
		}

		// Collected before the unlock pass below, so already-unlocked items are still included
		// while their Locked flag is true.
		List<string> itemCodeList = new List<string>();

		for (int i = 0; i < ItemListScript.Items.Count; i++)
		{
			if (ItemListScript.Items[i].Locked)
			{
				itemCodeList.Add(ItemListScript.Items[i].Code);
			}
		}

		User.ItemCodes = itemCodeList.ToArray();

		for (int i = 0; i < ItemListScript.Items.Count; i++)
		{
			// Changes the shared ItemListScript entries themselves, so SetItems sees these items
			// as unlocked and exclusive.
			if (ItemListScript.Items[i].Locked && User.IsThisCodeUnlocked(ItemListScript.Items[i].Code))
			{
				ItemListScript.Items[i].ExclusiveItem = true;
				ItemListScript.Items[i].Locked = false;
			}
		}

		// Initial view is primary tab 1 with its first sub-tab, the same state ShowPrimaryPanel(1)
		// produces when _subFoodSelected is 0.
		UnselectTexts();
		Texts.PrimaryTexts[1].color = SelectedColor;
		Texts.SecondaryTexts[0].color = SelectedColor;
		ScrollRectContent.content = SecondaryShopPanels[0];
		ContentPanelRectTransform.gameObject.SetActive(false);
		SetItems();
		ContentPanelRectTransform.SetSizeWithCurrentAnchors(
			RectTransform.Axis.Vertical,
			LimitBotRectTransform.rect.height);
	}

	private void UnselectTexts()
	{
		for (int i = 0; i < Texts.PrimaryTexts.Length; i++)
		{
			Texts.PrimaryTexts[i].color = UnselectedColor;
		}

		for (int i = 0; i < Texts.SecondaryTexts.Length; i++)
		{
			Texts.SecondaryTexts[i].color = UnselectedColor;
		}

		Texts.SpecialItemsText.color = SpecialItemColorUnselected;
	}

	/// <summary>
	/// Fruits, Bugs and Plants go to SecondaryShopPanels 0, 1 and 2. Energetics goes to primary
	/// panel 2 and Trainings to primary panel 0. Every special item goes to SpecialItemsPanel
	/// regardless of type. A non-special item of any other type stays at the scene root.
	/// </summary>
	private void SetItems()
	{
		for (int i = 0; i < ItemListScript.Items.Count; i++)
		{
			GameObject item;
			if (!ItemListScript.Items[i].SpecialItem)
			{
				item = Instantiate(ItemPrefab);
				switch (ItemListScript.Items[i].Type)
				{
					case ItemAtributes.ItemTypesEnum.Fruits:
						item.transform.SetParent(SecondaryShopPanels[0]);
						break;
					case ItemAtributes.ItemTypesEnum.Bugs:
						item.transform.SetParent(SecondaryShopPanels[1]);
						break;
					case ItemAtributes.ItemTypesEnum.Plants:
						item.transform.SetParent(SecondaryShopPanels[2]);
						break;
					case ItemAtributes.ItemTypesEnum.Energetics:
						item.transform.SetParent(PrimaryShopPanels[2]);
						break;
					case ItemAtributes.ItemTypesEnum.Trainings:
						item.transform.SetParent(PrimaryShopPanels[0]);
						break;
				}
			}
			else
			{
				item = Instantiate(SpecialItemPrefab);
				item.transform.SetParent(SpecialItemsPanel);
			}

			// Position and scale are reset after SetParent, because SetParent(parent) keeps the
			// world transform rather than adopting the parent's layout space.
			item.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -5);
			item.transform.localScale = Vector3.one;
			Item itemScript = item.GetComponent<Item>();
			// 0 for every type except Energetics (1) and Trainings (2). This also applies to
			// special items.
			int foodType = 0;

			switch (ItemListScript.Items[i].Type)
			{
				case ItemAtributes.ItemTypesEnum.Energetics:
					foodType = 1;
					break;
				case ItemAtributes.ItemTypesEnum.Trainings:
					foodType = 2;
					break;
			}

			itemScript.SetupItem(ItemListScript.Items[i].Image,
				ItemListScript.Items[i].Model,
				ItemListScript.Items[i].Name,
				ItemListScript.Items[i].Value,
				ItemListScript.Items[i].Price,
				ItemListScript.Items[i].Locked,
				foodType,
				ItemListScript.Items[i].ExclusiveItem,
				ItemListScript.Items[i].SpecialItem
			);
		}
	}

	/// <summary>
	/// Any id other than 1 hides all sub-tab panels and the bottom bar and uses the taller top bar.
	/// Id 1 restores the remembered sub-tab. Example: ShowSecondaryPanel(2), then
	/// ShowPrimaryPanel(0), then ShowPrimaryPanel(1) reopens secondary panel 2 with its label
	/// highlighted.
	/// </summary>
	public void ShowPrimaryPanel(int id)
	{
		UnselectTexts();
		for (int i = 0; i < PrimaryShopPanels.Length; i++)
		{
			PrimaryShopPanels[i].gameObject.SetActive(false);
		}

		SpecialItemsPanel.gameObject.SetActive(false);

		PrimaryShopPanels[id].gameObject.SetActive(true);
		if (id != 1)
		{
			for (int i = 0; i < SecondaryShopPanels.Length; i++)
			{
				SecondaryShopPanels[i].gameObject.SetActive(false);
			}

			ScrollRectContent.content = PrimaryShopPanels[id];
			BotBar.SetActive(false);
			TopBar.sizeDelta = new Vector2(TopBar.sizeDelta.x, HiddenBotBarHeight);
		}
		else
		{
			ScrollRectContent.content = SecondaryShopPanels[_subFoodSelected];
			Texts.SecondaryTexts[_subFoodSelected].color = SelectedColor;
			BotBar.SetActive(true);
			TopBar.sizeDelta = new Vector2(TopBar.sizeDelta.x, VisibleBotBarHeight);
			SecondaryShopPanels[_subFoodSelected].gameObject.SetActive(true);
		}

		QuestionMarkSpecialItemsPopup.SetActive(false);
		Texts.PrimaryTexts[id].color = SelectedColor;
	}

	/// <summary>
	/// Leaves primary panels and BotBar untouched and highlights primary label 1. It therefore
	/// assumes primary tab 1 is the one showing.
	/// </summary>
	public void ShowSecondaryPanel(int id)
	{
		UnselectTexts();
		for (int i = 0; i < SecondaryShopPanels.Length; i++)
		{
			SecondaryShopPanels[i].gameObject.SetActive(false);
		}

		SpecialItemsPanel.gameObject.SetActive(false);

		SecondaryShopPanels[id].gameObject.SetActive(true);
		Texts.PrimaryTexts[1].color = SelectedColor;
		Texts.SecondaryTexts[id].color = SelectedColor;
		ScrollRectContent.content = SecondaryShopPanels[id];
		QuestionMarkSpecialItemsPopup.SetActive(false);
		// Remembered so a later ShowPrimaryPanel(1) returns to this sub-tab.
		_subFoodSelected = id;
	}

	public void ShowSpecialItemsPanel()
	{
		// The explanation popup opens automatically only the first time. After that it opens
		// through ShowSpecialPanelPopup.
		if (User.SpecialItemsPopup == false)
		{
			PopUpSpecialItems.SetActive(true);
			User.SpecialItemsPopup = true;
		}

		UnselectTexts();
		BotBar.SetActive(false);
		QuestionMarkSpecialItemsPopup.SetActive(true);
		for (int i = 0; i < PrimaryShopPanels.Length; i++)
		{
			PrimaryShopPanels[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < SecondaryShopPanels.Length; i++)
		{
			SecondaryShopPanels[i].gameObject.SetActive(false);
		}

		SpecialItemsPanel.gameObject.SetActive(true);
		ScrollRectContent.content = SpecialItemsPanel;
		Texts.SpecialItemsText.color = SelectedColor;
	}

	public void ShowSpecialPanelPopup()
	{
		PopUpSpecialItems.SetActive(true);
	}

	public void BackButton()
	{
		EventManager.OnShopClose();
	}

	/// <summary>
	/// Tweens the panel's anchored position to (x, 0) over 0.5 seconds. Only a move to x = 0 makes
	/// the panel the scroll content, so a panel sliding away leaves the current content unchanged.
	/// </summary>
	public void MovePanel(RectTransform panel, float x)
	{
		if (x == 0)
		{
			ScrollRectContent.content = panel;
		}

		DOTween.To(() => panel.anchoredPosition, value => panel.anchoredPosition = value, new Vector2(x, 0), 0.5f)
			.SetEase(Ease.InOutSine);
	}
}
