/*
 * Runs the start menu. It switches between the main, options, help and level select panels, keeps
 * a level index from 1 to 10 with its preview texture, and loads that level's scene only when it
 * is unlocked. Awake seeds and reads the unlock flags and the help-shown flag in PlayerPrefs,
 * Start reads the coin balance, and Update keeps the lock overlay and escape handling in step with
 * the current index. Other handlers open store pages, ads and purchases.
 */
using UnityEngine;

[System.Serializable]
public class startMenuUIManager : MonoBehaviour {
	
	public GameObject helpGameObject;
	public GameObject loadingScreen;
	public GameObject optionsMenu;
	public GameObject levelSelect;
	public GameObject mainUI;
	public tk2dTextMesh optionsMenuSoundTextBtn;
	public int soundTriggerCount;
	
	public GameObject levelSelectSprite;
	public int levelSelectCount;
	public Texture[] levelTx;
	
	public int gameMoney;
	public tk2dTextMesh gameMoneyText;
	
	public int[] levelUnlocked;
	
	public int firstTimeHelp;
	
	public GameObject lockImage;
	public GameObject lockImageText;
	
	public GameObject doneButton;
	
	public virtual void Awake () {
		
		if(!PlayerPrefs.HasKey("firstTimeHelp"))
		{
		PlayerPrefs.SetInt("firstTimeHelp", 0);
		}
		
	
	
	// Runs only on first launch, detected by the absence of levelUnlocked1. Levels 1 to 10 are
	// written as locked, and then level 1 is unlocked.
	if(!PlayerPrefs.HasKey("levelUnlocked1"))
	{
		for(int i = 1; i < 11; i ++)
		{
			
			PlayerPrefs.SetInt("levelUnlocked"+i.ToString(), 0);
			PlayerPrefs.SetInt("levelUnlocked1", 1);
			
		
			
		}
		
		
	}
	else
	print("keys Okay");
		
		
		// Slots 1 to 10 are filled, so the array needs at least 11 entries. The level index never
		// goes below 1.
		levelUnlocked[1] = PlayerPrefs.GetInt("levelUnlocked1");
		levelUnlocked[2] = PlayerPrefs.GetInt("levelUnlocked2");
		levelUnlocked[3] = PlayerPrefs.GetInt("levelUnlocked3");
		levelUnlocked[4] = PlayerPrefs.GetInt("levelUnlocked4");
		levelUnlocked[5] = PlayerPrefs.GetInt("levelUnlocked5");
		levelUnlocked[6] = PlayerPrefs.GetInt("levelUnlocked6");
		levelUnlocked[7] = PlayerPrefs.GetInt("levelUnlocked7");
		levelUnlocked[8] = PlayerPrefs.GetInt("levelUnlocked8");
		levelUnlocked[9] = PlayerPrefs.GetInt("levelUnlocked9");
		levelUnlocked[10] = PlayerPrefs.GetInt("levelUnlocked10");
	
		firstTimeHelp = PlayerPrefs.GetInt("firstTimeHelp");
	
	}
	
	public virtual void Start () {
	
		Time.timeScale = 1;
		levelSelectCount = 1;
		// Sound is reset to on every time this scene starts, and the next toggle turns it off
		// while soundTriggerCount is 0.
		PlayerPrefs.SetInt("SoundValue", 1);
		
		
		gameMoney = PlayerPrefs.GetInt("gameMoneyTest1");
		gameMoneyText.text = gameMoney.ToString()+"$";
	}
	
	public virtual void Update () {
		
		// Checked every frame, so the lock overlay and done button follow each left or right step.
		if(levelUnlocked[levelSelectCount] == 1)
		{
		lockImage.SetActive(false);
		lockImageText.SetActive(false);
		doneButton.SetActive(true);
		}
		else
		{
		lockImage.SetActive(true);
		lockImageText.SetActive(true);
		doneButton.SetActive(false);
		}
		

		
		if(Input.GetKeyDown("escape"))
		{
			Debug.Log("Yups!!!");
			// Escape restores the main panel only when it is hidden, and first closes every other
			// panel.
			if(!mainUI.active)
			{
			helpGameObject.SetActive(false);
			optionsMenu.SetActive(false);
			levelSelect.SetActive(false);
			mainUI.SetActive(true);
			
			}
		}
	
		
	}
	
