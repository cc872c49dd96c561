/*
 * Shop tests open the excavator shop from the menu through Open, which saves the coin count,
 * optionally marks one machine as owned, taps excavSelect and waits a tenth of a second. The tests
 * then browse, buy and choose machines and check prices, ownership flags, coins and the loaded
 * scene. Saving excav22 shows up as index 2 in excavUnlocked, beside the machine at index 0, which
 * is always owned.
 */
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
	levelSelectManager Open (int coins, string owned = null)
	{
		PlayerPrefs.SetInt ("gameMoneyTest1", coins);
		if (owned != null)
			PlayerPrefs.SetInt (owned, 1);
		Do ("tap Menu excavSelect", "wait 0.1");
		return Get<levelSelectManager> ("Shop");
	}

	[Fact]
	public void OpeningShowsCoinsAndOwnedExcavatorsAndMovesTheCamera ()
	{
		var shop = Open (120, "excav22");
		Assert.Equal ("120$", Text ("availableCoinsText"));
		Assert.Equal (new [] { 1, 0, 1, 0 }, shop.excavUnlocked);
		Assert.Equal (-30, shop.transform.position.z, 2);
		Assert.Equal (1, GameObject.Find ("excavator3").transform.eulerAngles.y, 1);
	}

	[Fact]
	public void BrowsingStaysWithinTheFourExcavatorsAndShowsPriceOrDone ()
	{
		var shop = Open (0, "excav22");
		// Browsing is clamped to indexes 0 to 3, moved by the buttons or by keys a and s. An owned
		// machine shows the done button. Others show the buy button and the two extra cost labels,
		// and the texts read 150, 350 and 750 for indexes 1 to 3.
		Do ("tap Shop moveLeft", "key a");
		Assert.Equal (0, shop.i);
		Assert.Equal ("0$", Text ("costText"));
		Assert.True (Shown ("doneButton"));
		Assert.False (Shown ("buyButton") || Shown ("costText11") || Shown ("costText22"));
		Do ("tap Shop moveRight", "wait 0.02");
		Assert.Equal ("150$", Text ("costText"));
		Assert.True (Shown ("buyButton") && Shown ("costText11") && Shown ("costText22"));
		Assert.False (Shown ("doneButton"));
		Do ("key s", "wait 0.02");
		Assert.Equal ("350$", Text ("costText"));
		Assert.True (Shown ("doneButton"));
		Do ("key s", "tap Shop moveRight", "key s", "wait 0.02");
		Assert.Equal (3, shop.i);
		Assert.Equal ("750$", Text ("costText"));
	}

	[Fact]
	public void BuyingPaysAndSavesTheExcavatorOrShowsNotEnoughMoney ()
	{
		var shop = Open (400);
		// Buying index 2 with 400 coins costs 350, leaving 50 and saving excav22. Index 3 at 750
		// is refused, and nothing is unlocked or charged.
		Do ("tap Shop moveRight", "tap Shop moveRight", "tap Shop buyBtn");
		Assert.Equal (50, PlayerPrefs.GetInt ("gameMoneyTest1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("excav22"));
		Assert.Equal ("50$", Text ("availableCoinsText"));
		Do ("tap Shop moveRight", "tap Shop buyBtn");
		Assert.True (Shown ("notEnoughMoney"));
		Assert.Equal (0, shop.excavUnlocked [3]);
		Assert.Equal (50, PlayerPrefs.GetInt ("gameMoneyTest1"));
		Do ("tap Shop notEnoughMoneyOK");
		Assert.False (Shown ("notEnoughMoney"));
		Do ("tap Shop backBtn", "tap Menu excavSelect");
		Assert.Equal (1, Get<levelSelectManager> ("Shop").excavUnlocked [2]);
	}

	[Fact]
	public void DoneSavesTheChoiceAndReturnsToTheMenuAfterASecond ()
	{
		Open (0);
		// Done saves the chosen index and goes back to scene 0 after about a second; until then
		// scene 11 is still loaded.
		Do ("tap Shop moveRight", "tap Shop doneBtn", "wait 0.9");
		Assert.Equal (1, PlayerPrefs.GetInt ("excavator"));
		Assert.Equal (11, Application.loadedLevel);
		Do ("wait 0.1");
		Assert.Equal (0, Application.loadedLevel);
		Do ("tap Menu excavSelect", "key escape");
		Assert.Equal (0, Application.loadedLevel);
		Do ("tap Menu excavSelect", "tap Shop backBtn");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void KeyCAddsAHundredCoinsToTheDisplay ()
	{
		Open (5);
		// Key c adds 100 coins to the display, so 5 becomes "105$".
		Do ("key c");
		Assert.Equal ("105$", Text ("availableCoinsText"));
	}
}
