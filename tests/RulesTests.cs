/*
 * Checks the save rules of User and Character directly, without scenes: clamped stats, level and
 * currency, item counts, codes, QR counts and language fallback. The constructor clears
 * PlayerPrefs so each test starts from empty saved state. The assembly attribute runs tests one at
 * a time because they share this global state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The saved-state rules that every job rests on, through the game's own User and Character.
public class RulesTests
{
	public RulesTests()
	{
		PlayerPrefs.DeleteAll();
	}

	[Fact]
	public void StatsStayBetweenZeroAndHundredAndLevelBetweenOneAndThree()
	{
		var pet = Character.BOUNCY;
		pet.Hungry = 140;
		pet.Energy = -20;
		Assert.Equal(100, pet.Hungry);
		Assert.Equal(0, pet.Energy);
		pet.Level = 0;
		Assert.Equal(1, pet.Level);
		pet.Level = 7;
		Assert.Equal(3, pet.Level);
		// Level is now 3, so Train reads 100 whatever is set, as level-3 stats are held.
		pet.Train = 10;
		Assert.Equal(100, pet.Train);
	}

	[Fact]
	public void CurrencyNeverGoesBelowZero()
	{
		User.Currency = 30;
		User.Currency -= 50;
		Assert.Equal(0, User.Currency);
	}

	[Fact]
	public void ItemCountsAddUpUnderTheLowerCasedName()
	{
		User.Item.SetItem("Push Ups", 2);
		User.Item.SetItem("push ups", 1);
		// Names are lower-cased and the counts add: 2 + 1 - 1 = 2.
		User.Item.SetItem("PUSH UPS", -1);
		Assert.Equal(2, User.Item.GetItem("Push Ups"));
	}

	[Fact]
	public void ACodeIsFoundOnlyWhileItIsListedAndNotYetUnlocked()
	{
		User.ItemCodes = new[] { "1111", "2222" };
		Assert.True(User.FindCode("1111"));
		Assert.False(User.FindCode("9999"));
		User.CodeUnlock("1111");
		Assert.True(User.IsThisCodeUnlocked("1111"));
		Assert.False(User.FindCode("1111"));
		Assert.False(User.IsThisCodeUnlocked("2222"));
	}

	[Fact]
	public void ScannedCodesAreRememberedAndEveryThirdUnlocksAnItem()
	{
		Assert.False(User.DoesThatQRCodeExist("a"));
		User.AddQRCode("a");
		User.AddQRCode("b;c");
		Assert.True(User.DoesThatQRCodeExist("a"));
		Assert.True(User.DoesThatQRCodeExist("b;c"));
		// Seven scans give 7 / 3 = 2 items under integer division.
		User.NumCodeQR = 7;
		Assert.Equal(2, User.QRItemsUnlocked);
	}

	[Fact]
	public void AnUnknownOrUnsetLanguageFallsBackToSpanish()
	{
		Assert.Equal(User.Languages.Spanish, User.LanguageEnum);
		User.Language = "Klingon";
		Assert.Equal(User.Languages.Spanish, User.LanguageEnum);
		User.Language = "German";
		Assert.Equal(User.Languages.German, User.LanguageEnum);
	}
}