	public virtual void excavSelect()
	{
		Application.LoadLevel("LevelSelectScene");
	}
	
	public virtual void deerhunter()
	{
		Application.OpenURL("market://details?id=com.examplestudio.excavator");
	}
	
	public virtual void renrinixRate()
	{
		Fendator_Rate.RatePlugin.instance.RatePopUp();
	}
	
	public virtual void levelSelectLeftBtn()
	{
		
		if(levelSelectCount > 1)
		{
			
		levelSelectCount -=1;
		// levelTx is indexed like levelUnlocked, by level number 1 to 10.
		levelSelectSprite.GetComponent<Renderer>().material.mainTexture = levelTx[levelSelectCount];
		}
		
	}
	
	public virtual void levelSelectRightBtn()
	{
	
		if(levelSelectCount < 10)
		{
		
		levelSelectCount +=1;
		levelSelectSprite.GetComponent<Renderer>().material.mainTexture = levelTx[levelSelectCount];
			
		}
		
	}
	
	public virtual void levelSelectBackBtn()
	{
		levelSelect.SetActive(false);
		mainUI.SetActive(true);
	}
	
	public virtual void levelSelectDoneBtn()
	{
		if(levelUnlocked[levelSelectCount] == 1)
		Application.LoadLevel(levelSelectCount);
	}
	
	public virtual void optionsMenuRateApp()
	{
		Debug.Log("rateApp");
		Application.OpenURL("market://details?id=com.examplestudio.excavator");
	}
	
	public virtual void optionsMenuBtn()
	{
		optionsMenu.SetActive(true);
		mainUI.SetActive(false);
	}
	
	public virtual void optionsMenuBackBtn()
	{
		optionsMenu.SetActive(false);
		mainUI.SetActive(true);
	}
	
	public virtual void optionsMenuSoundBtn()
	{
		// Alternates off and on. A count of 0 stores SoundValue 0 and becomes 1, and any other
		// count stores 1 and resets to 0.
		if(soundTriggerCount == 0)
		{
		PlayerPrefs.SetInt("SoundValue", 0);
		optionsMenuSoundTextBtn.text = LanguageManager.instance.Get("off");
		soundTriggerCount +=1;
		
		}
		else
		{
		PlayerPrefs.SetInt("SoundValue", 1);
		optionsMenuSoundTextBtn.text = LanguageManager.instance.Get("on");
		soundTriggerCount=0;
		}
	}
	
	public virtual void optionsMenuShareFB()
	{
		Application.OpenURL("https://www.facebook.com/examplestudio");
	}
	
	public virtual void helpBtn()
	{
		helpGameObject.SetActive(true);
		mainUI.SetActive(false);
	}
	
	public virtual void helpBtnBack()
	{
		helpGameObject.SetActive(false);
		// startGame can open help on top of level select, so the main panel comes back only when
		// level select is not showing.
		if(!levelSelect.active)
		mainUI.SetActive(true);
	
	
	}
	
	public virtual void startGame()
	{
		
		mainUI.SetActive(false);
		
		// The static flag limits the start ad to one showing for as long as the flag stays set.
		if(!AdController.startAdDisplayed)
		{
			AdController.startAdDisplayed = true;
			AdController.showAds();
		}
		firstTimeHelp = PlayerPrefs.GetInt("firstTimeHelp");
		
		// The first press of start shows help over level select once, then stores 1 so later
		// starts skip it.
		if(firstTimeHelp == 0)
		{
		PlayerPrefs.SetInt("firstTimeHelp", 1);
		
		helpGameObject.SetActive(true);
		}
		
		levelSelect.SetActive(true);
		
		
	}
	
	public virtual void quitGame()
	{
		AdMediator.showInterstitialExit();
	}
	
	public virtual void noAds()
	{
		GameObject.Find("InApps").SendMessage("BuyWithString", "No Ads");
	}
	
	public virtual void refreshPurchases()
	{
		Debug.Log("Trying to refresh");
		GameObject.Find("InApps").SendMessage("Refresh");
	}
	
	
	
	
}
