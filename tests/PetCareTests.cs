/*
 * Checks feeding, browsing items, the energizer, training, sleep, caressing and zone changes on
 * Main Screen through script lines. Results are read from Character.HOGGY's stats, User.Item's
 * counts and the trigger names on Hoggy's animator. Main marks the tutorial done before any other
 * line, so popups can show. The helpers supply the timing each action needs: Feed waits out the
 * throw, StartTrain and Exercise set the animator states by hand, and Finish lets the training
 * close. Coin rewards arrive after a delay, so their totals are checked after a further wait.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// Pet care, jobs P1-P8 of shared/jobs.md, through the example's Main Screen, then the rules they rest on.
public class PetCareTests : Play
{
	/// <summary>
	/// Used for every stat check; Hoggy is the pet unlocked on first launch (see the first test).
	/// </summary>
	static readonly Character.CharData Hoggy = Character.HOGGY;

	// Main Screen after the tutorial (popups show only then).
	void Main(params string[] lines)
	{
		// TutorialDone is set as the first line after the scene loads, before the given lines run.
		Start("Main Screen", "call User.set_TutorialDone True");
		Do(lines);
	}

	void Zone(string zone)
	{
		// Moves the pet, raises the zone change and its real change event, then waits 1.5 s for
		// the zone to show.
		Do("call Character.ChangeZone " + zone, "call EventManager.OnZoneChange " + zone, "call EventManager.OnZoneChangedReal", "wait 1.5");
	}

	// Throws the food and waits until the icon is back (the player may act again 2 s after a throw).
	void Feed()
	{
		// The 3.5 s wait covers the 2 s lock after a throw.
		Do("drag FoodIcon 0 200", "wait 3.5");
	}

	// StartTrain: the flash, the pet waits for its first exercise.
	void StartTrain()
	{
		// After the 2 s flash the animator is set to Waiting by hand before any exercise.
		Do("click StartTrain", "wait 2", "anim Characters Waiting", "wait 1");
	}

	// n exercises, the animator back in Waiting after each.
	void Exercise(int n)
	{
		// Each exercise goes to Training and back to Waiting after 0.5 s.
		for (int i = 0; i < n; i++)
			Do("click DoExercise", "anim Characters Training", "wait 0.5", "anim Characters Waiting");
	}

	// The closing flash; then the animator leaves Waiting for Idle.
	void Finish()
	{
		Do("wait 1", "anim Characters Idle", "wait 0.5");
	}

	static GameObject Obj(string name)
	{
		// Looks among all objects, active or not; First throws when no object has the name.
		return Engine.Objects.First(g => g.name == name);
	}

	static string Text(string name)
	{
		return Obj(name).GetComponent<TMP_Text>().text;
	}

	static System.Collections.Generic.List<string> Triggers()
	{
		// The trigger names set on Hoggy's animator.
		return Obj("Hoggy").GetComponent<Animator>().Triggers;
	}

	[Fact]
	public void FirstLaunchUnlocksHoggyAtFiftyWithSoundAndFiftyCoinsOnce()
	{
		// A fresh start unlocks only Hoggy, with all four stats at 50, sound on and 50 coins.
		Start("Main Screen", "wait 1");
		Assert.Empty(Errors());
		Assert.True(Hoggy.Unlocked);
		Assert.False(Character.BOUNCY.Unlocked);
		Assert.Equal(new float[] { 50, 50, 50, 50 }, new[] { Hoggy.Hungry, Hoggy.Energy, Hoggy.Train, Hoggy.Minigames });
		Assert.True(User.Sound);
		Assert.Equal(50, User.Currency);
		// Spending 30 and reloading leaves 20, so the 50 starting coins are given only once.
		Do("call EventManager.OnCurrency -30", "load Main Screen", "wait 1");
		Assert.Equal(20, User.Currency);
		Assert.True(Hoggy.Unlocked);
	}

	[Fact]
	public void P2FeedingThrowsTheFoodAndEveryThirdPaysFiveCoins()
	{
		// Three Guanaban items, and OnBuyItem refreshes the food panel.
		Main("call User.Item.SetItem Guanaban 3", "call EventManager.OnBuyItem", "wait 1");
		AudioSource.Played.Clear();
		Feed();
		Assert.Contains("Eat", Triggers());
		// Feeding plays the eat clip with this name.
		Assert.Contains("Hedgehog.Eat.Eat.L1", AudioSource.Played);
		Assert.Equal(2, User.Item.GetItem("Guanaban"));
		// One feed: Hungry goes 50 → 60, LevelEat becomes 10 and one item is used.
		Assert.Equal(60, Hoggy.Hungry);
		Assert.Equal(10, Hoggy.LevelEat);
		Feed();
		Feed();
		Assert.Equal(0, User.Item.GetItem("Guanaban"));
		Assert.Equal(30, Hoggy.LevelEat);
		// After the third feed the five-coin reward is still counting up (51–54); it reaches 55
		// after 4 s.
		Assert.InRange(User.Currency, 51, 54);
		Do("wait 4");
		Assert.Equal(55, User.Currency);
	}

	[Fact]
	public void P2AFullPetRejectsFoodAndWithoutStockTheOverlayShows()
	{
		Main("wait 1");
		// With nothing in stock, the NoItems overlay shows X0 and 0%, and clicking it opens the
		// no-items popup.
		Assert.NotNull(GameObject.Find("NoItems"));
		Assert.Equal("X0", Text("ItemQuantity"));
		Assert.Equal("0%", Text("ItemPercentage"));
		Do("click NoItems");
		Assert.Contains("popup: NoItemsPopupGo", Shown());
		// OnHungry 46 raises Hungry from 50 to 96, over 95.
		Do("click ClosePopup", "call User.Item.SetItem Guanaban 1", "call EventManager.OnBuyItem", "call EventManager.OnHungry 46", "wait 1");
		Assert.Null(GameObject.Find("NoItems"));
		Assert.True(Hoggy.Hungry > 95);
		Feed();
		// A full pet rejects the food: the item stays and LevelEat stays 46.
		Assert.Contains("RejectFood", Triggers());
		Assert.Equal(1, User.Item.GetItem("Guanaban"));
		Assert.Equal(46, Hoggy.LevelEat);
	}

	[Fact]
	public void P3ArrowsBrowseTheItemsInStockWrapping()
	{
		Main("call User.Item.SetItem Guanaban 1", "call User.Item.SetItem Kumewa 2", "call User.Item.SetItem \"Break Dance\" 3", "call EventManager.OnBuyItem", "wait 1");
		// The panel starts on Kumewa (2 at 50%). Right goes to Guanaban (1 at 10%), left comes
		// back, and left again wraps round to X1.
		Assert.Equal("X2 50%", Text("ItemQuantity") + " " + Text("ItemPercentage"));
		Do("click ItemRight");
		Assert.Equal("X1 10%", Text("ItemQuantity") + " " + Text("ItemPercentage"));
		Do("click ItemLeft");
		Assert.Equal("X2", Text("ItemQuantity"));
		Do("click ItemLeft");
		Assert.Equal("X1", Text("ItemQuantity"));
		Zone("TrainZone");
		// The training panel starts on Break Dance (3 at 50%); a Push Ups added later shows after
		// a left click, at 25%.
		Assert.Equal("X3 50%", Text("TrainingQuantity") + " " + Text("TrainingPercentage"));
		Do("call User.Item.SetItem \"Push Ups\" 1", "click TrainingLeft");
		Assert.Equal("X1 25%", Text("TrainingQuantity") + " " + Text("TrainingPercentage"));
		Do("call User.Item.SetItem Ultraelement 1", "call User.Item.SetItem \"Súper Ultraelement\" 2");
		Zone("EnergizerZone");
		// Ultraelement shows 1 at 20%; right goes to Súper Ultraelement (2 at 50%), and right
		// again wraps back to X1.
		Assert.Equal("X1 20%", Text("EnergizerQuantity") + " " + Text("EnergizerPercentage"));
		Do("click EnergizerRight");
		Assert.Equal("X2 50%", Text("EnergizerQuantity") + " " + Text("EnergizerPercentage"));
		Do("click EnergizerRight");
		Assert.Equal("X1", Text("EnergizerQuantity"));
	}

	[Fact]
	public void P4EnergizerRaisesAllFourPaysFiveThenWaitsADay()
	{
		Main("call User.Item.SetItem Ultraelement 2");
		Zone("EnergizerZone");
		Assert.Equal("X2 20%", Text("EnergizerQuantity") + " " + Text("EnergizerPercentage"));
		// One use raises all four stats 50 → 70 and all four levels to 20, uses one item and
		// stores the time of use.
		Do("click UseEnergizer");
		Assert.Equal(new float[] { 70, 70, 70, 70 }, new[] { Hoggy.Hungry, Hoggy.Energy, Hoggy.Train, Hoggy.Minigames });
		Assert.Equal(new float[] { 20, 20, 20, 20 }, new float[] { Hoggy.LevelEat, Hoggy.LevelSleep, Hoggy.LevelTrain, Hoggy.LevelMinigame });
		Assert.Equal(1, User.Item.GetItem("Ultraelement"));
		Assert.True((DateTime.Now - DateTime.FromBinary(User.EnergizerDate)).TotalSeconds < 60);
		// A second use within the day opens the countdown popup and changes nothing.
		Do("click UseEnergizer");
		Assert.Contains("popup: EnergitzerTime", Shown());
		Assert.Equal(1, User.Item.GetItem("Ultraelement"));
		Assert.Equal(20, Hoggy.LevelEat);
		Do("wait 4");
		// The five-coin reward is in after 4 s: 55.
		Assert.Equal(55, User.Currency);
	}

	[Fact]
	public void P4TheEnergizerPopupCountsDownTheDayAndAfterItTheUseGoesAhead()
	{
		Main("call User.Item.SetItem Ultraelement 1");
		Zone("EnergizerZone");
		// Last use 10 h ago: 24 − 10 = 14 h left, shown as 13:59:xx because a few seconds have
		// passed.
		User.EnergizerDate = DateTime.Now.AddHours(-10).ToBinary();
		Do("click UseEnergizer");
		Assert.StartsWith("13:59:", Text("EnergitzerTimeText"));
		Assert.Equal(1, User.Item.GetItem("Ultraelement"));
		// 30 h ago is more than a day, so the use goes ahead and spends the item.
		User.EnergizerDate = DateTime.Now.AddHours(-30).ToBinary();
		Do("click ClosePopup", "click UseEnergizer");
		Assert.Equal(0, User.Item.GetItem("Ultraelement"));
	}

	[Fact]
	public void P5TrainingTakesFiveExercisesThenSpendsTheItem()
	{
		Main("call User.Item.SetItem \"Push Ups\" 2");
		Zone("TrainZone");
		Do("wait 5");
		StartTrain();
		// After four of the five exercises LevelTrain is 20, 5 per exercise.
		Exercise(4);
		// An item consumed during the training does not start it again.
		Do("call EventManager.OnConsumeItem", "wait 2");
		// An item consumed during the training does not stop it: the exercise panel is still
		// there.
		Assert.NotNull(GameObject.Find("TrainExercise"));
		Assert.Equal(20, Hoggy.LevelTrain);
		// The fifth exercise makes 25; Train ends 27.5 above Hungry, and Energy and Minigames
		// equal Hungry.
		Exercise(1);
		Assert.Equal(25, Hoggy.LevelTrain);
		Assert.Equal(27.5f, Hoggy.Train - Hoggy.Hungry, 3);
		Assert.Equal(Hoggy.Hungry, Hoggy.Energy, 3);
		Assert.Equal(Hoggy.Hungry, Hoggy.Minigames, 3);
		// The item is spent only when the training closes, not at the fifth exercise.
		Assert.Equal(2, User.Item.GetItem("Push Ups"));
		Finish();
		Assert.Equal(1, User.Item.GetItem("Push Ups"));
		Assert.Contains("popup: TrainFinish", Shown());
		Assert.Null(GameObject.Find("TrainExercise"));
		Assert.NotNull(GameObject.Find("TrainItemSetup"));
	}

	[Fact]
	public void P5BreakDanceTakesThreeExercisesAndEveryThirdTrainingPaysTen()
	{
		Main("call User.Item.SetItem \"Break Dance\" 3");
		var shadow = Obj("Shadow").GetComponent<ShadowController>();
		// The Break Dance shadow position is changed before training, and each training checks
		// that the shadow takes it from this setup.
		shadow.TSetup.Hedgehog.BreakDance.Position = new Vector3(1, 2, 3);
		Zone("TrainZone");
		Do("wait 5");
		for (int i = 3; i > 0; i--)
		{
			StartTrain();
			Assert.Equal(new Vector3(1, 2, 3), shadow.T.position);
			// Break Dance has three exercises, so the fourth exercise mark is hidden (alpha 0).
			Assert.Equal(0, Obj("Exercise4").GetComponent<UnityEngine.UI.Image>().color.a);
			Exercise(3);
			Finish();
			Assert.Equal(i - 1, User.Item.GetItem("Break Dance"));
			Assert.Contains("popup: TrainFinish", Shown());
			Do("click ClosePopup");
		}
		Assert.Equal(50, User.Currency);
		Do("wait 6");
		// The third training pays 10 coins after a delay: 50, then 60.
		Assert.Equal(60, User.Currency);
	}

	[Fact]
	public void P5AHungryPetAsksForFoodAndATiredOneGetsTheEnergyPopup()
	{
		Main("call User.Item.SetItem \"Push Ups\" 1");
		Zone("TrainZone");
		// Hungry 50 − 45 = 5: StartTrain makes the pet ask for food, and no popup shows.
		Do("call EventManager.OnHungry -45", "click StartTrain", "wait 1");
		Assert.Contains("AskFood", Triggers());
		Assert.DoesNotContain("popup:", Shown());
		// Hunger is back at 50 but Energy is 5: the need-energy popup shows, no training starts
		// and the item is kept.
		Do("anim Characters AskFood", "wait 0.1", "anim Characters Idle", "call EventManager.OnHungry 45", "call EventManager.OnEnergy -45", "click StartTrain", "wait 1");
		Assert.Contains("popup: TrainNeedEnergy", Shown());
		Assert.Null(GameObject.Find("TrainExercise"));
		Assert.False(Hoggy.DoingTrain);
		Assert.Equal(1, User.Item.GetItem("Push Ups"));
	}

	[Fact]
	public void P6SleepRaisesEnergyShowingTheTimeLeftUntilWakeUp()
	{
		Main();
		Zone("SleepZone");
		Do("call EventManager.Anim.OnGoToSleep", "anim Characters Sleeping", "wait 2");
		Assert.True(Hoggy.IsSleeping);
		// After 2 s asleep, LevelSleep is between 1 and 3 and Energy is 50 plus it.
		Assert.InRange(Hoggy.LevelSleep, 1, 3);
		Assert.Equal(50 + Hoggy.LevelSleep, Hoggy.Energy, 3);
		// The remaining time is 100 − Energy seconds as hh:mm:ss, e.g. Energy 52 gives 00:00:48.
		Assert.Equal(TimeSpan.FromSeconds((int)(100 - Hoggy.Energy)).ToString(@"hh\:mm\:ss"), Text("RemainingTime"));
		float slept = Hoggy.LevelSleep;
		Do("call EventManager.Anim.OnWakeUp", "wait 2");
		Assert.False(Hoggy.IsSleeping);
		Assert.Contains("WakeUp", Triggers());
		// Waking sets the WakeUp trigger and leaves LevelSleep as it was.
		Assert.Equal(slept, Hoggy.LevelSleep);
	}

	[Fact]
	public void P7CaressPlaysAndCountsAndStrokingPaysCoins()
	{
		Main("wait 1");
		AudioSource.Played.Clear();
		// A caress sets the trigger, plays the clip and counts one tutorial caress.
		Do("call EventManager.Anim.OnCaressFaceLeft");
		Assert.Contains("Caress", Triggers());
		Assert.Contains("Hedgehog.Caress.FaceLeft.L1", AudioSource.Played);
		Assert.Equal(1, User.TutorialCaress);
		// A 300-unit drag on the TouchArea strokes the pet: 1 coin after 3 s, leaving 4 caress
		// coins.
		Do("anim Characters Caress", "wait 0.1", "anim Characters Idle", "drag TouchArea 0 300", "wait 3");
		Assert.Equal(51, User.Currency);
		Assert.Equal(4, User.CoinsCaress);
	}

	[Fact]
	public void CaressCoinsRunOutAndRefillOverTime()
	{
		// Three strokes use up the caress coins: 55 coins and none left.
		Main("drag TouchArea 0 300", "drag TouchArea 0 300", "drag TouchArea 0 300", "wait 5");
		Assert.Equal(55, User.Currency);
		Assert.Equal(0, User.CoinsCaress);
		// 16 s later one caress coin is back, and the next stroke spends it.
		Do("wait 16");
		Assert.Equal(1, User.CoinsCaress);
		Do("drag TouchArea 0 300", "wait 3");
		Assert.Equal(56, User.Currency);
		Assert.Equal(0, User.CoinsCaress);
	}

	[Fact]
	public void P8ZoneChangeShowsItsZoneWithItsAmbientAndItems()
	{
		Main("call User.Item.SetItem \"Push Ups\" 1", "wait 1");
		AudioSource.Played.Clear();
		// The train zone shows its background, panel and mask and plays its ambient sound; the eat
		// ones are hidden.
		Zone("TrainZone");
		Assert.NotNull(GameObject.Find("TrainBG"));
		Assert.NotNull(GameObject.Find("TrainPanel"));
		Assert.Null(GameObject.Find("EatBG"));
		Assert.Null(GameObject.Find("EatPanel"));
		Assert.NotNull(GameObject.Find("TrainMask"));
		Assert.Contains("AmbientSounds.Training", AudioSource.Played);
		Assert.Equal("X1", Text("TrainingQuantity"));
		Zone("SleepZone");
		Assert.NotNull(GameObject.Find("SleepPanel"));
		Assert.Null(GameObject.Find("TrainPanel"));
		// TrainMask may still exist but inactive, so the check goes through Engine.Objects with
		// activeSelf.
		Assert.Null(Engine.Objects.FirstOrDefault(g => g.name == "TrainMask" && g.activeSelf));
		Assert.Contains("AmbientSounds.Sleeping", AudioSource.Played);
		// Leaving the zone as a training finishes: the new zone's ambient stays.
		Do("call EventManager.OnFinishTrain", "call EventManager.OnZoneChange EatZone", "wait 3");
		// A training ends just as the zone changes to EatZone, and the ambient source ends up on
		// the EatEnergizer clip.
		Assert.Equal("AmbientSounds.EatEnergizer", Obj("ASAmbient").GetComponent<AudioSource>().clip.name);
	}
}
