/*
 * Menu tests act on the scene-0 menu that the base class loads from wiped PlayerPrefs. MenuTests
 * checks first-start defaults and that a reload keeps saved keys. MenuJobTests taps menu buttons
 * and checks which panels exist, the saved keys, the loaded scene and the printed lines.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void FirstStartUnlocksLevelOneAndASecondStartKeepsTheKeys ()
	{
		// On a first start only level one is unlocked, the firstTimeHelp key exists and the coin
		// text reads "0$".
		Assert.Equal (1, PlayerPrefs.GetInt ("levelUnlocked1"));
		Assert.Equal (0, PlayerPrefs.GetInt ("levelUnlocked2"));
		Assert.Equal (0, PlayerPrefs.GetInt ("levelUnlocked10"));
		Assert.True (PlayerPrefs.HasKey ("firstTimeHelp"));
		Assert.Equal ("0$", Text ("gameMoneyText"));
		PlayerPrefs.SetInt ("levelUnlocked3", 1);
		PlayerPrefs.SetInt ("gameMoneyTest1", 40);
		Engine.Load (0);
		// levelUnlocked is indexed by level number, so the saved levelUnlocked3 key appears at
		// index 3 after the reload.
		Assert.Equal (1, Get<startMenuUIManager> ("Menu").levelUnlocked [3]);
		Assert.Equal ("40$", Text ("gameMoneyText"));
	}
}

public class MenuJobTests : Play
{
	[Fact]
	public void StartGameShowsThePickerAndHelpOnlyOnTheFirstStartAndTheAdOncePerRun ()
	{
		// The start ad is printed on the first startGame tap only, because the base class resets
		// AdController.startAdDisplayed once per test and a scene reload does not. Help appears
		// only while firstTimeHelp is unset, and that first tap sets it to 1.
		Assert.Contains ("Ad shown", Do ("tap Menu startGame"));
		Assert.False (Shown ("mainUI"));
		Assert.True (Shown ("levelSelect") && Shown ("helpGameObject"));
		Assert.Equal (1, PlayerPrefs.GetInt ("firstTimeHelp"));
		Engine.Load (0);
		Assert.DoesNotContain ("Ad shown", Do ("tap Menu startGame"));
		Assert.True (Shown ("levelSelect"));
		Assert.False (Shown ("helpGameObject"));
	}

	[Fact]
	public void LevelPickerStaysWithinOneToTenAndLoadsOnlyUnlockedLevels ()
	{
		// With level one locked, tapping left at level one stays on 1. Done on a locked level
		// shows the lock image, hides the done button and stays in scene 0.
		PlayerPrefs.SetInt ("levelUnlocked1", 0);
		PlayerPrefs.SetInt ("levelUnlocked2", 1);
		Engine.Load (0);
		var menu = Get<startMenuUIManager> ("Menu");
		Do ("tap Menu startGame", "tap Menu levelSelectLeftBtn", "tap Menu levelSelectDoneBtn");
		Assert.Equal (1, menu.levelSelectCount);
		Assert.True (Shown ("lockImage") && Shown ("lockImageText"));
		Assert.False (Shown ("doneButton"));
		Assert.Equal (0, Application.loadedLevel);
		// Twelve right taps stop at 10. Eight left taps then reach level 2, which is unlocked, so
		// done loads scene 2.
		for (int i = 0; i < 12; i++)
			Do ("tap Menu levelSelectRightBtn");
		Assert.Equal (10, menu.levelSelectCount);
		Assert.Equal ("level10", Get<Renderer> ("levelSelectSprite").material.mainTexture.name);
		for (int i = 0; i < 8; i++)
			Do ("tap Menu levelSelectLeftBtn");
		Assert.Equal ("level2", Get<Renderer> ("levelSelectSprite").material.mainTexture.name);
		Assert.False (Shown ("lockImage"));
		Do ("tap Menu levelSelectDoneBtn");
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void SoundButtonTogglesTheSavedValueAndItsText ()
	{
		// Each tap flips SoundValue between 0 and 1 and the label between "Off" and "On".
		Do ("tap Menu optionsMenuBtn", "tap Menu optionsMenuSoundBtn");
		Assert.Equal (0, PlayerPrefs.GetInt ("SoundValue"));
		Assert.Equal ("Off", Text ("optionsMenuSoundTextBtn"));
		Do ("tap Menu optionsMenuSoundBtn");
		Assert.Equal (1, PlayerPrefs.GetInt ("SoundValue"));
		Assert.Equal ("On", Text ("optionsMenuSoundTextBtn"));
		Do ("tap Menu optionsMenuBackBtn");
		Assert.True (Shown ("mainUI"));
		Assert.False (Shown ("optionsMenu"));
	}

	[Fact]
	public void HelpClosesToTheMainMenuOrToThePickerItWasOpenedOver ()
	{
		// Help returns to wherever it was opened from: the main menu, or the level picker that
		// startGame opens it over on a first start.
		Do ("tap Menu helpBtn");
		Assert.False (Shown ("mainUI"));
		Do ("tap Menu helpBtnBack");
		Assert.True (Shown ("mainUI"));
		Do ("tap Menu startGame", "tap Menu helpBtnBack");
		Assert.False (Shown ("helpGameObject") || Shown ("mainUI"));
		Assert.True (Shown ("levelSelect"));
	}

	[Fact]
	public void EscapeClosesEverySubmenu ()
	{
		// Escape closes the picker, help and options together and shows the main menu again.
		Do ("tap Menu startGame", "tap Menu optionsMenuBtn", "key escape");
		Assert.True (Shown ("mainUI"));
		Assert.False (Shown ("levelSelect") || Shown ("helpGameObject") || Shown ("optionsMenu"));
	}

	[Fact]
	public void ExcavatorButtonLoadsTheShop ()
	{
		Do ("tap Menu excavSelect");
		Assert.Equal ("LevelSelectScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void LinksOpenAndTheRatingPromptShows ()
	{
		// Each button prints the address it opens or a line saying the prompt opened.
		string said = Do ("tap Menu optionsMenuRateApp", "tap Menu optionsMenuShareFB", "tap Menu deerhunter", "tap Menu renrinixRate");
		Assert.Contains ("Open URL market://details?id=com.examplestudio.excavator", said);
		Assert.Contains ("Open URL https://www.facebook.com/examplestudio", said);
		Assert.Contains ("Rating prompt opened", said);
	}

	[Fact]
	public void QuitShowsTheExitAdThenQuits ()
	{
		// Carriage returns are removed so the exact two-line output, exit ad first and then quit,
		// compares equally whatever the line ending.
		Assert.Equal ("Exit ad shown\nApplication quits\n", Do ("tap Menu quitGame").Replace ("\r", ""));
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void StoreButtonsReachBillingWhichBuysNothing ()
	{
		// The billing buttons print a failed purchase and an empty restore.
		string said = Do ("tap Menu noAds", "tap Menu refreshPurchases");
		Assert.Contains ("Purchase of No Ads not paid", said);
		Assert.Contains ("nothing to restore", said);
	}
}
