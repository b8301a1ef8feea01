/*
 * Plays each minigame scene through script lines (taps, waits, triggers, collisions, tilts,
 * messages sent to objects) and checks the finish popup, the coins and the pet's stats, then tests
 * the scoring and level rules one at a time. Each test drives the game only through Play's Start
 * and Do, and reads the results from Shown, Output and Errors. Begin must run right after Start's
 * scene load, because it sets the pet's stats and the coin count that Finished later compares
 * against. Shot, Hit and Lit turn one game action into the lines or the frame polling it needs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The minigames (jobs M1-M6) played through the example's scenes, then the rules that they rest on.
public class MinigameTests : Play
{
	// Starts a game with the pet's stats at 50 and 10 coins; Spain or elsewhere decides some scores.
	void Begin(string scene, bool spain = false)
	{
		// The scene is started before the stats are set, so Finished can count from known values:
		// 10 coins and 50 in each stat.
		Start(scene);
		var pet = Character.Selected;
		pet.Energy = pet.Hungry = pet.Train = pet.Minigames = 50;
		User.Currency = 10;
		// Localation, as named, is either "Spain" or empty, and the Spain tests expect other
		// divisors: two lit Oalatu buttons (500 points) pay 2 coins in Spain.
		User.Localation = spain ? "Spain" : "";
	}

	// The finish popup shows the score, paid in coins, with the same stat changes after every game.
	void Finished(int score)
	{
		string shown = Shown();
		Assert.Contains("popup: PopupFinish", shown);
		// The trailing newline stops a score of 15 from matching a shown 150.
		Assert.Contains("FinishScore: " + score + "\n", shown);
		var pet = Character.Selected;
		// The coins are the 10 set by Begin plus the score, e.g. 10 + 150 = 160 after M1.
		Assert.Equal(10 + score, User.Currency);
		// From 50 each, every game leaves Minigames at 70 (+20) with LevelMinigame 20, Energy and
		// Hungry at 45 (−5) and Train at 48 (−2).
		Assert.Equal(new[] { 20, 70, 45, 45, 48f }, new[] { pet.LevelMinigame, pet.Minigames, pet.Energy, pet.Hungry, pet.Train });
		Assert.Empty(Errors());
	}

	// One arrow: a tap stops the power, a tap the direction and shoots; it hits that ring (null: misses).
	static string[] Shot(string ring)
	{
		// Two taps 0.3 s apart set the power and then the direction. After 0.6 s the arrow is made
		// to collide with the named ring, or a 0.02 s wait lets it miss. The last 1 s separates
		// this arrow from the next one.
		return new[] { "tap Zoomi", "wait 0.3", "tap Zoomi", "wait 0.6", ring == null ? "wait 0.02" : "collide Arrow(Clone) " + ring, "wait 1" };
	}

	// The falling pet meets the first mine or jellyfish on the screen.
	void Hit()
	{
		// Takes the first mine, or failing that the first jellyfish; if neither has spawned, the
		// null reaches .name and throws, so callers wait (e.g. 3.5 s) first.
		Do("trigger Fiuuu " + (GameObject.Find("Mina(Clone)") ?? GameObject.Find("Medusa(Clone)")).name);
	}

	// Runs frames until a button (tagged Pulsador) other than those named takes a lit colour; its name.
	string Lit(Func<Color, bool> lit, params string[] except)
	{
		// Polls at most 300 frames of 0.02 s, about 6 s of game time. The check runs before each
		// wait, so a button that is already lit is found at once.
		for (int i = 0; i < 300; i++, Do("wait 0.02"))
			foreach (var g in Engine.Objects.Where(g => g.tag == "Pulsador" && g.activeInHierarchy && !except.Contains(g.name)))
				if (lit(g.GetComponent<Renderer>().material.color))
					return g.name;
		// Nothing lit within the frame limit: null, which a caller's "tap " line would then send
		// without a name.
		return null;
	}

	/// <summary>
	/// Only active objects with a NormalTarget are counted.
	/// </summary>
	static int Targets()
	{
		return Engine.Objects.Count(g => g.activeInHierarchy && g.GetComponent<NormalTarget>() != null);
	}

	[Fact]
	public void M1_ZoomiPaysTheScoreOverFiftyUpTo150AfterTenArrows()
	{
		// Ten red rings at 1000 each make 10000 points; 10000 / 50 = 200, which is capped at 150
		// coins.
		Begin("MinigameZoomi");
		for (int i = 0; i < 10; i++)
			Do(Shot("red"));
		Do("wait 1");
		// All the arrows are spent before the finish popup is checked.
		Assert.Contains("Arrows: 0", Shown());
		Finished(150);
	}

	[Fact]
	public void M2_KikaLosesALifePerRockAndPaysItsLevelTimesEight()
	{
		Begin("MinigameKika");
		// A rock exists after 6.5 s. Each trigger sends one rock into Kika and costs a life, so
		// two of the three leave one.
		Do("wait 6.5", "trigger Kika Rock(Clone)", "trigger Kika Rock(Clone)");
		Assert.Contains("Lives: 1", Shown());
		Do("trigger Kika Rock(Clone)", "wait 1.5");
		// The third rock ends the game at level 1: 1 × 8 = 8 coins.
		Finished(8);
	}

	[Fact]
	public void M3_OalatuPays250ALitButtonAndTheScoreOver125WhenTheLivesRunOut()
	{
		Begin("MinigameOalatu");
		string lit = null;
		// Each Lit call excludes the button just tapped, which may still show the lit colour, so
		// the button found next is a newly lit one.
		for (int i = 0; i < 3; i++)
			Do("tap " + (lit = Lit(c => c.r > 1, lit)));
		// With no more taps the lives run out during the 9 s wait. Three buttons at 250 make 750
		// points, and 750 / 125 = 6 coins.
		Do("wait 9");
		Assert.Contains("Lives: 0", Shown());
		Finished(6);
	}

	[Fact]
	public void M4_FiuuuSteersByTiltLosesALifePerObstacleAndPaysItsDistanceOver45()
	{
		Begin("MinigameFiuuu");
		var pet = GameObject.Find("Fiuuu").transform;
		// A tilt of 0.3 carries the pet past x = 1 within 3.5 s.
		Do("tilt 0.3", "wait 3.5");
		Assert.True(pet.position.x > 1);
		// Three hits, 0.5 s apart, use up the three lives; the final 1.5 s lets the finish popup
		// appear.
		Hit();
		Do("wait 0.5");
		Hit();
		Do("wait 0.5");
		Hit();
		Do("wait 1.5", "tilt 0");
		Assert.Contains("Lives: 0", Shown());
		Finished(6);
	}

	[Fact]
	public void M5_SimonStartsTheNextRoundWhenItsThreeLitButtonsArePressedInOrder()
	{
		// Simon runs in the Test scene rather than in a Minigame scene.
		Start("Test");
		var shown = new string[0];
		// Lit is given the buttons already found, so the three names are distinct and kept in the
		// order they lit.
		while (shown.Length < 3)
			shown = shown.Append(Lit(c => c.g < 1, shown)).ToArray();
		// After taps on shown[1], shown[0] and shown[1], no "LEVEL: 1" has been printed; the next
		// line shows that tapping shown[2] brings it.
		Do("tap " + shown[1], "tap " + shown[0], "tap " + shown[1], "wait 1.1");
		Assert.DoesNotContain("LEVEL: 1", Output);
		Do("tap " + shown[2], "wait 1.1");
		Assert.Contains("LEVEL: 1", Output);
		// A button lights again for the next round.
		Assert.NotNull(Lit(c => c.g < 1));
	}

	[Fact]
	public void M6_PlayMinigameOpensTheSelectedPetsGameWithItsText()
	{
		// Each entry is a pet key and the scene suffix of its game, split at the space.
		foreach (var game in new[] { "hoggy Zoomi", "bouncy Kika", "koya Oalatu", "zoomie Fiuuu" })
		{
			string pet = game.Split(' ')[0], scene = "Minigame" + game.Split(' ')[1];
			Start("Main Screen");
			User.TutorialDone = true;
			// The scene restarts for every pet, and the pet is unlocked and selected before Main
			// Screen is reloaded, so the minigame zone shows that pet.
			Character.UnlockCharacter(pet, true);
			Character.Select(pet);
			Do("load Main Screen", "wait 1", "call EventManager.OnZoneChange MinigameZone", "wait 1");
			// The text key is "Minigame" plus the pet with a capital first letter, e.g. "koya"
			// gives "MinigameKoya".
			Assert.Contains("MinigameText: " + LanguageManager.GetText("Minigame" + char.ToUpper(pet[0]) + pet.Substring(1)) + "\n", Shown());
			Do("click PlayMinigame", "wait 3");
			Assert.Contains("scene: " + scene, Shown());
			// Every visit logs one analytics event named after the game.
			Assert.Contains("Analytics event: Minigames / visit / " + game.Split(' ')[1], Output);
		}
	}

	[Fact]
	public void PauseStopsTheGameWithTheButtonSoundUntilResumedAndRestartOrExitLeaveIt()
	{
		Start("MinigameFiuuu");
		// Sound is turned on so that the pause button's click sound is recorded in
		// AudioSource.Played.
		User.Sound = true;
		Do("wait 1", "click PauseButton");
		Assert.Equal("BOTO1", AudioSource.Played.Last());
		Do("wait 1");
		Assert.Contains("popup: PopupPause", Shown());
		// The distance is 2 after one running second and one paused second, and 4 after one more
		// running second.
		Assert.Contains("Meters: 2\n", Shown());
		Do("click Resume", "wait 1");
		Assert.DoesNotContain("popup", Shown());
		Assert.Contains("Meters: 4\n", Shown());
		// PauseRestart resets the run: 1 s later the distance is back at 2.
		Do("click PauseButton", "click PauseRestart", "wait 1");
		Assert.Contains("Meters: 2\n", Shown());
		Do("click PauseButton", "click PauseExit", "wait 3");
		// Exiting goes through the Loading scene before reaching Main Screen.
		Assert.Contains("Scene loaded: Loading", Output);
		Assert.Contains("scene: Main Screen", Shown());
		Assert.Empty(Errors());
	}

	[Fact]
	public void TheFinishAndDebugMenusRestartTheGameOrGoBackToMainScreen()
	{
		// The 3.5 s lets an obstacle spawn before the three hits end the game.
		Start("MinigameFiuuu", "wait 3.5");
		Hit();
		Hit();
		Hit();
		// FinishRestart starts a fresh run with no popup, at distance 3 after 1.5 s.
		Do("wait 1.5", "click FinishRestart", "wait 1.5");
		Assert.DoesNotContain("popup", Shown());
		Assert.Contains("Meters: 3\n", Shown());
		Do("wait 2");
		Hit();
		Hit();
		Hit();
		Do("wait 1.5", "click FinishExit", "wait 3");
		Assert.Contains("scene: Main Screen", Shown());
		// One life is lost here, to check that DebugRestart gives back all three.
		Start("MinigameFiuuu", "wait 1.5");
		Hit();
		Do("click DebugRestart", "wait 0.1");
		Assert.Contains("Lives: 3", Shown());
		// Clearing Output means the check below sees only what DebugBack logs: unlike PauseExit,
		// it reaches Main Screen without loading the Loading scene.
		Clear();
		Do("click DebugBack", "wait 0.1");
		Assert.DoesNotContain("Loading", Output);
		Assert.Contains("scene: Main Screen", Shown());
		// After a finished game (time stopped behind the popup) the level buttons and the menu start time again.
		Start("MinigameFiuuu", "wait 3.5");
		Hit();
		Hit();
		Hit();
		// With the finish popup up, ChangeLevel2 sent to the pet restarts time, and a new run
		// shows distance 2 after 1 s.
		Do("wait 1.5", "send Fiuuu ChangeLevel2", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("Meters: 2\n", Shown());
		// Three rocks end Kika's game, and ChangeLevel1 then restarts time.
		Start("MinigameKika", "wait 6.5", "trigger Kika Rock(Clone)", "trigger Kika Rock(Clone)", "trigger Kika Rock(Clone)", "wait 1.5", "send Kika ChangeLevel1");
		Assert.Equal(1, Time.timeScale);
		Start("MinigameZoomi");
		// Ten missed arrows end Zoomi's game; DebugRestart then restarts time.
		for (int i = 0; i < 10; i++)
			Do(Shot(null));
		Do("wait 1", "click DebugRestart");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MusicFadesInAndStopsWithTheSoundOff()
	{
		// Looks up the AudioSource of the named object on every call.
		Func<string, AudioSource> sound = name => GameObject.Find(name).GetComponent<AudioSource>();
		Start("MinigameKika");
		// Before User.Sound is set here, neither source plays.
		Assert.False(sound("Music").isPlaying || sound("Spawner").isPlaying);
		User.Sound = true;
		// Once sound is on, the restart is what starts the music.
		Do("click DebugRestart", "wait 1.5");
		var music = sound("Music");
		// 1.5 s after the restart the volume is still fading in: above 0.05 and below 0.25.
		Assert.True(music.isPlaying && sound("Spawner").isPlaying && music.volume > 0.05f && music.volume < 0.25f);
		Do("wait 2");
		// Two seconds later it has reached 0.3, compared to 3 decimals.
		Assert.Equal(0.3f, music.volume, 3);
		User.Sound = false;
		Do("wait 0.1");
		// Turning the sound off stops the music within 0.1 s.
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void ZoomiRingsAddAThousandFiveHundredOrTwoFiftyAndMissesNothing()
	{
		Begin("MinigameZoomi");
		Do(Shot("white"));
		// A white ring puts up a score text of 500.
		Assert.Contains("ScoreText(Clone): 500\n", Shown());
		Do(Shot("blue"));
		Do(Shot("red"));
		for (int i = 0; i < 7; i++)
			Do(Shot(null));
		Do("wait 1");
		// 500 + 250 + 1000 = 1750 points, and 1750 / 50 = 35 coins; the seven misses add nothing.
		Finished(35);
	}

	[Fact]
	public void KikaJumpsOnlyFromTheGroundAndHigherWithS()
	{
		Start("MinigameKika");
		var kika = GameObject.Find("Kika").transform;
		float y = kika.position.y;
		// Kika starts off the ground, so A does not lift it: it keeps falling.
		Do("key A", "wait 0.2");
		Assert.True(kika.position.y < y);
		y = kika.position.y;
		// Colliding with Floor puts Kika on the ground, so A now lifts it.
		Do("collide Kika Floor", "key A", "wait 0.2");
		float single = kika.position.y - y;
		y = kika.position.y;
		Do("collide Kika Floor", "key S", "wait 0.2");
		// A rises more than 1 in 0.2 s, and S rises at least 0.3 more than A.
		Assert.True(single > 1 && kika.position.y - y > single + 0.3f);
	}

	[Fact]
	public void KikaPaysItsLevelTimesFourInSpainAndAtMost150()
	{
		Begin("MinigameKika", true);
		// In Spain, level 1 pays 1 × 4 = 4 coins.
		Do("wait 6.5", "trigger Kika Rock(Clone)", "trigger Kika Rock(Clone)", "trigger Kika Rock(Clone)", "wait 1.5");
		Finished(4);
		Begin("MinigameKika");
		// After 120 s the level times eight is over 150, so the pay is capped.
		Do("wait 120", "trigger Kika Rock(Clone)", "trigger Kika Rock(Clone)", "trigger Kika Rock(Clone)", "wait 1.5");
		Finished(150);
	}

	[Fact]
	public void OalatuAWrongTapCostsALifeAndSpainPaysTheScoreOver250UpTo150()
	{
		Begin("MinigameOalatu", true);
		// Two correct taps, then a tap on a button that is not the lit one.
		string lit = Lit(c => c.r > 1);
		Do("tap " + lit);
		lit = Lit(c => c.r > 1, lit);
		Do("tap " + lit);
		lit = Lit(c => c.r > 1, lit);
		// Picks Pulsa2 when Pulsa1 is lit and Pulsa1 otherwise, so the tap always misses.
		Do("tap " + (lit == "Pulsa1" ? "Pulsa2" : "Pulsa1"));
		// The wrong tap costs one of the three lives.
		Assert.Contains("Lives: 2", Shown());
		Do("wait 9");
		// Two hits make 500 points, and 500 / 250 = 2 coins in Spain.
		Finished(2);
		Begin("MinigameOalatu");
		lit = null;
		// 76 hits make 19000 points; 19000 / 125 = 152, which is capped at 150.
		for (int i = 0; i < 76; i++)
			Do("tap " + (lit = Lit(c => c.r > 1, lit)));
		Do("wait 9");
		Finished(150);
	}

	[Fact]
	public void FiuuuPaysTheDistanceOver75InSpainUpTo150AndMinesExplodeAndJellyfishElectrify()
	{
		Begin("MinigameFiuuu", true);
		// By the end, Background2 must have moved down by more than 1.
		var background = GameObject.Find("Background2").transform;
		float y = background.localPosition.y;
		Do("wait 3.5");
		Hit();
		Do("wait 0.5");
		Hit();
		Do("wait 0.5");
		Hit();
		Do("wait 1.5");
		// In Spain the distance is divided by 75, which gives 3 coins here.
		Finished(3);
		Assert.True(background.localPosition.y < y - 1);
		Begin("MinigameFiuuu");
		// Polls frame by frame until a mine has spawned.
		while (GameObject.Find("Mina(Clone)") == null)
			Do("wait 0.02");
		var mine = GameObject.Find("Mina(Clone)");
		Do("trigger Fiuuu Mina(Clone)");
		// With Unity's Object equality, a destroyed mine compares equal to null; an explosion
		// appears in its place.
		Assert.True(mine == null && GameObject.Find("Explosion(Clone)") != null);
		while (GameObject.Find("Medusa(Clone)") == null)
			Do("wait 0.02");
		var jellyfish = GameObject.Find("Medusa(Clone)");
		Do("trigger Fiuuu Medusa(Clone)");
		// The jellyfish stays and an electric effect appears; the two contacts have cost two
		// lives.
		Assert.True(jellyfish != null && GameObject.Find("Electric(Clone)") != null);
		Assert.Contains("Lives: 1", Shown());
		// 140 s of falling covers a distance whose pay is over 150, so the last hit ends the game
		// with the capped 150.
		Do("wait 140");
		Hit();
		Do("wait 1.5");
		Finished(150);
	}

	[Fact]
	public void TargetsAndObstaclesFollowThePetsLevel()
	{
		Start("MinigameZoomi");
		// Level 1 shows one target, and there is still one after a hit.
		Assert.Equal(1, Targets());
		Do(Shot("red"));
		Assert.Equal(1, Targets());
		Do("send Zoomi ChangeLevel2", "wait 0.1");
		// Level 2 shows two targets; one shot leaves one, and the next shot brings back two.
		Assert.Equal(2, Targets());
		Do(Shot("red"));
		Assert.Equal(1, Targets());
		Do(Shot("red"));
		Assert.Equal(2, Targets());
		Do("send Zoomi ChangeLevel3", "wait 0.1");
		// Level 3 adds the Liana and shows a single target.
		Assert.True(GameObject.Find("Liana") != null && Targets() == 1);

		Start("MinigameOalatu");
		// Oalatu's buttons go up to Pulsa6 at level 1, Pulsa8 at level 2 and Pulsa10 at level 3.
		Assert.True(GameObject.Find("Pulsa6") != null && GameObject.Find("Pulsa7") == null);
		Do("send Oalatu ChangeLevel2", "wait 0.1");
		Assert.True(GameObject.Find("Pulsa8") != null && GameObject.Find("Pulsa9") == null);
		Do("send Oalatu ChangeLevel3", "wait 0.1");
		Assert.NotNull(GameObject.Find("Pulsa10"));

		Start("MinigameKika");
		Clear();
		Do("wait 10");
		// Split gives one more piece than there are "pidx:" marks, so this counts the lines logged
		// in 10 s at level 1.
		int slow = Output.Split("pidx:").Length;
		Do("send Kika ChangeLevel3", "wait 0.02");
		Clear();
		Do("wait 10");
		// At level 3 the same 10 s log at least three more.
		Assert.True(Output.Split("pidx:").Length > slow + 2);
	}
}
