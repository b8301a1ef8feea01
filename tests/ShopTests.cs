/*
 * Runs the shop and QR jobs through the Play driver. ShopPlay.Main starts Main Screen with the
 * tutorial done, and Get and Card look up objects and shop cards in Engine.Objects. ShopTests
 * buys, unlocks and switches panels, checking User's currency and item counts. QRTests sends
 * scanned codes to a code-check server. Its static constructor starts that server on a free local
 * port and points WWW_PROXY at it unless the variable is already set.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Jobs S1–S7 (shop, locked items, QR codes, unlock flags) through the example's scenes, then the rules
// that they rest on.
public abstract class ShopPlay : Play
{
	// Main Screen after the tutorial (popups show only then).
	protected void Main(params string[] lines)
	{
		// The one-second wait lets the scene come up before the test's own lines run.
		Start("Main Screen", new[] { "call User.set_TutorialDone True", "wait 1" }.Concat(lines).ToArray());
	}

	protected static T Get<T>(string name) where T : Component
	{
		// First throws InvalidOperationException when no object has that name.
		return Engine.Objects.First(g => g.name == name).GetComponent<T>();
	}

	// The shop card of that item.
	protected static Item Card(string name)
	{
		// Cards are matched by the name text they display.
		return Engine.Objects.Select(g => g.GetComponent<Item>()).First(i => i != null && i.ItemName.text == name);
	}
}

public class ShopTests : ShopPlay
{
	[Fact]
	public void S1_TheShopListsTheCatalogueByTypeAndSwitchesPanels()
	{
		Main("click ShopButton");
		Assert.Equal(new[] { "3333", "4444", "1111", "2222" }, User.ItemCodes);
		var cards = Engine.Objects.Where(g => g.GetComponent<Item>() != null && g.transform.parent.name.EndsWith("Panel"))
			.Select(g => g.transform.parent.name + ":" + g.GetComponent<Item>().ItemName.text);
		// Ten cards in catalogue order, each placed in the panel for its type.
		Assert.Equal("FruitsPanel:Guanaban BugsPanel:Ketungo SpecialItemsPanel:Kumewa PlantsPanel:Pitaya TrainingsPanel:Push Ups TrainingsPanel:Tree Arms TrainingsPanel:Squats SpecialItemsPanel:Break Dance EnergeticsPanel:Ultraelement SpecialItemsPanel:Súper Ultraelement", string.Join(" ", cards));
		Assert.Contains("ItemName: Guanaban", Shown());
		Do("click TrainingsTab");
		Assert.Contains("ItemName: Push Ups", Shown());
		Assert.DoesNotContain("Guanaban", Shown());
		Do("click FoodsTab", "click BugsTab");
		Assert.Contains("ItemName: Ketungo", Shown());
		Do("send Shop ShowSpecialItemsPanel");
		Assert.Contains("ItemName: Kumewa", Shown());
		Assert.DoesNotContain("Ketungo", Shown());
		// MovePanel slides a panel over time: after a second it sits at x = -300, and once moved
		// back to 0 it becomes the scroll rect's content.
		Do("send Shop MovePanel EnergeticsPanel -300", "wait 1");
		Assert.Equal(new Vector2(-300, 0), Get<RectTransform>("EnergeticsPanel").anchoredPosition);
		Do("send Shop MovePanel EnergeticsPanel 0", "wait 1");
		Assert.Same(Get<RectTransform>("EnergeticsPanel"), Get<ShopController>("Shop").ScrollRectContent.content);
	}

	[Fact]
	public void S2_BuyingAnItemSpendsItsPriceAndPutsItInItsZone()
	{
		// Guanaban, the first card, takes the balance from 50 to 40.
		Main("click ShopButton", "click BuyButton");
		Assert.Equal(40, User.Currency);
		Assert.Equal(1, User.Item.GetItem("Guanaban"));
		var shown = Shown();
		Assert.Contains("popup: ItemBought", shown);
		Assert.Contains("ItemQuantity: X1", shown);
	}

	[Fact]
	public void S3_ALockedSpecialItemInSpanishOpensTheQRScannerInPlace()
	{
		// Spanish is the default language, so the locked special item opens the camera while the
		// scene stays Main Screen.
		Main("click ShopButton", "send Shop ShowSpecialItemsPanel", "click BuyButton");
		Assert.Contains("Scanner opens the camera", Output);
		Assert.Contains("scene: Main Screen", Shown());
		Assert.Equal(0, User.Item.GetItem("Kumewa"));
	}

	[Fact]
	public void S4_AnEnergeticItemBuysAsTheShopDoes()
	{
		// One buy takes the balance from 50 to 20; the second, with too little left, changes
		// neither the balance nor the count.
		Main("send EnergeticItem SetupItem Ultraelement Ultraelement 20 30 False", "click EnergeticBuyButton");
		Assert.Equal(20, User.Currency);
		Assert.Equal(1, User.Item.GetItem("Ultraelement"));
		Do("click EnergeticBuyButton");
		Assert.Equal(20, User.Currency);
		Assert.Equal(1, User.Item.GetItem("Ultraelement"));
	}

	[Fact]
	public void S6_QRGUIOpensTheZBarScannerWithTheRearCamera()
	{
		Start("Test", "click QR Start!");
		Assert.Contains("ZBar scanner opens: camera ZBAR_CAMERA_DEVICE_REAR", Output);
	}

	[Fact]
	public void S7_CodesAndUnlockFlagsDecideWhatTheShopSells()
	{
		Main("call VuforiaPPref.Unlock \"Break Dance\"", "call VuforiaPPref.Unlock Kumewa", "call VuforiaPPref.Lock Kumewa",
			"call User.CodeUnlock 2222", "click ShopButton", "send Shop ShowSpecialItemsPanel",
			"call User.FindCode 3333", "call User.FindCode 2222");
		// After these flags, exactly one special card still shows UNLOCK.
		Assert.Single(Shown().Split('\n'), l => l.Contains("BuyText: UNLOCK"));
		// 3333 is listed and not unlocked, so FindCode returns true; 2222 has been unlocked, so
		// FindCode returns false.
		Assert.Contains("User.FindCode = True", Output);
		Assert.Contains("User.FindCode = False", Output);
		Card("Break Dance").BuyButton.Press();
		Assert.Equal(1, User.Item.GetItem("Break Dance"));
		Do("call VuforiaPPref.set_UnlockAll True", "load Main Screen", "wait 1", "click ShopButton", "send Shop ShowSpecialItemsPanel");
		Assert.DoesNotContain("UNLOCK", Shown());
		// DeleteAll clears everything: the balance reads 0, not the starting 50, and the tutorial
		// is no longer done.
		Do("call VuforiaPPref.DeleteAll");
		Assert.Equal(0, User.Currency);
		Assert.False(User.TutorialDone);
	}

	[Fact]
	public void TooFewCoinsOpenNotEnoughMoneyUntilCoinsComeAgain()
	{
		// Each Push Ups buy costs 20, so the balance goes 50, 30, 10, and the third press opens
		// NotEnoughMoney.
		Main("click ShopButton", "click TrainingsTab", "click BuyButton", "click BuyButton", "click BuyButton");
		Assert.Equal(10, User.Currency);
		Assert.Equal(2, User.Item.GetItem("Push Ups"));
		Assert.Contains("popup: NotEnoughMoney", Shown());
		// Adding 20 gives 30, so one more buy goes through and leaves 10.
		Do("call EventManager.OnCurrency 20", "click BuyButton");
		Assert.Equal(10, User.Currency);
		Assert.Equal(3, User.Item.GetItem("Push Ups"));
	}

	[Fact]
	public void LockedItemsAreGreyedAndCodeUnlockedOnesSellAsExclusive()
	{
		Main("call User.CodeUnlock 1111", "click ShopButton", "send Shop ShowSpecialItemsPanel");
		var locked = Card("Kumewa");
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), locked.ItemImage.color);
		Assert.True(locked.LockGo.activeSelf);
		var exclusive = Card("Break Dance");
		Assert.Equal(Color.white, exclusive.ItemImage.color);
		Assert.False(exclusive.LockGo.activeSelf);
		Assert.Equal("ExclusiveBG", exclusive.BG.sprite.name);
		exclusive.BuyButton.Press();
		Assert.Equal(1, User.Item.GetItem("Break Dance"));
		Assert.Contains("popup: TrainBought", Shown());
	}

	[Fact]
	public void OtherLanguagesAskForACodeAndSpanishGoesToScanUnlockForAPlainItem()
	{
		Main("call User.set_Language English", "click ShopButton", "click SpecialTab", "click BuyButton");
		Assert.Contains("popup: CodeUnlock", Shown());
		Assert.DoesNotContain("Scanner opens", Output);
		// The second run starts the scene again and sends the plain Plants item through Loading to
		// ScanUnlock.
		Main("click ShopButton", "click FoodsTab", "click PlantsTab", "click BuyButton", "wait 1");
		Assert.Contains("Scene loaded: Loading", Output);
		Assert.Contains("scene: ScanUnlock", Shown());
	}
}

// S5: the QR scanner and the code-check server. Without WWW_PROXY (a plain `dotnet test`) the server runs
// here, on a free port.
public class QRTests : ShopPlay
{
	static QRTests()
	{
		// Binding port 0 gets a free port, which is released so the server can take it. The
		// background thread does not keep the test run alive. SpinUntil waits up to 5 seconds for
		// a connection to succeed.
		if (Environment.GetEnvironmentVariable("WWW_PROXY") != null)
			return;
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		string port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
		free.Stop();
		new Thread(() => CodeCheckServer.Main(new[] { port })) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("WWW_PROXY", "http://127.0.0.1:" + port);
		SpinWait.SpinUntil(() => { try { new TcpClient("127.0.0.1", int.Parse(port)).Dispose(); return true; } catch (SocketException) { return false; } }, 5000);
	}

	// Scans the codes, closing the popup between them.
	void Scan(params string[] codes)
	{
		for (int i = 0; i < codes.Length; i++)
		{
			// Every scan leaves a popup open, so each scan after the first closes it first.
			if (i > 0)
				Do("click QRClose");
			Do("click ScanButton", "scan http://m.brand.example/h/" + codes[i]);
		}
	}

	[Fact]
	public void S5_AcceptedCodesCountAndEveryThirdUpToNineGivesItsRewardThenReturnsToMain()
	{
		Main();
		Scan("A001");
		Assert.Equal(1, User.NumCodeQR);
		Assert.Contains("Escanea dos códigos QR más", Shown());
		Do("click QRClose");
		// Every third accepted code gives a reward and 20 coins: 50 becomes 70 here, then 90 after
		// the sixth and 110 after the ninth, while the tenth gives nothing.
		Scan("A002", "A003");
		Assert.Contains("Has desbloqueado el baile break dance", Shown());
		Assert.Equal(70, User.Currency);
		Assert.True(User.IsThisCodeUnlocked("1111"));
		Assert.Equal(1, User.Item.GetItem("Break Dance"));
		Clear();
		// Closing the reward popup reloads Main Screen through Loading, with no QR popup left.
		Do("click QRClose", "wait 1");
		Assert.Contains("Scene loaded: Loading", Output);
		Assert.Contains("Scene loaded: Main Screen", Output);
		Assert.DoesNotContain("popup: QRPopup", Shown());
		Scan("A004", "A005", "A006");
		Assert.Contains("Has desbloqueado un súper Ultraelement", Shown());
		Assert.Equal(90, User.Currency);
		Assert.True(User.IsThisCodeUnlocked("2222"));
		Assert.Equal(1, User.Item.GetItem("Súper Ultraelement"));
		Do("click QRClose", "wait 1");
		Scan("A007", "A008", "A009");
		Assert.Contains("Has desbloqueado a Kumewa", Shown());
		Assert.Equal(110, User.Currency);
		Assert.True(User.IsThisCodeUnlocked("3333"));
		Assert.Equal(1, User.Item.GetItem("Kumewa"));
		Do("click QRClose", "wait 1");
		Scan("A010");
		Assert.Contains("Ya has desbloqueado todos los power-ups", Shown());
		Assert.Equal(110, User.Currency);
	}

	[Fact]
	public void ARefusedCodeOrAnUnreachableServerShowsTheErrorPopup()
	{
		Main();
		Scan("Z999");
		Assert.Contains("WWW Error: 404", Output);
		Assert.Contains("Este código QR no existe", Shown());
		string proxy = Environment.GetEnvironmentVariable("WWW_PROXY");
		// Port 9 on the local host is used as a server that cannot be reached.
		Environment.SetEnvironmentVariable("WWW_PROXY", "http://127.0.0.1:9");
		try
		{
			Clear();
			Do("click QRClose");
			Scan("A001");
		}
		finally
		{
			Environment.SetEnvironmentVariable("WWW_PROXY", proxy);
		}
		Assert.Contains("WWW Error", Output);
		Assert.Contains("Este código QR no existe", Shown());
		// A code whose request failed is not counted, so A001 is accepted on the next scan.
		Assert.Equal(0, User.NumCodeQR);
		// The code that did not get through may be scanned again.
		Do("click QRClose");
		Scan("A001");
		Assert.Equal(1, User.NumCodeQR);
	}

	[Fact]
	public void AForeignTextOrARepeatedCodeIsTurnedAwayWithoutAsking()
	{
		Main();
		// The text from the other host is refused before any request is made, since WaitForRequest
		// never appears in the output.
		Do("click ScanButton", "scan https://www.example.org/h/A001");
		Assert.Contains("Este código QR no existe", Shown());
		Assert.DoesNotContain("WaitForRequest", Output);
		Do("click QRClose");
		Scan("A001");
		Do("click QRClose");
		Clear();
		// The repeated A001 is refused without a request, and the count stays at 1.
		Scan("A001");
		Assert.Contains("Ya has escaneado este Código QR", Shown());
		Assert.DoesNotContain("WaitForRequest", Output);
		Assert.Equal(1, User.NumCodeQR);
	}
}
