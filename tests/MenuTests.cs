using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void FirstStartUnlocksLevelOneAndASecondStartKeepsTheKeys ()
	{
		Assert.Equal (1, PlayerPrefs.GetInt ("levelUnlocked1"));
		Assert.Equal (0, PlayerPrefs.GetInt ("levelUnlocked2"));
		Assert.Equal (0, PlayerPrefs.GetInt ("levelUnlocked10"));
		Assert.True (PlayerPrefs.HasKey ("firstTimeHelp"));
		Assert.Equal ("0$", Text ("gameMoneyText"));
		PlayerPrefs.SetInt ("levelUnlocked3", 1);
		PlayerPrefs.SetInt ("gameMoneyTest1", 40);
		Engine.Load (0);
		Assert.Equal (1, Get<startMenuUIManager> ("Menu").levelUnlocked [3]);
		Assert.Equal ("40$", Text ("gameMoneyText"));
	}
}
