/*
 * Drives the pet-care jobs on Main Screen through the Play driver and checks the game's static
 * Character and User state, named scene objects and what Shown captures. Begin starts the scene,
 * marks the tutorial done, loads English and then runs the test's lines. Each line is a call,
 * wait, click, key, anim or pause/resume step. Line order matters: waits let timed popups and
 * animations finish, and clicks on ClosePopup free the pet before the next action. Levels, unlocks
 * and selection carry from line to line within a test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Pet care jobs P9–P15 on "Main Screen": character change, level up and unlock, stats over time, popups,
// coins, sound and the debug calls, with the rules they rest on.
public class PetLevelTests : Play
{
	// Main Screen after the tutorial, in English.
	void Begin(params string[] lines)
	{
		// The scene is loaded again after the tutorial flag is set so it comes up in its
		// after-tutorial state; P12 shows that popups stay hidden without this flag.
		Start("Main Screen", "call User.set_TutorialDone True", "load Main Screen", "call LanguageManager.LoadLanguage England", "wait 2");
		Do(lines);
	}

	/// <summary>
	/// Builds one call line per counter, each adding n; Counters(50) yields four lines such as
	/// "call EventManager.OnHungry 50", enough for the level-2 threshold.
	/// </summary>
	static string[] Counters(int n)
	{
		return new[] { "OnHungry", "OnEnergy", "OnTrain", "OnMinigames" }.Select(m => "call EventManager." + m + " " + n).ToArray();
	}

	/// <summary>
	/// Used to tell which pet model is showing, such as Hoggy1 against Hoggy2.
	/// </summary>
	static bool On(string name)
	{
		return GameObject.Find(name) != null;
	}

	/// <summary>
	/// Dereferences Find's result, so a missing object throws NullReferenceException instead of
	/// failing an assert.
	/// </summary>
	static AudioSource Source(string name)
	{
		return GameObject.Find(name).GetComponent<AudioSource>();
	}

	[Fact]
	public void P9CharacterChangeShowsTheNextPetAndIsRefusedWhileBusy()
	{
		// Hoggy goes to level 2 first, which unlocks Bouncy; the 6 seconds let the level-up popup
		// appear so ClosePopup can close it.
		Begin("call EventManager.OnLevelUp", "wait 6", "click ClosePopup", "call EventManager.OnCharacterChange 1");
		Assert.Same(Character.BOUNCY, Character.Selected);
		Assert.True(On("Bouncy1") && !On("Hoggy"));
		// Bouncy at level 1 is expected at scale 0.6, Hoggy at level 2 at 1 and at level 3 at 1.3,
		// so the scale follows the level.
		Assert.Equal(0.6f, GameObject.Find("Bouncy").transform.localScale.x, 3);
		Assert.DoesNotContain("CharacterLock", Shown());
		Assert.True(User.CanInteractuate);
		Do("call EventManager.OnCharacterChange -1");
		Assert.Equal("hoggy", User.CharacterSelected);
		Assert.True(On("Hoggy2"));
		Assert.Equal(1f, GameObject.Find("Hoggy").transform.localScale.x, 3);
		// The caress keeps the pet busy, so the change that follows is refused and Hoggy stays
		// selected.
		Do("call EventManager.Anim.OnCaressFoot", "call EventManager.OnCharacterChange 1");
		Assert.Same(Character.HOGGY, Character.Selected);
	}

	[Fact]
	public void TheLockPopupSaysWhatUnlocksEachPetAndLockedStatsStayAtFifty()
	{
		Begin("call EventManager.OnCharacterChange 1");
		Assert.Contains("LockFirstLine: Raise Hoggy to level 2 to unlock this pet.", Shown());
		Do("call EventManager.OnCharacterChange 1");
		// Each later lock popup lists only the conditions still unmet: after the OnLevel calls,
		// the Hoggy part is gone and only Bouncy's level 2 remains.
		Assert.Contains("LockFirstLine: Raise Bouncy to level 2 and Hoggy to level 3 to unlock this pet.", Shown());
		Do("call EventManager.OnLevel 1", "call EventManager.OnCharacterChange 1");
		Assert.Contains("LockFirstLine: Raise Bouncy to level 3 to unlock this pet.", Shown());
		Do("call EventManager.OnCharacterChange 1", "call EventManager.OnLevel 2", "call EventManager.OnCharacterChange 1", "call EventManager.OnCharacterChange 1");
		Assert.Contains("LockFirstLine: Raise Bouncy to level 2 to unlock this pet.", Shown());
		Do("wait 6");
		// The lock popup still blocks interaction after the wait, and locked pets' stats stay at
		// 50 instead of falling as in P11.
		Assert.False(User.CanInteractuate);
		Assert.True(new[] { Character.BOUNCY, Character.KOYA, Character.ZOOMIE }.All(c => c.Hungry == 50 && c.Energy == 50 && c.Train == 50 && c.Minigames == 50));
	}

	[Fact]
	public void P10ReachingTheThresholdsLevelsUpAndUnlocksTheNextPet()
	{
		Begin(Counters(50));
		Do("wait 1");
		Assert.Equal(2, Character.HOGGY.Level);
		Assert.True(On("Hoggy2") && !On("Hoggy1"));
		// The counters restart from zero after a level-up, so the Hungry star shows empty again.
		Assert.Equal(0, Character.HOGGY.LevelEat);
		Assert.Equal("StarEmpty", GameObject.Find("HungryStar").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.True(Character.BOUNCY.Unlocked);
		// The level applies within a second, but its popups come only after 5 more seconds.
		Assert.DoesNotContain("popup", Shown());
		Do("wait 5");
		Assert.Equal(1f, GameObject.Find("Hoggy").transform.localScale.x, 3);
		var shown = Shown();
		Assert.Contains("popup: CharacterUnlocked", shown);
		Assert.Contains("CharacterUnlockText: Bouncy is unlocked!", shown);
	}

	[Fact]
	public void LevelsNeedEveryCounterAtTheScenesThresholdInAnActionZone()
	{
		// Three counters reach 50 and Minigames only 49, one short, so there is no level-up yet.
		Begin(Counters(50).Take(3).ToArray());
		Do("call EventManager.OnMinigames 49", "wait 1");
		Assert.Equal(1, Character.HOGGY.Level);
		// In SleepZone the last point brings Minigames to 50 without a level-up. The move to
		// EnergizerZone then grants the level with no new input, so the zone is part of the check.
		Do("call Character.ChangeZone SleepZone", "call EventManager.OnMinigames 1", "wait 1");
		Assert.Equal(1, Character.HOGGY.Level);
		Do("call Character.ChangeZone EnergizerZone", "wait 1");
		Assert.Equal(2, Character.HOGGY.Level);
		Do("wait 6", "click ClosePopup");
		// At level 2 one more round of 50 per counter is not enough and a second is, so level 3
		// needs 100 per counter.
		Do(Counters(50));
		Do("wait 1");
		Assert.Equal(2, Character.HOGGY.Level);
		Do(Counters(50));
		Do("wait 1");
		Assert.Equal(3, Character.HOGGY.Level);
	}

	[Fact]
	public void LevelThreeShowsItsPopupFillsTheStarsAndHoldsTheStats()
	{
		// Two level-ups take Hoggy to 3; the LevelThree popup is absent after 1 second and present
		// after 6.
		Begin("call EventManager.OnLevelUp", "wait 6", "click ClosePopup", "call EventManager.OnLevelUp", "wait 1");
		Assert.DoesNotContain("LevelThree", Shown());
		Do("wait 5");
		Assert.Contains("popup: LevelThree", Shown());
		Assert.Equal("StarFilled", GameObject.Find("MinigameStar").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.Equal(1.3f, GameObject.Find("Hoggy").transform.localScale.x, 3);
		// At level 3 the stats are held: after OnHungry -40 and 6 seconds, both Hungry and Energy
		// read 100.
		Do("click ClosePopup", "call EventManager.OnHungry -40", "wait 6");
		Assert.Equal(100, Character.HOGGY.Hungry);
		Assert.Equal(100, Character.HOGGY.Energy);
	}

	[Fact]
	public void EachPetUnlocksWhenTheOnesBeforeReachTheirLevels()
	{
		// Hoggy at level 3 alone leaves Koya locked until Bouncy also reaches level 2.
		Begin("call EventManager.OnLevelUp", "wait 6", "click ClosePopup", "call EventManager.OnLevelUp", "wait 6", "click ClosePopup");
		Assert.False(Character.KOYA.Unlocked);
		Do("call EventManager.OnCharacterChange 1", "call EventManager.OnLevelUp", "wait 6", "click ClosePopup");
		Assert.True(Character.KOYA.Unlocked);
		Do("call EventManager.OnCharacterChange 1", "call EventManager.OnLevelUp", "wait 6", "click ClosePopup");
		Assert.False(Character.ZOOMIE.Unlocked);
		// Going back to Bouncy and raising it to level 3 unlocks Zoomie. The LevelThree popup
		// shows first, and CharacterUnlocked appears only after it closes.
		Do("call EventManager.OnCharacterChange -1", "call EventManager.OnLevelUp", "wait 6");
		Assert.True(Character.ZOOMIE.Unlocked);
		Assert.Contains("popup: LevelThree", Shown());
		Do("click ClosePopup", "wait 1");
		var shown = Shown();
		Assert.Contains("popup: CharacterUnlocked", shown);
		Assert.Contains("Zoomie is unlocked!", shown);
	}

	[Fact]
	public void P11StatsFallOverTimeAndForTheTimeAway()
	{
		// This run has no tutorial flag, and Hoggy's Hungry is still 50 after 6 seconds.
		Start("Main Screen", "wait 6");
		Assert.Equal(50, Character.HOGGY.Hungry);
		Begin("call EventManager.OnLevelUp", "call EventManager.OnLevelUp", "call EventManager.OnCharacterChange 1", "wait 4");
		var b = Character.BOUNCY;
		// Bouncy falls from 50 to 49.01 while selected, but the locked Koya stays at 50.
		Assert.Equal(49.01f, b.Hungry, 3);
		Assert.Equal(49.01f, b.Energy, 3);
		Assert.Equal(50, Character.KOYA.Train);
		// Sleeping, then pausing and setting ExitDate 100 seconds back before resuming, counts as
		// time away. Bouncy's Hungry and Minigames drop a further 19.8, from 49.01 to about 29.21,
		// while Energy rises because the pet sleeps.
		Do("call EventManager.Anim.OnGoToSleep", "pause", "call User.set_ExitDate " + DateTime.Now.AddSeconds(-100).ToBinary(), "resume");
		Assert.Equal(29.21f, b.Hungry, 1);
		Assert.Equal(29.21f, b.Minigames, 1);
		Assert.True(b.Energy > 49.01f);
		Assert.Equal(100, Character.HOGGY.Hungry);
		Assert.Equal(50, Character.KOYA.Hungry);
	}

	[Fact]
	public void P12APopupShowsAloneAfterTheTutorialWithItsSoundAndClosing()
	{
		Start("Main Screen", "call EventManager.OnPopup TrainFinish");
		Assert.DoesNotContain("popup", Shown());
		Begin("call EventManager.OnPopup TrainFinish");
		var shown = Shown();
		// Exactly two popup lines appear, the background and then TrainFinish, in that order.
		Assert.Equal(new[] { "BG", "TrainFinish" }, shown.Split('\n').Where(l => l.Contains("popup:")).Select(l => l.Split(": ")[1].Trim()));
		Assert.Equal("UISounds.Correct", AudioSource.Played.Last());
		Assert.False(User.CanInteractuate);
		Do("click ClosePopup");
		Assert.DoesNotContain("popup", Shown());
		Assert.True(User.CanInteractuate);
		Do("call EventManager.OnPopup NotEnoughMoney");
		Assert.Equal("UISounds.Error", AudioSource.Played.Last());
		Do("click ClosePopup", "click CurrencyButton");
		Assert.Contains("popup: Currency", Shown());
		Do("click ClosePopup", "click CharacterNameButton");
		Assert.Contains("popup: CharacterNameInfo", Shown());
		// A second press on CharacterNameButton closes its own info popup and frees interaction.
		Do("click CharacterNameButton");
		Assert.DoesNotContain("popup", Shown());
		Assert.True(User.CanInteractuate);
	}

	[Fact]
	public void P13CoinsFlyThenAddToTheCurrency()
	{
		Begin();
		// Cleared so that the Coin sound check only sees this call.
		AudioSource.Played.Clear();
		// Three coins start at 0,0; at 0.8 seconds the balance is still 50 and two coin images are
		// visible.
		Do("call EventManager.OnWinCurrency 3 0,0", "wait 0.8");
		Assert.Equal(50, User.Currency);
		Assert.Equal(2, Engine.Objects.Select(g => g.GetComponent<Coin>()).Count(c => c != null && c.Image.enabled && c.gameObject.activeInHierarchy));
		Assert.Contains("UISounds.Coin", AudioSource.Played);
		// After the flight the balance is 53, the starting 50 plus the 3 coins.
		Do("wait 2.4");
		Assert.Equal(53, User.Currency);
	}

	[Fact]
	public void P14ThePetsClipForItsLevelPlaysAmbientFollowsTheZoneAndSoundOffMutes()
	{
		Begin("call EventManager.Anim.OnCaressFoot");
		Assert.Equal("Hedgehog.Caress.Foot.L1", Source("ASCharacter").clip.name);
		// The Caress/Idle steps end the caress so the pet is free for the level-up; at level 2 the
		// same action picks the L2 clip.
		Do("anim Characters Caress", "wait 0.1", "anim Characters Idle", "call EventManager.OnLevelUp", "wait 6", "click ClosePopup", "call EventManager.Anim.OnCaressFoot");
		Assert.Equal("Hedgehog.Caress.Foot.L2", Source("ASCharacter").clip.name);
		Do("anim Characters Caress", "wait 0.1", "anim Characters Idle", "call EventManager.OnCharacterChange 1", "call EventManager.Anim.OnCaressFoot");
		Assert.Equal("Kangaroo.Caress.Foot.L1", Source("ASCharacter").clip.name);
		// The ambient clip follows the zone after about a second: the pet's own ambient in
		// MinigameZone and Sleeping in SleepZone.
		Do("call EventManager.OnZoneChange MinigameZone", "wait 1.1");
		Assert.Equal("AmbientSounds.CharacterAmbientClass.Kangaroo", Source("ASAmbient").clip.name);
		Do("call EventManager.OnZoneChange SleepZone", "wait 1.1");
		Assert.Equal("AmbientSounds.Sleeping", Source("ASAmbient").clip.name);
		Do("click OptionsButton", "click SoundToggle");
		Assert.False(User.Sound);
		Assert.True(new[] { "ASAmbient", "ASCharacter", "ASUI" }.All(s => Source(s).mute));
		// Mute is kept through a scene reload, and a second toggle unmutes.
		Do("load Main Screen");
		Assert.True(Source("ASUI").mute);
		Do("click OptionsButton", "click SoundToggle");
		Assert.False(Source("ASCharacter").mute);
	}

	[Fact]
	public void P15DebugCallsAndKeys()
	{
		// N steps the tutorial while it runs, and does nothing after it.
		Start("Main Screen", "wait 1", "key N");
		Assert.Contains("TutorialCaressScreen: False", Output);
		Clear();
		// The debug status prints the Hungry counter as Eat %, here 30.
		Begin("call EventManager.OnHungry 30", "call EventManager.OnDebugLevelStatus");
		Assert.Contains("Eat %: 30", Output);
		Do("key K");
		Assert.Equal(1, User.Item.GetItem("Ketungo"));
		Do("key R", "wait 0.8");
		Assert.Equal(4, Engine.Objects.Count(g => g.name.StartsWith("EnergizerParticles") && g.activeSelf));
		// After the tutorial, Y prints an Error line naming Refresh, and N prints no tutorial
		// state.
		Do("key Y", "key N");
		Assert.Contains("Error: Refresh", Output);
		Assert.DoesNotContain("TutorialCaressScreen", Output);
		Transform hoggy = GameObject.Find("Hoggy").transform;
		Do("call EventManager.Anim.OnTrainCorrectAnimation TreeArms");
		Assert.Equal(Vector3.zero, hoggy.localPosition);
		Do("key T");
		Assert.Equal(new Vector3(0, -150, 0), hoggy.localPosition);
		// Before the reset, Hoggy is at level 2 and Bouncy is unlocked and selected; the reset
		// reloads the scene and brings back Hoggy at level 1, stats at 50, Bouncy locked and a
		// balance of 50.
		Do("call EventManager.OnLevelUp", "wait 6", "click ClosePopup", "call EventManager.OnCharacterChange 1");
		Clear();
		Do("call EventManager.OnDebugResetAll");
		Assert.Contains("Scene loaded: Main Screen", Output);
		Assert.Same(Character.HOGGY, Character.Selected);
		Assert.Equal(1, Character.HOGGY.Level);
		Assert.Equal(50, Character.HOGGY.Hungry);
		Assert.False(Character.BOUNCY.Unlocked);
		Assert.Equal(50, User.Currency);
	}
}
