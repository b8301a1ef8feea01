// The scenes other than Main Screen: the start and loading screens, the code scan screen, the four
// minigames, the selfie, the intro video and the developers' test scene.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	// "Start" (scene 0): the loading screen that loads Main Screen, counting the time on its text.
	static void BuildStart()
	{
		var loading = Add<Loading>("Loading");
		loading.LoadText = Label("LoadText", loading.gameObject);
	}

	// "Loading": goes on to the scene that LoadLevel.Load asked for, a spinner turning meanwhile.
	static void BuildLoading()
	{
		Add<LoadingController>("LoadingController").InitSceneName = "Main Screen";
		Add<LoadingGifController>("LoadingGif", Obj("Canvas"));
	}

	// "ScanUnlock": the back button (also the Escape key) returns to Main Screen.
	static void BuildScanUnlock()
	{
		var back = Add<BackButton>("BackButton", Obj("Canvas"));
		Btn(back.gameObject, back.Back);
	}

	// "MinigameZoomi": the archer (Player) shoots ten arrows at targets; two taps per arrow.
	static void BuildZoomi()
	{
		var ui = MinigameUI("Zoomi");
		var player = Obj("Zoomi", null, "Player");
		var zoomi = player.AddComponent<ZoomiController>();
		zoomi.model = Models(player);
		zoomi.canim = player.AddComponent<Animator>();
		zoomi.popupFinish = ui.finish;
		zoomi.textActios = ui.score;
		zoomi.textPuas = Label("Arrows", ui.canvas, "10");
		zoomi.bPower = Add<Image>("PowerBar", ui.canvas);
		zoomi.verBar = Add<Image>("PowerLevel", zoomi.bPower.gameObject);
		zoomi.bDirection = Add<Image>("DirectionBar", ui.canvas);
		zoomi.horArrow = Add<Image>("DirectionArrow", zoomi.bDirection.gameObject);
		// The arrow flies with a rigidbody and shows the points it scores where it hits.
		zoomi.arrowPrefab = Prefab("Arrow");
		zoomi.arrowPrefab.AddComponent<Rigidbody>();
		zoomi.arrowPrefab.AddComponent<CapsuleCollider>();
		var score = Prefab("ScoreText");
		score.AddComponent<TextMeshPro>();
		score.AddComponent<TextScore>();
		zoomi.arrowPrefab.AddComponent<Arrow>().pScore = score;
		// A target comes at one of the positions; at level 3 the one hanging from the swinging liana.
		var targets = player.AddComponent<TargetsController>();
		targets.pTarget = Target(Prefab("Target"));
		targets.parent = Obj("Targets");
		targets.positions = new[] { new Vector3(-3, 2, 20), new Vector3(0, 3, 20), new Vector3(3, 2, 20) };
		targets.liana = Obj("Liana");
		targets.liana.AddComponent<MovableTarget>();
		targets.liana.SetActive(false);
		Target(Obj("Target", targets.liana));
	}

	// A target (tagged Target) with its red, white and blue rings, each tagged Target and hit by name.
	static GameObject Target(GameObject target)
	{
		target.tag = "Target";
		target.AddComponent<NormalTarget>();
		foreach (var ring in new[] { "red", "white", "blue" })
			Obj(ring, target, "Target").AddComponent<BoxCollider>();
		return target;
	}

	// "MinigameKika": the pet (Player) jumps over the rocks that roll at it; three hits end the game.
	static void BuildKika()
	{
		var ui = MinigameUI("Kika");
		var kika = Add<KikaController>("Kika", null, "Player");
		kika.model = Models(kika.gameObject);
		kika.anim = kika.gameObject.AddComponent<Animator>();
		kika.popupFinish = ui.finish;
		kika.textActios = ui.score;
		kika.textLives = Label("Lives", ui.canvas, "3");
		kika.pExplosion = Prefab("Explosion");
		kika.sounds = Many<AudioClip>("Jump", 3);
		Btn("JumpButton", ui.canvas, kika.SingleJump);
		Btn("DoubleJumpButton", ui.canvas, kika.DoubleJump);
		Add<BoxCollider>("Floor", null, "Floor").transform.localPosition = new Vector3(0, -1, 0);
		// The spawner rolls rocks in patterns: the first two kinds on one side, the last two on the other.
		var spawner = Add<FallSpawner>("Spawner");
		spawner.transform.localPosition = new Vector3(0, 1, 15);
		Loop(spawner.gameObject, "Rolling");
		spawner.obstacles = Enumerable.Range(0, 4).Select(Rock).ToArray();
	}

	// A rock (a trigger) that tumbles about its axis and shows one of its looks in one of its materials.
	// It glides without gravity: the stand-in's physics has no floor for it to roll on.
	static GameObject Rock(int kind)
	{
		var rock = Prefab("Rock");
		rock.AddComponent<Rigidbody>().useGravity = false;
		rock.AddComponent<BoxCollider>().isTrigger = true;
		rock.AddComponent<RotatePedrolo>().eje = kind / 2;
		rock.AddComponent<AutoDestroyObj>();
		var looks = rock.AddComponent<Pedrolin>();
		looks.materials = Many<Material>("Rock", 5);
		var angry = Obj("PedroloEnfadado", rock);
		angry.AddComponent<SkinnedMeshRenderer>();
		var plain = Obj("Pedrolo", rock);
		plain.AddComponent<MeshRenderer>();
		looks.objs = new[] { angry, plain };
		foreach (var look in looks.objs)
			look.SetActive(false);
		return rock;
	}

	// "MinigameOalatu": the koala kicks one of the buttons Pulsa1-Pulsa10 (tagged Pulsador); tap it in time.
	static void BuildOalatu()
	{
		var ui = MinigameUI("Oalatu");
		var koala = Add<ControlPulsadores>("Oalatu", null, "Player");
		koala.model = Models(koala.gameObject);
		koala.anim = koala.gameObject.AddComponent<Animator>();
		koala.popupFinish = ui.finish;
		koala.textActios = ui.score;
		koala.textLifes = Label("Lives", ui.canvas, "3");
		koala.marimba = Many<AudioClip>("Marimba", 10);
		koala.pPushStars = Prefab("PushStars");
		Pulsadores();
	}

	// The ten buttons Pulsa1-Pulsa10 (tagged Pulsador) that a tap hits, each lighting its own material.
	static void Pulsadores()
	{
		var all = Obj("Pulsadores");
		for (int i = 1; i <= 10; i++)
		{
			var p = Obj("Pulsa" + i, all, "Pulsador");
			p.transform.localPosition = new Vector3(i - 5.5f, 0, 0);
			p.AddComponent<MeshRenderer>();
			p.AddComponent<BoxCollider>();
		}
	}

	// "MinigameFiuuu": the pet (Player) falls between walls, steered by tilting; mines (Mina) and
	// jellyfish (Medusa) cost a life each.
	static void BuildFiuuu()
	{
		var ui = MinigameUI("Fiuuu");
		var fiuuu = Obj("Fiuuu", null, "Player");
		fiuuu.AddComponent<Rigidbody>().useGravity = false;
		fiuuu.AddComponent<BoxCollider>();
		Loop(fiuuu, "Wind");
		var control = fiuuu.AddComponent<ControlFiuuu>();
		control.model = Models(fiuuu);
		control.popupFinish = ui.finish;
		control.textActios = ui.score;
		control.textLives = Label("Lives", ui.canvas, "3");
		control.textMeters = Label("Meters", ui.canvas, "0");
		// Obstacles drop from above the screen: a mine, or a jellyfish.
		var spawner = Add<ObstacleSpawner>("Spawner");
		spawner.transform.localPosition = new Vector3(0, 6, 0);
		var mine = Obstacle("Mina");
		var bomb = mine.AddComponent<BombMine>();
		bomb.materials = Many<Material>("Mina", 3);
		bomb.pExplosion = Prefab("Explosion");
		var medusa = Obstacle("Medusa");
		medusa.AddComponent<Medusa>().pElectric = Prefab("Electric");
		spawner.obstacles1 = new[] { mine, medusa };
		spawner.obstacles2 = new[] { mine, medusa };
		spawner.obstacles3 = new[] { mine, medusa, medusa };
		// The side walls (two colliders at the screen's edges) and backgrounds scroll up past the pet.
		var walls = Add<ScrollParallax>("Walls");
		walls.gameObject.AddComponent<BoxCollider>();
		walls.gameObject.AddComponent<BoxCollider>();
		walls.left = new[] { Obj("WallLeft1", walls.gameObject), Obj("WallLeft2", walls.gameObject) };
		walls.right = new[] { Obj("WallRight1", walls.gameObject), Obj("WallRight2", walls.gameObject) };
		walls.backgrounds = Enumerable.Range(1, 4).Select(i => Obj("Background" + i, walls.gameObject)).ToArray();
	}

	// A falling obstacle prefab tagged and named name: a trigger, removed when it leaves the screen. A
	// light body without gravity, it sinks at the speed that the spawner's push gives it.
	static GameObject Obstacle(string name)
	{
		var o = Prefab(name);
		o.tag = name;
		var body = o.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.mass = 0.0001f;
		o.AddComponent<BoxCollider>().isTrigger = true;
		o.AddComponent<MeshRenderer>();
		o.AddComponent<AutoDestroyObj>();
		return o;
	}

	// What every minigame has: the camera, the music, the visit sent to analytics, the pause button
	// and popup, the finish popup with its score, and the debug menu (restart, back).
	static (GameObject canvas, GameObject finish, TextMeshProUGUI score) MinigameUI(string game)
	{
		Camera();
		var music = Loop(Obj("Music"), game + "Music");
		music.volume = 0;
		music.gameObject.AddComponent<MinigameMusic>();
		Add<GoogleAnalyticsMinigame>("Analytics").minigame_name = game;
		var canvas = Obj("Canvas");
		var popups = Obj("Popups", canvas);
		var pause = Add<PopupPause>("PopupPause", popups);
		pause.popupPause = pause.gameObject;
		pause.gameObject.SetActive(false);
		Btn("PauseButton", canvas, pause.ShowPopupPause);
		Btn("Resume", pause.gameObject, pause.HidePopupPause);
		Btn("PauseRestart", pause.gameObject, pause.Restart);
		Btn("PauseExit", pause.gameObject, pause.Exit);
		var finish = Add<PopupFinish>("PopupFinish", popups);
		finish.gameObject.SetActive(false);
		Btn("FinishRestart", finish.gameObject, finish.Restart);
		Btn("FinishExit", finish.gameObject, finish.Exit);
		var menu = Add<ZoomiMenuTempController>("DebugMenu", canvas);
		Btn("DebugRestart", menu.gameObject, menu.Restart);
		Btn("DebugBack", menu.gameObject, menu.Back);
		return (canvas, finish.gameObject, Label("FinishScore", finish.gameObject));
	}

	// "TakeASelfie": the camera is asked for a photo shown on Photo; the Canvas holds the buttons and popups.
	static void BuildSelfie()
	{
		Add<MeshRenderer>("Photo");
		var canvas = Obj("Canvas");
		var selfie = Add<CreateManagement>("CreateManagement");
		var popups = Obj("Popups", canvas);
		selfie.popupFinish = Obj("PopupSaved", popups);
		selfie.popupTutorial = Obj("PopupInfo", popups);
		selfie.popupFinish.SetActive(false);
		selfie.popupTutorial.SetActive(false);
		selfie.bCapture = Btn("Capture", canvas, selfie.Save).gameObject;
		Btn("Share", canvas, selfie.TakeScreenshot);
		Btn("Back", canvas, selfie.Back);
		Btn("Info", canvas, selfie.ShowPopupInfo);
		Btn("CloseInfo", selfie.popupTutorial, selfie.HidePopupInfo);
		Btn("ClosePopup", selfie.popupFinish, selfie.HidePopup);
	}

	// "PlayIntro": plays the intro video, then goes to Main Screen.
	static void BuildIntro()
	{
		Add<VideoController>("Video");
	}

	// "Test": the developers' tools.
	static void BuildTest()
	{
		// The camera with the screenshot tool (W, S, Z, Space), into the project's screenshots folder.
		Camera().gameObject.AddComponent<Screenshot>();
		System.IO.Directory.CreateDirectory(Application.dataPath + "/screenshots");
		var canvas = Obj("Canvas");
		// The menu that jumps to each scene.
		var menu = Add<TestMenu>("TestMenu", canvas);
		Btn("Minigame1", menu.gameObject, menu.ClickMinigame1);
		Btn("Minigame2", menu.gameObject, menu.ClickMinigame2);
		Btn("Minigame3", menu.gameObject, menu.ClickMinigame3);
		Btn("Minigame4", menu.gameObject, menu.ClickMinigame4);
		Btn("Vuforia", menu.gameObject, menu.ClickVuforia);
		Btn("Hanimonz", menu.gameObject, menu.ClickHanimonz);
		// The immediate-mode screens: two with a Back button to scene 0, one that starts the QR reader.
		Add<S1GUI>("S1GUI");
		Add<S2GUI>("S2GUI");
		Add<QRGUI>("QRGUI");
		// The device camera shown on a quad, and its photo button.
		var cam = Add<TestCam>("TestCam");
		cam.renderer = Add<MeshRenderer>("CamView", cam.gameObject);
		Btn("TakePhoto", canvas, cam.TakePhoto);
		// The panel that the test button shows and hides, with the frame recorder's camera.
		var panel = Add<TestPanel>("TestPanel", canvas);
		panel.TestPanelGO = Obj("DevPanel", canvas);
		panel.TestPanelGO.SetActive(false);
		Btn("TestPanelButton", canvas, panel.ShowHide);
		// It records every frame between two Space presses, into the folder of the player's language.
		var render = Add<Camera>("RenderCamera", panel.TestPanelGO).gameObject.AddComponent<Render_axel>();
		render.Path = Application.dataPath;
		render.Video = true;
		render.SaveOnLanguageSubFolder = true;
		foreach (var lang in System.Enum.GetNames(typeof(User.Languages)))
			System.IO.Directory.CreateDirectory(Application.dataPath + "/" + lang);
		// A button (and the Escape key) back to Main Screen.
		var back = Obj("MainButton", canvas).AddComponent<LoadSceneOnClick>();
		back.LevelDestination = "Main Screen";
		back.BackButton = true;
		// Simon says with its ten buttons.
		Add<ControlPulsadoresSimon>("Simon");
		Pulsadores();
		// The model viewer (N shows the next), and a model that logs its position.
		var models = Add<TestModels>("TestModels");
		models.Models = Enumerable.Range(1, 3).Select(i => Obj("TestModel" + i, models.gameObject)).ToArray();
		models.Models[1].SetActive(false);
		models.Models[2].SetActive(false);
		var model = Add<TestModel>("TestModel");
		model.Model = Obj("Model", model.gameObject);
		// The screen size readout and a flag light.
		Add<TextMeshProUGUI>("SizeScreen", canvas).gameObject.AddComponent<SizeScreen>();
		Add<Image>("OnActionCode", canvas).gameObject.AddComponent<OnActionCode>().OnAction = true;
		// A click adds a character to the Container; a dragable item and a drop zone.
		var click = Add<Image>("ClickObject", canvas).gameObject.AddComponent<ClickObject>();
		click.pCharacter = Prefab("Character");
		click.pCharacter.AddComponent<SpriteRenderer>();
		click.sprite = (Sprite)Blank(typeof(Sprite), "CharacterSprite");
		Obj("Container", canvas);
		Add<Image>("Dragable", canvas).gameObject.AddComponent<DragableHandler>();
		Add<Image>("DropZone", canvas).gameObject.AddComponent<EatDropZone>();
		// A spinning logo and a moon turning round its planet.
		Add<Image>("Logo", canvas).gameObject.AddComponent<Rotate>();
		var moon = Add<RotateAround>("Moon");
		moon.transform.localPosition = new Vector3(2, 0, 0);
		moon.Target = Obj("Planet").transform;
	}

	// A looping sound that plays from the start, as the games' music and noises do.
	static AudioSource Loop(GameObject go, string clip)
	{
		var sound = go.AddComponent<AudioSource>();
		sound.clip = (AudioClip)Blank(typeof(AudioClip), clip);
		sound.loop = true;
		return sound;
	}

	// The main camera (tagged MainCamera).
	static Camera Camera()
	{
		return Add<Camera>("Main Camera", null, "MainCamera");
	}

	// A TextMesh Pro text under parent.
	static TextMeshProUGUI Label(string name, GameObject parent, string text = "")
	{
		var label = Add<TextMeshProUGUI>(name, parent);
		label.text = text;
		return label;
	}

	// A new button under parent whose onClick calls call.
	static Button Btn(string name, GameObject parent, UnityAction call)
	{
		return Btn(Obj(name, parent), call);
	}

	// Makes go a button whose onClick calls call.
	static Button Btn(GameObject go, UnityAction call)
	{
		go.AddComponent<Image>();
		var button = go.AddComponent<Button>();
		button.onClick.AddListener(call);
		return button;
	}

	// The pet's model for each of its three levels, hidden until the controller shows the level's one.
	static GameObject[] Models(GameObject parent)
	{
		var models = Enumerable.Range(1, 3).Select(i => Obj("Model" + i, parent)).ToArray();
		foreach (var m in models)
			m.SetActive(false);
		return models;
	}

	// n blank assets of type T (clips, materials) named name1..name<n>.
	static T[] Many<T>(string name, int n)
	{
		return Enumerable.Range(1, n).Select(i => (T)Blank(typeof(T), name + i)).ToArray();
	}
}
