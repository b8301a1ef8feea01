/*
 * Drives the options panel, tutorial, languages, scene flow, intro video, selfie, reminders and
 * the developers' tools through Start/Do script lines. It checks the loaded scene, the shown
 * texts, the logged lines and the files written. File checks start with Fresh, so File.Exists
 * afterwards can only come from the run; Lines reads the values that `call` lines printed, so a
 * Clear before it limits it to what came after. Tests that change the static Screen.dpi put it
 * back in finally.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs O1-O10 (options, tutorial, language, scene flow, intro, selfie, notifications, the developers'
// tools) through the example, then the rules they rest on.
public class OtherTests : Play
{
	/// <summary>
	/// Deletes any leftover dir/file and returns the path, so a later File.Exists proves the file
	/// was written by this run.
	/// </summary>
	static string Fresh(string dir, string file)
	{
		string path = Path.Combine(dir, file);
		if (File.Exists(path))
			File.Delete(path);
		return path;
	}

	static void At(string scene)
	{
		// Application.loadedLevelName still names Loading until a wait lets the target scene load
		// (see O4).
		Assert.Equal(scene, Application.loadedLevelName);
	}

	// The results printed by the `call` lines of the method named in prefix.
	string[] Lines(string prefix)
	{
		// E.g. the prefix "LanguageManager.GetText = " turns the line "LanguageManager.GetText =
		// Optionen" into "Optionen"; lines without the prefix are dropped.
		return Output.Split('\n').Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length).Trim()).ToArray();
	}

	[Fact]
	public void O1OptionsPanelTogglesOwnersAndScenes()
	{
		// The 0.6 s lets the panel open.
		Start("Main Screen", "click OptionsButton", "wait 0.6");
		Assert.Contains("OptionsTitle: OPTIONS", Shown());
		// One click each turns sound off, turns notifications on and picks Ti as the owner (Owner
		// 1).
		Do("click SoundToggle", "click NotificationsToggle", "click Ti");
		Assert.False(User.Sound);
		Assert.True(User.Notifications);
		Assert.Equal(1, User.Owner);
		// The chosen owner's text turns white and the other owner's does not.
		Assert.Equal(Color.white, GameObject.Find("TiText").GetComponent<TMPro.TMP_Text>().color);
		Assert.NotEqual(Color.white, GameObject.Find("AcText").GetComponent<TMPro.TMP_Text>().color);
		// Searches Engine.Objects by name with no filter on active; the sprite name is kept as it
		// is spelled.
		Assert.Equal("TiSpanihs", Engine.Objects.First(g => g.name == "ExerciseImage").GetComponent<Image>().sprite.name);
		// A second click closes the panel.
		Do("click OptionsButton", "wait 0.6");
		Assert.DoesNotContain("OptionsTitle", Shown());
		// The selfie button opens TakeASelfie, and the intro button loads PlayIntro.
		Do("click OptionsButton", "click SelfieButton", "wait 0.1");
		At("TakeASelfie");
		Start("Main Screen", "click OptionsButton", "click IntroButton", "wait 0.1");
		Assert.Contains("Scene loaded: PlayIntro", Output);
	}

	[Fact]
	public void O2TutorialRunsOnTheGamesEventsToTheEnd()
	{
		// The tutorial starts on its own on Main Screen; four Next clicks pass its first screens.
		Start("Main Screen", "wait 1");
		for (int i = 0; i < 4; i++)
			Do("click TutorialNext");
		// Each caress takes the animator through Caress and back to Idle; after three, the
		// tutorial has given one Guanaban and one Push Ups.
		for (int i = 0; i < 3; i++)
			Do("call EventManager.Anim.OnCaressFaceLeft", "anim Characters Caress", "wait 0.6", "anim Characters Idle", "wait 0.5");
		Assert.Equal(1, User.Item.GetItem("Guanaban"));
		Assert.Equal(1, User.Item.GetItem("Push Ups"));
		// Feeding, with the Eat animation, moves the pet into TrainZone.
		Do("drag FoodIcon 0 200", "wait 2", "anim Characters Eat", "wait 0.5", "anim Characters Idle", "wait 2");
		Assert.Equal(Character.Zone.TrainZone, Character.Selected.CurrentZoneEnum);
		Do("wait 5", "click StartTrain", "wait 2", "anim Characters Waiting", "wait 1");
		// Five exercises, each going Training then Waiting, reach step text 4.
		for (int i = 0; i < 5; i++)
			Do("click DoExercise", "anim Characters Training", "wait 0.5", "anim Characters Waiting", "wait 1.6");
		Assert.Contains("TutorialStepText4", Shown());
		// The Ok clicks, with the waits between them, bring TutorialDone.
		Do("click TutorialOk", "click TutorialOk", "wait 5.1", "click TutorialOk", "click TutorialOk", "wait 3.6");
		Assert.True(User.TutorialDone);
	}

	[Fact]
	public void O3LanguageTranslatesTheScreenTexts()
	{
		// After LoadLanguage 4, the options and minigame texts are in Spanish; the zone change
		// fills in the minigame texts.
		Start("Main Screen", "call LanguageManager.LoadLanguage 4", "click OptionsButton", "call EventManager.OnZoneChange MinigameZone", "wait 1");
		string shown = Shown();
		Assert.Contains("OptionsTitle: OPCIONES", shown);
		Assert.Contains("MinigameTitle: Juega con Hoggy", shown);
		Assert.Contains("MinigameText: Dispara flechas a las dianas.", shown);
	}

	[Fact]
	public void HiddenCodeSequenceTogglesTheDebugToggle()
	{
		// A single toggle click does not count: Code1 stays 0.
		Start("Main Screen", "click OptionsButton", "click SoundToggle");
		Assert.Equal(0, User.Code1);
		// The sequence: six Options clicks, five sound and five notification toggles, Ac three
		// times, Ti twice, Mel, then six Options clicks, and only the sixth of these sets Code2.
		for (int i = 0; i < 6; i++)
			Do("click OptionsButton");
		for (int i = 0; i < 5; i++)
			Do("click SoundToggle");
		for (int i = 0; i < 5; i++)
			Do("click NotificationsToggle");
		Do("click Ac", "click Ac", "click Ac", "click Ti", "click Ti", "click Mel");
		Do("click OptionsButton", "click OptionsButton", "click OptionsButton", "click OptionsButton", "click OptionsButton");
		Assert.False(User.Code2);
		Do("click OptionsButton");
		Assert.True(User.Code2);
		// With Code2 set, the DebugToggle appears.
		Assert.NotNull(GameObject.Find("DebugToggle"));
	}

	[Fact]
	public void TutorialScreensStepByTheirOwnTimes()
	{
		Start("Main Screen", "wait 1");
		for (int i = 0; i < 4; i++)
			Do("click TutorialNext");
		// Two screen changes in a row: the pet is in EatZone 0.4 s later and in TrainZone 0.2 s
		// after that, so each screen keeps its own delay.
		Do("call EventManager.OnTutorialChangeScreen", "call EventManager.OnTutorialChangeScreen", "wait 0.4");
		Assert.Equal(Character.Zone.EatZone, Character.Selected.CurrentZoneEnum);
		Do("wait 0.2");
		Assert.Equal(Character.Zone.TrainZone, Character.Selected.CurrentZoneEnum);
		Do("wait 0.3");
		// After four more changes, step text 6 is up within 4.8 s.
		for (int i = 0; i < 4; i++)
			Do("call EventManager.OnTutorialChangeScreen");
		Do("wait 4.8");
		Assert.Contains("TutorialStepText6", Shown());
		Do("wait 0.3", "call EventManager.OnTutorialChangeScreen", "call EventManager.OnTutorialChangeScreen", "wait 3.3");
		// The tutorial is still not done 3.3 s after two more changes.
		Assert.False(User.TutorialDone);
		Do("wait 5.5");
		Assert.Contains("TutorialStepText9", Shown());
		Do("wait 0.3");
		// Step 9 is shown after 5.5 s more and is gone 0.3 s later.
		Assert.DoesNotContain("TutorialStepText9", Shown());
	}

	[Fact]
	public void O4ScenesFollowTheirFlow()
	{
		// Start moves on to Main Screen within 1 s, and its load text shows a value of at least 1.
		Start("Start", "wait 1");
		At("Main Screen");
		Assert.True(float.Parse(GameObject.Find("LoadText").GetComponent<TMPro.TMP_Text>().text) >= 1);
		// LoadLevel.Load goes through the Loading scene and reaches the target after 0.1 s.
		Do("call LoadLevel.Load TakeASelfie");
		At("Loading");
		Do("wait 0.1");
		At("TakeASelfie");
		// Escape in ScanUnlock returns to Main Screen and logs the Load Level line.
		Do("load ScanUnlock", "key Escape", "wait 0.1");
		At("Main Screen");
		Assert.Contains("Load Level: Main Screen", Output);
		// The Test scene's Minigame1 button opens MinigameOalatu.
		Do("load Test", "click Minigame1");
		At("MinigameOalatu");
		Do("load Test", "wait 0.1", "click MainButton", "wait 0.1");
		At("Main Screen");
		Do("load Test", "key Escape", "wait 0.1");
		At("Main Screen");
		Clear();
		// Output is cleared first, so the check sees only the Back button's load of Start.
		Do("load Test", "wait 0.1", "click Back", "wait 0.1");
		Assert.Contains("Scene loaded: Start", Output);
	}

	[Fact]
	public void O5IntroPlaysThePhoneOrTabletVideoThenMain()
	{
		Start("PlayIntro", "wait 0.1");
		// At the dpi of 320 (put back below) the big video plays, then Main Screen loads.
		Assert.Contains("PlayFullScreenMovie: Videos/video_big.mp4", Output);
		At("Main Screen");
		// Screen.dpi is static and shared by all tests, so finally resets it even when the assert
		// fails.
		Screen.dpi = 480;
		try
		{
			Do("load PlayIntro", "wait 0.1");
			Assert.Contains("PlayFullScreenMovie: Videos/video_small.mp4", Output);
		}
		finally
		{
			Screen.dpi = 320;
		}
	}

	[Fact]
	public void O6SelfieShowsThePhotoSavesAndShares()
	{
		string dir = Application.persistentDataPath;
		// All three files are removed first; the saved screenshot goes in an Animonz folder under
		// persistentDataPath.
		string photo = Fresh(dir, "photo.jpg"), saved = Fresh(dir, "Animonz/MyScreenshot.jpeg"), shared = Fresh(dir, "myImage.png");
		Start("TakeASelfie", "wait 1.1");
		// Within 1.1 s the camera photo is written and becomes the Photo's texture.
		Assert.True(File.Exists(photo));
		Assert.NotNull(GameObject.Find("Photo").GetComponent<Renderer>().material.mainTexture);
		// Capture writes the screenshot and shows the saved popup.
		Do("click Capture", "wait 0.6");
		Assert.True(File.Exists(saved));
		Assert.Contains("popup: PopupSaved", Shown());
		// Share writes the PNG and opens the e-mail composer with it attached.
		Do("click ClosePopup", "click Share");
		Assert.True(File.Exists(shared));
		Assert.Contains("E-mail composer: to '', subject 'Hanimon's selfie', text '', attachment " + shared, Output);
	}

	[Fact]
	public void O7ReminderIsScheduledInTheBackgroundAndClearedOnReturn()
	{
		// The reminder needs Spanish with notifications on (see the last test); "pause" is what
		// schedules it.
		Start("Main Screen", "call User.set_Language Spanish", "call User.set_Notifications True", "pause");
		// Exactly one reminder line, dated tomorrow in yyyy-MM-dd.
		Assert.StartsWith(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), Assert.Single(Lines("Notification 10005 scheduled for ")));
		Clear();
		// Resume clears the scheduled reminders.
		Do("resume");
		Assert.Contains("Notifications cleared", Output);
		Do("load Test", "load Main Screen");
		// After a reload there is still exactly one LocalNotifications object, not one per load.
		Assert.Single(Engine.Objects, g => g.GetComponent<LocalNotifications>() != null);
	}

	[Fact]
	public void O8ScreenshotToolsWriteImagesNamedBySceneAndResolution()
	{
		// Under dataPath: one screenshot in screenshots/ and numbered frames in English/.
		string shot = Fresh(Application.dataPath, "screenshots/Test-Iphone5.png");
		string frame = Fresh(Application.dataPath, "English/Test-Iphone4-000.png"), next = Fresh(Application.dataPath, "English/Test-Iphone4-001.png");
		string stopped = Fresh(Application.dataPath, "English/Test-Iphone4-002.png");
		// The W and S keys change the resolution (the log names Iphone5) and Z stops time; a
		// second Z starts it again.
		Start("Test", "key W", "key W", "key S", "key Z");
		Assert.Equal(0, Time.timeScale);
		// The first Space starts writing frames and the second stops it.
		Do("key Z", "call User.set_Language English", "click TestPanelButton", "key Space", "wait 0.02", "key Space", "wait 0.02");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("Resolution DOWN to: Iphone5", Output);
		Assert.True(File.Exists(shot));
		// Two frames, numbered from 000, and no third.
		Assert.True(File.Exists(frame) && File.Exists(next) && !File.Exists(stopped));
	}

	[Fact]
	public void O9TestCamWritesAPhoto()
	{
		Start("Test", "click TakePhoto");
		// The photo is written to the working directory and deleted, so later runs start without
		// it.
		Assert.True(File.Exists("photo.jpg"));
		File.Delete("photo.jpg");
	}

	[Fact]
	public void O10SmallBehavioursDoTheirEffect()
	{
		// One Start runs several small behaviours at once: key N, a click, and a drag of Dragable
		// by (100, 50).
		Start("Test", "wait 0.2", "key N", "click ClickObject", "drag Dragable 100 50");
		Assert.Contains("Pos (0.0, 0.0, 0.0)", Output);
		Assert.Contains("SizeScreen: 4.000", Shown());
		Assert.NotEqual(0, GameObject.Find("Logo").transform.eulerAngles.y);
		Transform moon = GameObject.Find("Moon").transform;
		Assert.NotEqual(0, moon.position.z);
		// The moon stays at distance 2 from the planet and off the z = 0 plane.
		Assert.Equal(2, (moon.position - GameObject.Find("Planet").transform.position).magnitude, 3);
		Assert.Equal(Color.red, GameObject.Find("OnActionCode").GetComponent<Image>().color);
		Assert.NotNull(GameObject.Find("TestModel2"));
		Assert.Null(GameObject.Find("TestModel1"));
		// The character instance is placed under Container.
		Assert.Equal("Container", GameObject.Find("Character(Clone)").transform.parent.name);
		Assert.Contains("Begin DRAG!", Output);
		// After the drag, Dragable is back at the origin and the begin-drag line has been logged.
		Assert.Equal(Vector3.zero, GameObject.Find("Dragable").transform.position);
		// TestPanelButton shows the DevPanel and a second click hides it.
		Do("click TestPanelButton");
		Assert.NotNull(GameObject.Find("DevPanel"));
		Do("click TestPanelButton");
		Assert.Null(GameObject.Find("DevPanel"));
	}

	[Fact]
	public void O10MinigamePiecesMoveShowOneLookAndClearThemselves()
	{
		// At level 3, after one red hit, the liana has moved and turned, and the score text floats
		// up and is gone about 2 s later.
		Start("MinigameZoomi", "send Zoomi ChangeLevel3", "wait 1", "tap Zoomi", "wait 0.3", "tap Zoomi", "wait 0.6", "collide Arrow(Clone) red");
		Transform liana = GameObject.Find("Liana").transform, score = GameObject.Find("ScoreText(Clone)").transform;
		Assert.True(liana.position.x > 0 && liana.eulerAngles.z > 0);
		float y = score.position.y;
		Do("wait 1");
		Assert.True(score.position.y > y + 1);
		Do("wait 1.1");
		Assert.Null(GameObject.Find("ScoreText(Clone)"));
		Start("MinigameKika", "wait 6.5");
		var rock = GameObject.Find("Rock(Clone)");
		// A fresh rock has exactly one active child, and the rock is gone 1.5 s later.
		Assert.Single(Engine.Objects, g => g.transform.parent == rock.transform && g.activeSelf);
		Do("wait 1.5");
		Assert.True(rock == null);
		Start("MinigameFiuuu");
		while (GameObject.Find("Mina(Clone)") == null)
			Do("wait 0.02");
		var mine = GameObject.Find("Mina(Clone)");
		// An untouched mine is removed within 8 s.
		Do("wait 8");
		Assert.True(mine == null);
	}

	[Fact]
	public void O10MainScreenEffectsFollowTheirEvents()
	{
		// The flash grows to 13 times scale within 0.6 s, and Unflash shrinks it to zero.
		Start("Main Screen", "call User.set_TutorialDone True", "wait 1", "call EventManager.OnFlash", "wait 0.6");
		Transform flash = GameObject.Find("Flash").transform, shadow = GameObject.Find("ShadowMesh").transform;
		Assert.Equal(Vector3.one * 13, flash.localScale);
		Do("call EventManager.OnUnflash", "wait 0.6", "call EventManager.OnStarParticles False");
		Assert.Equal(Vector3.zero, flash.localScale);
		// OnStarParticles False stops the Stars1 emission.
		Assert.False(GameObject.Find("Stars1").GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal(new Vector3(0, -1.6f, 75), shadow.position);
		Do("call EventManager.Anim.OnGoToSleep", "call EventManager.OnZoneChange SleepZone", "wait 0.5");
		// Going to sleep moves the shadow to 9999 on each axis.
		Assert.Equal(new Vector3(9999, 9999, 9999), shadow.position);
		var weights = GameObject.Find("Weights").GetComponent<MeshRenderer>();
		Assert.False(weights.enabled);
		// The weights show only once a Squats training-correct event arrives.
		Do("call EventManager.Anim.OnTrainCorrectAnimation Squats");
		Assert.True(weights.enabled);
	}

	[Fact]
	public void KnownAndUnknownKeysAndAMissingLanguageFile()
	{
		// GetText returns the key itself when no text exists ("Nope"). LoadLanguage answers True
		// for German and False for both the missing Klingon file and "3".
		Start("Test", "call LanguageManager.GetText Options", "call LanguageManager.LoadLanguage German", "call LanguageManager.GetText Options",
			"call LanguageManager.GetText Nope", "call LanguageManager.LoadLanguage Klingon", "call LanguageManager.LoadLanguage 3");
		Assert.Equal(new[] { "Options", "Optionen", "Nope" }, Lines("LanguageManager.GetText = "));
		Assert.Equal(new[] { "True", "False", "False" }, Lines("LanguageManager.LoadLanguage = "));
		Assert.Contains("[LanguageManager] Languages/Klingon file not found.", Output);
		// A pet's translated name, lower-cased, is its key again in every language.
		foreach (string lang in new[] { "Spain", "England", "German" })
		{
			// Each pet's translated name, lower-cased, equals its key, e.g. "hoggy" gives "Hoggy".
			LanguageManager.LoadLanguage(lang);
			foreach (string pet in new[] { "hoggy", "bouncy", "koya", "zoomie" })
				Assert.Equal(pet, LanguageManager.GetText(pet).ToLower());
		}
	}

	[Fact]
	public void EnglishTextsSayHisOrHerByTheSelectedPet()
	{
		// Each pass restarts Main Screen: Hoggy's text says "his" and Bouncy's says "her".
		foreach (var (pet, word) in new[] { ("hoggy", "his"), ("bouncy", "her") })
		{
			// The unlock event opens the popup whose English text is checked.
			Start("Main Screen", "call User.set_TutorialDone True", "call User.set_Language English", "call LanguageManager.LoadLanguage England",
				"call Character.Select " + pet, "call EventManager.OnUnlockCharacter 3", "wait 1");
			Assert.Contains("CharacterUnlockPopupText: A new pet has joined you. Take good care of " + word + " needs!", Shown());
		}
	}

	[Fact]
	public void ReminderComesTomorrowBetween18And20Only()
	{
		Start("Main Screen", "call User.set_Language Spanish", "call User.set_Notifications True");
		// Thirty pauses schedule thirty reminders, so every hour in the range turns up.
		for (int i = 0; i < 30; i++)
			Do("pause");
		// Printed to the minute: the hour, or the minute before it.
		var hours = Lines("Notification 10005 scheduled for ").Select(l => (DateTime.Parse(l.Substring(0, 16)) - DateTime.Today.AddDays(1)).TotalHours).ToArray();
		// Each line's first 16 characters give the date and minute, turned into hours after
		// tomorrow's midnight, e.g. 18:59 gives about 18.98.
		Assert.Equal(30, hours.Length);
		foreach (double h in hours)
		{
			// Every time lies between 17.98 and 20 and is on the hour or at most 0.017 h (about a
			// minute) before it, e.g. 19.983 rounds to 20 with an offset of −0.017.
			Assert.InRange(h, 17.98, 20);
			Assert.InRange(h - Math.Round(h), -0.017, 0);
		}
		// All three hours, 18, 19 and 20, appear among the 30.
		Assert.Equal(3, hours.Select(h => Math.Round(h)).Distinct().Count());
	}

	[Fact]
	public void ReminderOnlyForSpanishWithNotificationsOn()
	{
		// English with notifications on schedules nothing, and neither does Spanish with them off.
		Start("Main Screen", "call User.set_Language English", "call User.set_Notifications True", "pause", "resume");
		Do("call User.set_Language Spanish", "call User.set_Notifications False", "pause");
		Assert.DoesNotContain("scheduled", Output);
	}
}
