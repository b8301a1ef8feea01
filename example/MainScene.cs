// The "Main Screen" scene: the pets and their zones, the items, popups, shop, options and tutorial.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds Main Screen's objects in an order the references need: each part is made before the
	/// parts that are handed it, and objects passed through Off start inactive.
	/// </summary>
	static void BuildMain()
	{
		// First: its Awake sets up a first launch before the others read the saved state.
		Add<FirstTimeController>("FirstTimeController");
		var cam = Camera();
		var light = Obj("Directional Light");
		var canvas = Obj("Canvas");

		// Popups (built first so that the other parts can point at them)
		var popups = Add<PopupsController>("Popups", canvas);
		// Every public GameObject field of PopupsController except BG gets a hidden child named
		// after the field, with its own ClosePopup button. A new GameObject field therefore gets a
		// popup with no change here, while fields of other types are skipped.
		popups.BG = Off(Obj("BG", popups.gameObject));
		foreach (var f in typeof(PopupsController).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name != "BG"))
		{
			var p = Off(Obj(f.Name, popups.gameObject));
			Btn("ClosePopup", p, popups.ClosePopup);
			f.SetValue(popups, p);
		}
		// These lines read CharacterUnlocked, NoItemsPopupGo and EnergitzerTime, which the loop
		// above has just set, so they must stay after it.
		popups.CharacterUnlockText = Label("CharacterUnlockText", popups.CharacterUnlocked);
		popups.CharacterUnlockPopupText = Label("CharacterUnlockPopupText", popups.CharacterUnlocked);
		popups.TraduceTextUnlockCharacter = Traduce(popups.CharacterUnlockPopupText, "CharacterUnlockedPopup");
		popups.NoItemsPopupText = Label("NoItemsPopupText", popups.NoItemsPopupGo);
		popups.EnergitzerTimeSetup = new PopupsController.EnergitzerTimeClass { Time = Label("EnergitzerTimeText", popups.EnergitzerTime) };
		popups.CharacterPanel = Add<CharacterPanelController>("CharacterPanel", canvas);
		Off(popups.CharacterPanel.gameObject);
		Btn("CurrencyButton", canvas, popups.CurrencyPopup);
		Btn("CharacterNameButton", canvas, popups.ShowHideCharacterNameInfo);
		// The lock popup sits under Popups but is no PopupsController field, so it is made here
		// without a close button and handed to the characters.
		var lockPopup = Off(Obj("CharacterLock", popups.gameObject));

		// The pets: one animator each, a model per level
		var chars = Add<CharactersController>("Characters");
		chars.MainCamera = cam;
		chars.CharacterLockStatus = new CharactersController.CharacterLockStatusClass { Popup = lockPopup, FirstLine = Label("LockFirstLine", lockPopup), SecondLine = Label("LockSecondLine", lockPopup) };
		chars.CharacterUnlockedText = popups.CharacterUnlockText;
		// Each pet starts hidden, with an Animator playing Idle and three hidden models, named
		// Hoggy1 to Hoggy3 for the first. CorrectSetupTrain below is built from this same array,
		// in this order.
		chars.Characters = new[] { "Hoggy", "Bouncy", "Koya", "Zoomie" }.Select(n =>
		{
			var pet = Off(Obj(n, chars.gameObject));
			var anim = pet.AddComponent<Animator>();
			anim.Play("Idle");
			return new CharactersController.CharacterClass { Parent = pet, AnimatorController = anim, Models = new[] { 1, 2, 3 }.Select(l => Off(Obj(n + l, pet))).ToArray() };
		}).ToArray();
		// LevelUp gives all four stats the same threshold: 50 for level 1, 100 for level 2.
		chars.LevelUpData = new[] { LevelUp(1, 50), LevelUp(2, 100) };
		chars.StarEmpty = Art("StarEmpty");
		chars.StarFilled = Art("StarFilled");
		var stars = Obj("Stars", canvas);
		chars.HungryStar = Add<Image>("HungryStar", stars);
		chars.EnergyStar = Add<Image>("EnergyStar", stars);
		chars.TrainingStar = Add<Image>("TrainingStar", stars);
		// Host input such as send or click finds this object as MinigameStar, the name given here,
		// not by the field's name.
		chars.MingameStar = Add<Image>("MinigameStar", stars);
		chars.CharacterMask = Off(Obj("CharacterMask", canvas));
		Add<AnimationController>("AnimationController").SleepingImg = Add<Image>("SleepingImg", canvas);
		Add<EatDropZone>("EatDropZone", canvas);
		var touch = Add<TouchController>("TouchArea", canvas);
		touch.TimeToMove = 0.5f;
		touch.DistanceToReach = 20;
		Add<StatusController>("Status", canvas);
		Add<LocalNotifications>("LocalNotifications");

		// Effects: flash, shadow, weights, star particles
		var flash = Add<Flash>("Flash", canvas);
		flash.Img = flash.gameObject.AddComponent<Image>();
		flash.T = flash.transform;
		flash.T.localScale = Vector3.zero;
		var shadow = Add<ShadowController>("Shadow");
		shadow.T = Obj("ShadowMesh", shadow.gameObject).transform;
		// Deep fills the nested settings classes of the new TSetup and any sound slots in them.
		shadow.TSetup = new ShadowController.TSetupClass();
		Deep(shadow.TSetup);
		// Mesh returns the object it was given, so the Weights component goes on that same object.
		Mesh(Obj("Weights")).AddComponent<Weights>();
		var particles = Add<StartParticlesController>("StarParticles");
		particles.Particles = new[] { Add<ParticleSystem>("Stars1", particles.gameObject), Add<ParticleSystem>("Stars2", particles.gameObject) };

		// The zones: a background and a panel each
		var zones = Add<UIZone>("Zones", canvas);
		// The index is cast to Character.Zone, so this list must follow that enum's order, with
		// Eat as 0 and Minigame as 4. The next line reads the containers back by the same indices.
		zones.Zones = new[] { "Eat", "Energizer", "Sleep", "Train", "Minigame" }.Select((z, i) => new UIZone.ZoneClass
		{
			Zone = (Character.Zone)i,
			BG = Off(Add<Image>(z + "BG", zones.gameObject).gameObject),
			Container = Off(Obj(z + "Panel", zones.gameObject))
		}).ToArray();
		GameObject eat = zones.Zones[0].Container, energizer = zones.Zones[1].Container, sleep = zones.Zones[2].Container, train = zones.Zones[3].Container, minigame = zones.Zones[4].Container;

		// Items: foods, energizers and trainings in their zones
		var items = Add<UIItemsController>("ItemsController", canvas);
		// The zones' catalogue. The shop builds a second one with Catalogue, so the two lists hold
		// separate entries, models and sprites.
		items.ItemListScript = Catalogue("ItemList", items.gameObject);
		items.ParentTrans = Rt("ItemModels", eat);
		items.ItemImage = Add<Image>("ItemImage", eat);
		items.ItemQuantityText = Label("ItemQuantity", eat);
		items.ItemPercentageText = Label("ItemPercentage", eat);
		// The arrows step the selection by -1 and +1; the energizer and training pairs below do
		// the same.
		items.LeftButton = Btn("ItemLeft", eat, () => items.SelectItem(-1));
		items.RightButton = Btn("ItemRight", eat, () => items.SelectItem(1));
		// The food icon is made with Training false; the training icon further down is the only
		// one with true.
		DragIcon("FoodIcon", eat, false);
		items.ParentEnergitzants = Rt("EnergizerModels", energizer);
		items.EnergitzantQuantityText = Label("EnergizerQuantity", energizer);
		items.EnergitzantPercentageText = Label("EnergizerPercentage", energizer);
		items.LeftButtonEnergitzant = Btn("EnergizerLeft", energizer, () => items.SelectEnergitzant(-1));
		items.RightButtonEnergitzant = Btn("EnergizerRight", energizer, () => items.SelectEnergitzant(1));
		Btn("UseEnergizer", energizer, items.ConsumeEnergitzant);
		var trainSetup = Obj("TrainItemSetup", train);
		items.TrainingImage = Add<Image>("TrainingImage", trainSetup);
		items.TrainingQuantityText = Label("TrainingQuantity", trainSetup);
		items.TrainingPercentageText = Label("TrainingPercentage", trainSetup);
		items.LeftButtonTraining = Btn("TrainingLeft", trainSetup, () => items.SelectTraining(-1));
		items.RightButtonTraining = Btn("TrainingRight", trainSetup, () => items.SelectTraining(1));
		items.TrainingButton = Btn("StartTrain", trainSetup, items.StartTrain);
		DragIcon("TrainIcon", trainSetup, true);
		items.NoItems = Art("NoItems");
		items.NoItemsGo = Off(Btn("NoItems", canvas, popups.NoItemsPopup).gameObject);
		items.ItemMask = Off(Obj("ItemMask", canvas));
		items.Particles = new[] { 1, 2, 3, 4 }.Select(i => Off(Obj("EnergizerParticles" + i, energizer))).ToArray();

		// Training: the exercise panel
		var training = Add<UITrainingController>("TrainingController", canvas);
		// One hidden exercise panel inside the train zone is shared by zones.TrainExercises and
		// training.TrainExerciseGo.
		var exercise = Off(Obj("TrainExercise", train));
		zones.TrainExercises = exercise;
		training.ItemController = items;
		training.TrainItemSetupGo = trainSetup;
		training.TrainExerciseGo = exercise;
		training.ExerciseImage = Add<Image>("ExerciseImage", exercise);
		training.ExerciseButton = Btn("DoExercise", exercise, training.DoExercise);
		training.SliderTrain = Add<Slider>("TrainSlider", exercise);
		training.ExercicesToDo = new[] { 1, 2, 3, 4, 5 }.Select(i => Add<Image>("Exercise" + i, exercise)).ToArray();
		training.TrainMasks = new[] { Off(Obj("TrainMask", train)) };
		// One setup per pet, each with a mask object named after the pet, HoggyMask for the first.
		// Only the first level setup has TreeArms positions; the second stays empty until Deep
		// runs.
		training.CorrectSetupTrain = chars.Characters.Select(c => new UITrainingController.CorrectSetupTrainClass
		{
			ParentMask = Obj(c.Parent.name + "Mask", train).transform,
			Character = c.Parent.transform,
			LevelSetup = new[]
			{
				new UITrainingController.CorrectSetupTrainClass.SubClass { TreeArms = new UITrainingController.CorrectSetupTrainClass.SubClass.SubSubClass { CharacterPosition = new Vector3(0, -150, 0), MaskPosition = new Vector3(0, 100, 0) } },
				new UITrainingController.CorrectSetupTrainClass.SubClass()
			}
		}).ToArray();
		// Deep keeps values already set, such as the TreeArms above, and only creates the nested
		// objects still null.
		foreach (var s in training.CorrectSetupTrain.SelectMany(c => c.LevelSetup))
			Deep(s);

		// Sleep and time
		var energy = Add<UIEnergyController>("EnergyController", canvas);
		energy.EnergyGainPerRefresh = 1;
		energy.LightTransform = light.transform;
		energy.RemainingTime = Label("RemainingTime", sleep);
		energy.UntilText = Label("UntilText", sleep);
		var time = Add<TimeController>("TimeController");
		time.Quantity = 1;
		time.ClockImage = Add<Image>("Clock", canvas);

		// Minigames zone
		var games = Add<UIMinigamesController>("Minigames", minigame);
		games.MinigameText = Label("MinigameText", minigame);
		games.TextMinigames = new UIMinigamesController.TextMinigamesClass { Hedgehog = "MinigameHoggy", Kangaroo = "MinigameBouncy", Koala = "MinigameKoya", Turtle = "MinigameZoomie" };
		Btn("PlayMinigame", minigame, games.PlayMinigame);
		Traduce(Label("MinigameTitle", minigame), "Minigames").KeysToChange = new[] { new TraduceText.KeyClass { Key = "SelectedName", Get = "XXX" } };

		// Coins fly to the currency icon
		var coins = Add<CoinController>("Coins", canvas);
		coins.ArrayLenght = 10;
		coins.ParentTransform = coins.transform;
		coins.ObjectiveTransform = Rt("CurrencyIcon", canvas);
		coins.Prefab = Prefab("Coin");
		// Coin and its Image go on the prefab itself. The cast to RectTransform needs Prefab to
		// give its objects one, as Rt needs of Obj.
		var coin = coins.Prefab.AddComponent<Coin>();
		coin.Image = coins.Prefab.AddComponent<Image>();
		coin.RT = (RectTransform)coin.transform;

		// Sound: three sources, a blank clip in every slot
		var sound = Add<SoundController>("SoundController");
		sound.ASAmbient = Add<AudioSource>("ASAmbient", sound.gameObject);
		sound.ASCharacter = Add<AudioSource>("ASCharacter", sound.gameObject);
		sound.ASUI = Add<AudioSource>("ASUI", sound.gameObject);
		// Deep skips the three AudioSource fields, since they are Unity objects. It puts a blank
		// clip, named after its field path, into each empty AudioClip slot of SoundController and
		// of its nested settings.
		Deep(sound);

		// Options
		var options = Add<OptionsController>("Options", canvas);
		Btn("OptionsButton", canvas, options.OpenCloseOptionPanel);
		var panel = Off(Obj("OptionPanel", canvas));
		options.OptionPanel = panel;
		options.OptionPanelRect = (RectTransform)panel.transform;
		options.OptionPanelRect.sizeDelta = new Vector2(600, 1000);
		options.OptionPanelRect.anchoredPosition = new Vector2(600, 0);
		Traduce(Label("OptionsTitle", panel), "Options", TraduceText.Types.ToUpper);
		options.SelectedCharacterColor = Color.white;
		// Unselected owners show in mid grey; the shop uses the same grey for its unselected tabs.
		options.UnselectedCharacterColor = new Color(0.5f, 0.5f, 0.5f, 1);
		options.OnSprite = Art("On");
		options.OffSprite = Art("Off");
		// Btn adds the Image before the Button, so GetComponent<Image> returns the toggle's own
		// image.
		options.SoundImage = Btn("SoundToggle", panel, options.OnOffSound).GetComponent<Image>();
		options.NotificationsImage = Btn("NotificationsToggle", panel, options.OnOffNotifications).GetComponent<Image>();
		Btn("SelfieButton", panel, options.TakeASelfie);
		Btn("IntroButton", panel, options.PlayIntro);
		options.Toggle = Off(Obj("DebugToggle", panel));
		var owners = Obj("OwnerSelectorPanel", panel);
		options.OwnerSelectorPanel = owners;
		// One sprite set per User.Languages value, named from the prefix and the value, so a
		// language X gives AcX, TiX and MelX.
		options.TrainersImgChange = new OptionsController.TrainersImgChangeClass
		{
			Languages = Enum.GetValues(typeof(User.Languages)).Cast<User.Languages>().Select(l => new OptionsController.TrainersImgChangeClass.Subclass { Lang = l, Ac = Art("Ac" + l), Ti = Art("Ti" + l), Mel = Art("Mel" + l) }).ToArray()
		};
		// Each owner button selects its index: Ac 0, Ti 1, Mel 2. Its Image is written by
		// reflection into the TrainersImgChangeClass field of the same name, so the three strings
		// must match those field names. The returned labels fill AcText, TiText and MelText in
		// order.
		var owner = new[] { "Ac", "Ti", "Mel" }.Select((n, i) =>
		{
			var b = Btn(n, owners, () => options.SelectOwner(i));
			typeof(OptionsController.TrainersImgChangeClass).GetField(n).SetValue(options.TrainersImgChange, b.GetComponent<Image>());
			return Label(n + "Text", b.gameObject);
		}).ToArray();
		options.AcText = owner[0];
		options.TiText = owner[1];
		options.MelText = owner[2];

		// Tutorial: part one's slides, then part two's screens
		var tutorial = Add<TutorialController>("Tutorial", canvas);
		var tutorialPanel = Off(Obj("TutorialPanel", canvas));
		tutorial.Parent = tutorialPanel;
		// The tutorial reuses the characters' star sprites and images and the training start
		// button, so it works on the very objects the main screen shows.
		tutorial.StarEmpty = chars.StarEmpty;
		tutorial.StarFilled = chars.StarFilled;
		tutorial.HungryStar = chars.HungryStar;
		tutorial.EnergyStar = chars.EnergyStar;
		tutorial.TrainingStar = chars.TrainingStar;
		tutorial.MingameStar = chars.MingameStar;
		tutorial.Training = items.TrainingButton;
		tutorial.MenuBlock = Off(Obj("MenuBlock", tutorialPanel));
		var partOne = Off(Obj("TutorialPartOne", tutorialPanel));
		// Part one has four texts and four sprites but only two images.
		tutorial.PartOne = new TutorialController.PartOneClass
		{
			Parent = partOne,
			Texts = new[] { "Tutorial1", "Tutorial2", "Tutorial3", "Tutorial4" },
			Sprts = new[] { Art("Tutorial1"), Art("Tutorial2"), Art("Tutorial3"), Art("Tutorial4") },
			Imgs = new[] { Add<Image>("TutorialImage1", partOne), Add<Image>("TutorialImage2", partOne) },
			T = Label("TutorialText", partOne)
		};
		Btn("TutorialNext", partOne, tutorial.PartOneChangeImg);
		var partTwo = Off(Obj("TutorialPartTwo", tutorialPanel));
		// Ten hidden screens, TutorialStep0 to TutorialStep9, each with a text translated under
		// its own key; only screen 1 has something to disable, its DragHint.
		tutorial.PartTwo = new TutorialController.PartTwoClass
		{
			Parent = partTwo,
			Screens = Enumerable.Range(0, 10).Select(i =>
			{
				var screen = Off(Obj("TutorialStep" + i, partTwo));
				Traduce(Label("TutorialStepText" + i, screen), "TutorialStep" + i);
				// The screens that no game event ends have a button that goes on.
				if (i == 4 || i == 5 || i == 7 || i == 8)
					Btn("TutorialOk", screen, EventManager.OnTutorialChangeScreen);
				return new TutorialController.ScreenClass { Parent = screen, GoToEnable = new GameObject[0], GoToDisable = i == 1 ? new[] { Obj("DragHint", screen) } : new GameObject[0] };
			}).ToArray()
		};

		// The shop: its own catalogue, tabs, panels per type, item prefabs and a back button
		var shop = Off(Obj("Shop", canvas));
		var shopCtl = shop.AddComponent<ShopController>();
		Btn("ShopButton", canvas, () => shop.SetActive(true));
		// BackButton runs before the shop is hidden, while its object is still active.
		Btn("ShopBack", shop, () =>
		{
			shopCtl.BackButton();
			shop.SetActive(false);
		});
		Traduce(Label("ShopTitle", shop), "Shop", TraduceText.Types.ToUpper);
		shopCtl.SelectedColor = Color.white;
		shopCtl.UnselectedColor = new Color(0.5f, 0.5f, 0.5f, 1);
		shopCtl.SpecialItemColorUnselected = new Color(1, 0.9f, 0, 1);
		shopCtl.ItemListScript = Catalogue("ShopItemList", shop);
		shopCtl.ItemPrefab = ShopItem("Item");
		shopCtl.SpecialItemPrefab = ShopItem("SpecialItem");
		shopCtl.TopBar = Rt("TopBar", shop);
		var botBar = Obj("BotBar", shop);
		shopCtl.BotBar = botBar;
		shopCtl.LimitBotRectTransform = Rt("LimitBot", shop);
		shopCtl.ContentPanelRectTransform = Rt("ContentPanel", shop);
		shopCtl.ScrollRectContent = Add<ScrollRect>("ScrollView", shop);
		var view = shopCtl.ScrollRectContent.gameObject;
		// Primary panels go Trainings, Foods, Energetics, matching the tab indices below. The
		// three secondary panels sit inside Foods, so the secondary tabs only switch food kinds.
		shopCtl.PrimaryShopPanels = new[] { Rt("TrainingsPanel", view), Rt("FoodsPanel", view), Rt("EnergeticsPanel", view) };
		shopCtl.SecondaryShopPanels = new[] { Rt("FruitsPanel", shopCtl.PrimaryShopPanels[1].gameObject), Rt("BugsPanel", shopCtl.PrimaryShopPanels[1].gameObject), Rt("PlantsPanel", shopCtl.PrimaryShopPanels[1].gameObject) };
		shopCtl.SpecialItemsPanel = Rt("SpecialItemsPanel", view);
		// Everything but Foods and its Fruits panel is hidden, so the shop opens on Foods with
		// Fruits showing.
		foreach (var p in new[] { shopCtl.PrimaryShopPanels[0], shopCtl.PrimaryShopPanels[2], shopCtl.SecondaryShopPanels[1], shopCtl.SecondaryShopPanels[2], shopCtl.SpecialItemsPanel })
			Off(p.gameObject);
		// Each tab's lambda captures its own index from Select, so the Foods tab calls
		// ShowPrimaryPanel(1); its label is FoodsText under FoodsTab.
		shopCtl.Texts = new ShopController.TextsClass
		{
			PrimaryTexts = new[] { "Trainings", "Foods", "Energetics" }.Select((n, i) => Label(n + "Text", Btn(n + "Tab", shop, () => shopCtl.ShowPrimaryPanel(i)).gameObject)).ToArray(),
			SecondaryTexts = new[] { "Fruits", "Bugs", "Plants" }.Select((n, i) => Label(n + "Text", Btn(n + "Tab", botBar, () => shopCtl.ShowSecondaryPanel(i)).gameObject)).ToArray()
		};
		shopCtl.SpecialItemsButtonShop = Off(Btn("SpecialTab", shop, shopCtl.ShowSpecialItemsPanel).gameObject);
		// SpecialItemsText is set only now, after Texts is assigned, because the special tab does
		// not exist when the initializer runs.
		shopCtl.Texts.SpecialItemsText = Label("SpecialText", shopCtl.SpecialItemsButtonShop);
		shopCtl.QuestionMarkSpecialItemsPopup = Off(Btn("QuestionMark", shop, shopCtl.ShowSpecialPanelPopup).gameObject);
		shopCtl.PopUpSpecialItems = Off(Obj("PopUpSpecialItems", shop));
		Btn("ClosePopUpSpecialItems", shopCtl.PopUpSpecialItems, () => shopCtl.PopUpSpecialItems.SetActive(false));

		// A stand-alone energizer card
		var energetic = Add<EnergeticItem>("EnergeticItem", canvas);
		energetic.ItemImage = Add<Image>("EnergeticImage", energetic.gameObject);
		energetic.LockImage = Add<Image>("EnergeticLock", energetic.gameObject);
		energetic.ItemName = Label("EnergeticName", energetic.gameObject);
		energetic.ItemValue = Label("EnergeticValue", energetic.gameObject);
		energetic.ItemPrice = Label("EnergeticPrice", energetic.gameObject);
		energetic.BuyButton = Add<Button>("EnergeticBuyButton", energetic.gameObject);
		energetic.BuyText = Label("EnergeticBuyText", energetic.BuyButton.gameObject);

		// The QR panel: scanner, its popup with the message
		var qr = Add<ManagerQR>("QRPanel", canvas);
		Btn("ScanButton", qr.gameObject, qr.InitScanning);
		// The QR popup sits under Popups without being a PopupsController field, so it gets no
		// ClosePopup button from the loop and closes through QRClose instead.
		qr.popup = Off(Obj("QRPopup", popups.gameObject));
		qr.frase = Label("QRText", qr.popup);
		Btn("QRClose", qr.popup, qr.ClosePopup);
	}

	/// <summary>
	/// Returns go so that a new object can be hidden where it is made, as in Off(Obj(...)).
	/// </summary>
	static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static RectTransform Rt(string name, GameObject parent)
	{
		// The cast throws unless Obj gives the new object a RectTransform.
		return (RectTransform)Obj(name, parent).transform;
	}

	/// <summary>
	/// Adds the translation component to the label's own object; the type defaults to None, and
	/// callers pass ToUpper for titles.
	/// </summary>
	static TraduceText Traduce(TMP_Text text, string key, TraduceText.Types type = TraduceText.Types.None)
	{
		var t = text.gameObject.AddComponent<TraduceText>();
		t.TextToTraduce = key;
		t.Type = type;
		return t;
	}

	/// <summary>
	/// A blank 64 by 64 sprite with its pivot at the corner; only its name tells the art apart, as
	/// On and Off do for the options toggles.
	/// </summary>
	static Sprite Art(string name)
	{
		var s = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), Vector2.zero);
		s.name = name;
		return s;
	}

	// A blank mesh with a blank material on go.
	static GameObject Mesh(GameObject go)
	{
		// Each call makes a new material named after the object, so no two objects share one.
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = go.name };
		return go;
	}

	static AudioClip Clip(string name)
	{
		return AudioClip.Create(name, 1);
	}

	// A food or training icon that the player drags up to use it.
	static void DragIcon(string name, GameObject parent, bool training)
	{
		// The Image, a CanvasGroup and the drag handler all go on one new object; Training is true
		// only for the training icon.
		var go = Obj(name, parent);
		go.AddComponent<Image>();
		go.AddComponent<CanvasGroup>();
		go.AddComponent<ConsumibleDragHandeler>().Training = training;
	}

	static CharactersController.ToLevelUpClass LevelUp(int level, int percentage)
	{
		return new CharactersController.ToLevelUpClass { Level = level, EatPercentage = percentage, MinigamePercentage = percentage, SleepPercentage = percentage, TrainPercentage = percentage };
	}

	// The item catalogue.
	static ItemList Catalogue(string name, GameObject parent)
	{
		// Ten entries, each with a new model and sprite, so each catalogue has objects of its own.
		// Foods of all kinds, trainings and energizers share one list and are told apart by Type.
		var list = Add<ItemList>(name, parent);
		list.Items = new List<ItemAtributes>
		{
			Entry("Guanaban", ItemAtributes.ItemTypesEnum.Fruits, 10, 10),
			Entry("Ketungo", ItemAtributes.ItemTypesEnum.Bugs, 15, 15),
			Entry("Kumewa", ItemAtributes.ItemTypesEnum.Fruits, 50, 0, "3333"),
			Entry("Pitaya", ItemAtributes.ItemTypesEnum.Plants, 30, 0, "4444", special: false),
			Entry("Push Ups", ItemAtributes.ItemTypesEnum.Trainings, 25, 20),
			Entry("Tree Arms", ItemAtributes.ItemTypesEnum.Trainings, 25, 20, train: ItemAtributes.TrainTypeEnum.TreeArms),
			Entry("Squats", ItemAtributes.ItemTypesEnum.Trainings, 25, 20, train: ItemAtributes.TrainTypeEnum.Squats),
			Entry("Break Dance", ItemAtributes.ItemTypesEnum.Trainings, 50, 0, "1111", ItemAtributes.TrainTypeEnum.BreakDance),
			Entry("Ultraelement", ItemAtributes.ItemTypesEnum.Energetics, 20, 30),
			Entry("Súper Ultraelement", ItemAtributes.ItemTypesEnum.Energetics, 50, 0, "2222")
		};
		return list;
	}

	/// <summary>
	/// An entry is Locked exactly when it has a code, and special only if special is also left
	/// true. Pitaya is locked but not special; Guanaban is neither and gets the empty code. Items
	/// without a train argument take PushUps2H, the foods and energizers included. The model is a
	/// blank mesh prefab named with Model appended, such as GuanabanModel.
	/// </summary>
	static ItemAtributes Entry(string name, ItemAtributes.ItemTypesEnum type, int value, int price, string code = null, ItemAtributes.TrainTypeEnum train = ItemAtributes.TrainTypeEnum.PushUps2H, bool special = true)
	{
		var model = Mesh(Prefab(name + "Model"));
		return new ItemAtributes { Name = name, Type = type, Value = value, Price = price, TrainType = train, Image = Art(name), Model = model, Locked = code != null, SpecialItem = code != null && special, Code = code ?? "" };
	}

	// A shop card: the Item component with its model place, texts, images and buy button.
	static GameObject ShopItem(string name)
	{
		// Both the Item and SpecialItem prefabs come from this one method. The background image is
		// on the root, lock and light background start hidden, and the buy text sits under the buy
		// button.
		var go = Prefab(name);
		var item = go.AddComponent<Item>();
		item.BG = go.AddComponent<Image>();
		item.ModelPos = Rt("ModelPos", go);
		item.ItemImage = Add<Image>("ItemImage", go);
		item.LockGo = Off(Obj("Lock", go));
		item.LightBG = Off(Obj("LightBG", go));
		item.ItemName = Label("ItemName", go);
		item.ItemValue = Label("ItemValue", go);
		item.ItemPrice = Label("ItemPrice", go);
		item.BuyButton = Add<Button>("BuyButton", go);
		item.BuyText = Label("BuyText", item.BuyButton.gameObject);
		item.StandardBG = Art("StandardBG");
		item.ExclusiveBG = Art("ExclusiveBG");
		return go;
	}

	// Fills the nested settings objects that FillBlanks leaves empty, with a blank clip in every sound slot.
	static void Deep(object o, string path = "")
	{
		// Walks only public instance fields. An empty AudioClip slot gets a blank clip named by
		// its field path, such as Outer.Inner for field Inner inside field Outer. A class field
		// that is not a Unity object, is marked Serializable and has a parameterless constructor
		// keeps its value or gets a new instance, and is then walked in turn. Strings and arrays
		// lack that constructor and are left alone.
		foreach (var f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType;
			if (t == typeof(AudioClip) && f.GetValue(o) == null)
				f.SetValue(o, Clip(path + f.Name));
			else if (t.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.GetCustomAttribute<SerializableAttribute>() != null && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object v = f.GetValue(o) ?? Activator.CreateInstance(t);
				f.SetValue(o, v);
				Deep(v, path + f.Name + ".");
			}
		}
	}
}
