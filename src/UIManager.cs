/*
 * Runs the excavator's touch controls and HUD, and the level's win and loss flow. Joystick and
 * slider handlers measure how far each control sits from the rest position recorded in Start. They
 * pass that offset to the player's excavatorControlManager and turn the lever models to match.
 * Update counts a minutes-and-seconds timer down while the joystick camera is active, and shows
 * the lost screen once the minutes run out. Cube counts from the sensors and sand drops both lead
 * to gameWon, which pays money and unlocks the next level in PlayerPrefs at most once per scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
	public GameObject player;
	public GameObject JoystickSlider1;
	public GameObject JoystickSlider2;
	public GameObject JoystickSlider3;

	/// <summary>
	/// Rest positions of the three sliders. Start records them right after ResetJoystick1 to 3 set
	/// each slider to local x 0.17, so a slider at rest gives an offset of zero.
	/// </summary>
	Vector3 JoystickSlider1StartPos;
	Vector3 JoystickSlider2StartPos;
	Vector3 JoystickSlider3StartPos;

	public float gameTimer;
	public tk2dTextMesh gameTimerTextMesh;
	public int gameLoseTime;
	public float gameTimer2;
	public Camera internalCam;
	public Camera externalCam;
	public int camSwitchCount;
	public GameObject pauseMenuGameObject;
	public GameObject rateMenuGameObject;

	public GameObject leftJoystick;
	public GameObject rightJoystick;
	
	private Vector3 leftJoystickStartPos;
	private Vector3 rightJoystickStartPos;
	
	/// <summary>
	/// Set by the first updateExcavatorMovementAndRotation call and cleared by
	/// ResetLeftTouchJoystick; while it is true, Update sends the joystick offset to the excavator
	/// every frame.
	/// </summary>
	private bool updateMovement;

	public GameObject rotateCam;
	public GameObject driverView;

	public tk2dSprite leftJoystickGUI;
	public tk2dSprite[] sliderGUI;
	/// <summary>
	/// Clamp box for the drive joystick: min x, max x, min y, max y, each 0.17 from its rest
	/// position. A rest x of 1.0 gives an x range of 0.83 to 1.17.
	/// </summary>
	public float[] clampValues;

	public Transform levelJoint1;
	public Transform levelJoint2;
	public Transform levelJoint3;

	public Transform leftJoystickJoint;

	readonly Rect windowRect = new Rect (Screen.width / 2 - 150, 100, 300, 200);	
	float xOffset = -300;
	float sw = Screen.width;
	float sh = Screen.height;
	bool windowshowed;
	public Vector3 leftJoystickJointResetPos;

	public GameObject externalCamPos;
	public GameObject internalCamPos;
	public GameObject mainCam;
	
	public GameObject objectiveScene;
	public GameObject joystickCam;

	public tk2dTextMesh cubeCountTextMesh;
	public int cubeCount;

	public GameObject gameOverScreen;
	public GameObject gameLostScreen;

	public int minuteInt;
	public tk2dTextMesh minuteText;
	public tk2dTextMesh secondsText;

	public tk2dClippedSprite sandLevelBar;

	public GameObject[] sand;

	public int sandDropCount;

	public bool wheelsLocked;
	public tk2dSprite wheelsLockedSprite;

	/// <summary>
	/// Set by the first gameWon call, so money and unlocks are granted only once even if several
	/// win paths Invoke gameWon.
	/// </summary>
	bool won;

	public tk2dTextMesh moneyAvailable;

	public int taskCount;
	public int taskFinishedCount;
	public tk2dTextMesh taskFinishedCountText;

	IEnumerator Start ()
	{
		moneyAvailable.text = PlayerPrefs.GetInt ("gameMoneyTest1").ToString () + "$";

		// Time.timeScale is global and survives scene loads, so a scene loaded while the pause
		// menu had it at 0 would otherwise start frozen.
		Time.timeScale = 1;

		rightJoystickStartPos = rightJoystick.transform.localPosition;
		leftJoystickStartPos = leftJoystick.transform.localPosition;
		leftJoystickJointResetPos = leftJoystickJoint.eulerAngles;
		clampValues [0] = leftJoystickStartPos.x - 0.17f;
		clampValues [1] = leftJoystickStartPos.x + 0.17f;
		clampValues [2] = leftJoystickStartPos.y - 0.17f;
		clampValues [3] = leftJoystickStartPos.y + 0.17f;
		player = GameObject.FindGameObjectWithTag ("Player");

		yield return new WaitForSeconds (0.1f);

		joystickCam.SetActive (false);

		yield return new WaitForSeconds (0.3f);

		// The stored sound setting is an integer, so 0 mutes and 1 plays at full volume.
		// excavatorControlManager.Update then sets the volume to 0.1 every frame.
		AudioListener.volume = PlayerPrefs.GetInt ("SoundValue");

		externalCamPos = GameObject.FindGameObjectWithTag ("externalCamPos");
		internalCamPos = GameObject.FindGameObjectWithTag ("internalCamPos");
		mainCam = GameObject.FindGameObjectWithTag ("mainCam");

		// Camera and slider setup happens only when the internal anchor is found. The sliders are
		// reset before their positions are recorded, so the recorded rest x is 0.17.
		if (internalCamPos != null) {
			mainCam.transform.position = internalCamPos.transform.position;
			mainCam.transform.eulerAngles = internalCamPos.transform.eulerAngles;
			mainCam.transform.parent = internalCamPos.transform;
			
			ResetJoystick1 ();
			ResetJoystick2 ();
			ResetJoystick3 ();

			JoystickSlider1StartPos = JoystickSlider1.transform.localPosition;

			JoystickSlider2StartPos = JoystickSlider2.transform.localPosition;

			JoystickSlider3StartPos = JoystickSlider3.transform.localPosition;
		}

		if (Application.loadedLevel == 1) {
			taskCount = 3;		
		} else if (Application.loadedLevel == 2) {
			taskCount = 3;		
		} else if (Application.loadedLevel == 3) {
			taskCount = 5;		
		} else if (Application.loadedLevel == 4) {
			taskCount = 3;		
		} else if (Application.loadedLevel == 5) {
			taskCount = 3;		
		}
		taskCount = 3;
		taskFinishedCountText.text = taskFinishedCount + "/" + taskCount;
	}

	/// <summary>
	/// Called once per sand drop. It widens the clipped bar by 0.2 of its full width, reveals the
	/// next sand object, and ends the level as won once the width reaches 1.0.
	/// </summary>
	public void updateSandPercentage ()
	{
		sandLevelBar.ClipRect = new Rect (sandLevelBar.ClipRect.x, sandLevelBar.ClipRect.y, sandLevelBar.ClipRect.width + 0.2f, sandLevelBar.ClipRect.height);

		sandDropCount++;
		// Drops after the fourth match no case and only widen the bar; sand needs at least four
		// elements.
		switch (sandDropCount) {
		case 1:
			sand [0].SetActive (true);
			break;
		case 2:
			sand [1].SetActive (true);
			break;
		case 3:
			sand [2].SetActive (true);
			break;
		case 4:
			sand [3].SetActive (true);
			break;
		}
		
		if (sandLevelBar.ClipRect.width >= 1.0f) {
			joystickCam.SetActive (false);
			gameOverScreen.SetActive (true);
			
			Invoke ("gameWon", 0.1f);
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.C)) {
			Invoke ("gameWon", 0.1f);
		}

		if (rotateCam == null) {
			rotateCam = externalCamPos;
		}

		// The timer runs only while the joystick camera is active. The lost branch turns that
		// camera off, so the branch runs once.
		if (joystickCam.activeInHierarchy) {
			if (minuteInt > -1) {
				gameTimer -= Time.deltaTime;
			} else {
				joystickCam.SetActive (false);
				gameLostScreen.SetActive (true);

				AdController.showAds ();
			}

			// gameTimer holds the seconds within the current minute. With minuteInt 2 and
			// gameTimer 0, the first frame shows 02; 60 s later it shows 01; after another 60 s it
			// shows 00 and minuteInt becomes -1. The next frame shows the lost screen, so play
			// lasts about two minutes.
			if (gameTimer < 0 && minuteInt > -1) {
				gameTimer = 60;
				minuteText.text = "0" + minuteInt.ToString ();
				minuteInt--;
			}

			if (minuteInt > -1) {
				// Seconds are rounded and then padded to two digits: 7.4 shows 07, and 9.6 rounds
				// to 10 and shows 10.
				if (Mathf.RoundToInt (gameTimer) <= 9) {
					secondsText.text = "0" + Mathf.RoundToInt (gameTimer).ToString ();
					secondsText.Commit ();
				} else {
					secondsText.text = Mathf.RoundToInt (gameTimer).ToString ();
					secondsText.Commit ();
				}
			}
		}

		// Each offset is rest minus current and is negated when sent, so moving the stick toward
		// higher local x or y gives a positive turn or move. The LateUpdate clamp keeps both
		// within ±0.17.
		if (updateMovement) {
			float x = leftJoystickStartPos.x - leftJoystick.transform.localPosition.x;
			float z = leftJoystickStartPos.y - leftJoystick.transform.localPosition.y;
			player.GetComponent<excavatorControlManager> ().updateExcavator (-x, -z);

			Vector3 localRot = leftJoystickJoint.localEulerAngles;
			// The stick model tilts 150 degrees per unit of offset, which reaches at most 0.17 ×
			// 150 = 25.5 degrees.
			localRot.x = x * 150; 
			localRot.z = z * 150;
			leftJoystickJoint.localEulerAngles = localRot;
		}
	}

	void LateUpdate ()
	{
		// LateUpdate runs after this frame's dragging, so the clamp holds before the next Update
		// reads the offset; z is forced to 0.
		leftJoystick.transform.localPosition = new Vector3 (Mathf.Clamp (leftJoystick.transform.localPosition.x, clampValues [0], clampValues [1]), Mathf.Clamp (leftJoystick.transform.localPosition.y, clampValues [2], clampValues [3]), 0);

		if (rotateCam == null) {
			rotateCam = externalCamPos;
		}
	}

	/// <summary>
	/// Unlocking turns the sprite red and lets the whole machine rotate (fullRotate). Locking turns
	/// it white and limits turning to the top section.
	/// </summary>
	void lockExcavatorBase ()
	{
		if (wheelsLocked) {
			wheelsLockedSprite.color = Color.red;
			player.SendMessage ("unlockWheels");
			wheelsLocked = false;
		} else {
			wheelsLocked = true;
			wheelsLockedSprite.color = Color.white;
			player.SendMessage ("lockWheels");
		}
	}

	/// <summary>
	/// Loads the next build index below level 10 and otherwise returns to scene 0. For example,
	/// level 4 loads 5 and level 10 loads 0.
	/// </summary>
	void levelCompletedOK ()
	{
		if (Application.loadedLevel < 10) {
			SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex + 1);
		} else {
			Application.LoadLevel (0);
		}
	}

	void levelLostOK ()
	{
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}

	void showObjective ()
	{	
	}

	void deerhunter ()
	{
		Application.OpenURL ("market://details?id=com.example.huntinggame");
	}

	/// <summary>
	/// Sent by the cube sensors. Both counters rise here, but decCubes lowers only cubeCount. The
	/// win needs cubeCount to equal exactly 3.
	/// </summary>
	void incCubes ()
	{
		taskFinishedCount++;
		taskFinishedCountText.text = taskFinishedCount + "/" + taskCount;

		cubeCount++;
		cubeCountTextMesh.text = cubeCount.ToString ();
		
		Debug.Log (cubeCount);
		if (cubeCount == 3) {
			Debug.Log ("GAME WON");
			joystickCam.SetActive (false);
			gameOverScreen.SetActive (true);
			
			Invoke ("gameWon", 0.1f);
		}
	}

	void decCubes ()
	{
		if (cubeCount > 0) {
			cubeCount--;
		}
		cubeCountTextMesh.text = cubeCount.ToString ();
	}

	void objectiveBtnStart ()
	{
		joystickCam.SetActive (true);
		objectiveScene.SetActive (false);
	}

	void objectiveBtnOpen ()
	{
		joystickCam.SetActive (false);
		objectiveScene.SetActive (true);
	}

	void gameWon ()
	{
		if (won) {
			return;
		}
		
		won = true;
		int gameMoney = PlayerPrefs.GetInt ("gameMoneyTest1");
		Debug.Log (gameMoney + " old Coin");

		// Levels 1 to 10 add 10, 50, 100, 200, 250, 300, 350, 400, 450 and 500, and levels 1 to 9
		// also unlock the next level. For example, level 3 adds 100 and unlocks 4; other scene
		// indexes add nothing.
		if (Application.loadedLevel == 1) {
			gameMoney += 10;
			PlayerPrefs.SetInt ("levelUnlocked2", 1);
			PlayerPrefs.Save ();
		} else if (Application.loadedLevel == 2) {
			gameMoney += 50;
			PlayerPrefs.SetInt ("levelUnlocked3", 1);
			PlayerPrefs.Save ();
		} else if (Application.loadedLevel == 3) {
			gameMoney += 100;
			PlayerPrefs.SetInt ("levelUnlocked4", 1);
			PlayerPrefs.Save ();
		} else if (Application.loadedLevel == 4) {
			gameMoney += 200;
			PlayerPrefs.SetInt ("levelUnlocked5", 1);
			PlayerPrefs.Save ();
		} else if (Application.loadedLevel == 5) {
			gameMoney += 250;
			PlayerPrefs.SetInt ("levelUnlocked6", 1);
			PlayerPrefs.Save ();
		} else if (Application.loadedLevel == 6) {
			gameMoney += 300;
			PlayerPrefs.SetInt ("levelUnlocked7", 1);
			PlayerPrefs.Save ();
		} else if (Application.loadedLevel == 7) {
			gameMoney += 350;
			PlayerPrefs.SetInt ("levelUnlocked8", 1);
			PlayerPrefs.Save ();
		} else if (Application.loadedLevel == 8) {
			gameMoney += 400;
			PlayerPrefs.SetInt ("levelUnlocked9", 1);
			PlayerPrefs.Save ();
		} else if (Application.loadedLevel == 9) {
			gameMoney += 450;
			PlayerPrefs.SetInt ("levelUnlocked10", 1);
			PlayerPrefs.Save ();
		} else if (Application.loadedLevel == 10) {
			gameMoney += 500;
		}
		Debug.Log (gameMoney + " New Coin");
		PlayerPrefs.SetInt ("gameMoneyTest1", gameMoney);
		PlayerPrefs.Save ();
		
		AdController.showAds ();
		
		// The rate panel opens only on even scene indexes.
		if (Application.loadedLevel % 2 == 0) {
			Fendator_Rate.RatePlugin.instance.OpenRatePanel ();	
		}
	}

	/// <summary>
	/// Only the first call per grab turns on the engine sound and sends deactivate to the rotate
	/// camera, until ResetLeftTouchJoystick clears the flag.
	/// </summary>
	public void updateExcavatorMovementAndRotation ()
	{
		if (!updateMovement) {
			player.GetComponent<excavatorControlManager> ().audioSrc [1].enabled = true;
			updateMovement = true;
			if (rotateCam.activeInHierarchy) {
				rotateCam.SendMessage ("deactivate");
			}
		}
	}

	/// <summary>
	/// Joint1 passes -x, while joints 2 and 3 pass x and excavatorControlManager negates it. So
	/// every joint's rotationY changes by (current - rest) × jointSpeed × deltaTime. A slider 0.1
	/// past rest with speed 75 and deltaTime 0.02 adds 0.15 degrees per call.
	/// </summary>
	public void updateExcavatorBaseJoint1 ()
	{
		float x = JoystickSlider1StartPos.x - JoystickSlider1.transform.localPosition.x;
		player.GetComponent<excavatorControlManager> ().updateJoint1 (-x);
		if (rotateCam.activeInHierarchy) {
			rotateCam.SendMessage ("deactivate");
		}
	}

	public void updateExcavatorBaseJoint2 ()
	{
		float x = JoystickSlider2StartPos.x - JoystickSlider2.transform.localPosition.x;
		player.GetComponent<excavatorControlManager> ().updateJoint2 (x);
		if (rotateCam.activeInHierarchy) {
			rotateCam.SendMessage ("deactivate");
		}
	}

	public void updateExcavatorBaseJoint3 ()
	{
		float x = JoystickSlider3StartPos.x - JoystickSlider3.transform.localPosition.x;
		player.GetComponent<excavatorControlManager> ().updateJoint3 (x);
		if (rotateCam.activeInHierarchy) {
			rotateCam.SendMessage ("deactivate");
		}
	}

	public void startSound ()
	{
		player.GetComponent<excavatorControlManager> ().audioSrc [1].enabled = true;
	}

	public void stopSound ()
	{
		player.GetComponent<excavatorControlManager> ().audioSrc [1].enabled = false;
	}

	public void ResetLeftTouchJoystick ()
	{
		leftJoystick.transform.localPosition = leftJoystickStartPos;
		leftJoystickJoint.eulerAngles = leftJoystickJointResetPos;
		updateMovement = false;
		// The explicit zero is needed because the excavator keeps its last turn and move values
		// and FixedUpdate applies them every step. With updateMovement false, Update no longer
		// refreshes them.
		player.GetComponent<excavatorControlManager> ().updateExcavator (0.0f, 0.0f);
		player.GetComponent<excavatorControlManager> ().audioSrc [1].enabled = false;
		if (rotateCam.activeInHierarchy) {
			rotateCam.SendMessage ("activate");
		}
		leftJoystickGUI.SetSprite ("0");	
	}

	public void ResetRightTouchJoystick ()
	{
		rightJoystick.transform.localPosition = rightJoystickStartPos;
	}

	/// <summary>
	/// Puts slider 1 back at local x 0.17 and lever z back at 270, which is inside
	/// excavatorControlManager's 232–306 clamp. rotateCam can still be null when Start calls this.
	/// </summary>
	public void ResetJoystick1 ()
	{
		if (rotateCam != null && rotateCam.activeInHierarchy) {
			rotateCam.SendMessage ("activate");
		}
		
		float x = 170 * 0.001f;
		sliderGUI [0].SetSprite ("lever_0");
		JoystickSlider1.transform.localPosition = new Vector3 (x, JoystickSlider1.transform.localPosition.y, JoystickSlider1.transform.localPosition.z);
		
		Vector3 leverAngle = levelJoint1.eulerAngles;
		leverAngle.z = 270.0f;
		levelJoint1.eulerAngles = leverAngle;

	}

	public void ResetJoystick2 ()
	{
		if (rotateCam != null && rotateCam.activeInHierarchy) {
			rotateCam.SendMessage ("activate");
		}
		
		float x = 170 * 0.001f;
		sliderGUI [1].SetSprite ("lever_0");
		JoystickSlider2.transform.localPosition = new Vector3 (x, JoystickSlider2.transform.localPosition.y, JoystickSlider2.transform.localPosition.z);
		
		Vector3 leverAngle = levelJoint2.eulerAngles;
		leverAngle.z = 270.0f;
		levelJoint2.eulerAngles = leverAngle;
	}

	public void ResetJoystick3 ()
	{
		if (rotateCam != null && rotateCam.activeInHierarchy) {
			rotateCam.SendMessage ("activate");
		}
		
		float x = 170 * 0.001f;
		sliderGUI [2].SetSprite ("lever_0");
		JoystickSlider3.transform.localPosition = new Vector3 (x, JoystickSlider3.transform.localPosition.y, JoystickSlider3.transform.localPosition.z);
		
		Vector3 leverAngle = levelJoint3.eulerAngles;
		leverAngle.z = 270.0f;
		levelJoint3.eulerAngles = leverAngle;
	}

	/// <summary>
	/// camSwitchCount alternates between 0 and 1. At 0 the main camera is parented to the external
	/// anchor and driverView is hidden; otherwise it goes back to the internal anchor.
	/// </summary>
	public void switchCam ()
	{
		Debug.Log (" Switch Cam ");
		if (camSwitchCount == 0) {
			mainCam.transform.position = externalCamPos.transform.position;
			mainCam.transform.eulerAngles = externalCamPos.transform.eulerAngles;
			mainCam.transform.parent = externalCamPos.transform;
			camSwitchCount++;
			driverView.SetActive (false);
		} else {
			mainCam.transform.position = internalCamPos.transform.position;
			mainCam.transform.eulerAngles = internalCamPos.transform.eulerAngles;
			mainCam.transform.parent = internalCamPos.transform;
			camSwitchCount = 0;
			driverView.SetActive (true);
		}
	}

	public void pauseMenu ()
	{
		Debug.Log (" Pause Menu");
		pauseMenuGameObject.SetActive (true);
		Time.timeScale = 0;	
		AdController.showAds ();
	}

	/// <summary>
	/// Must be started as a coroutine. timeScale is restored first because WaitForSeconds counts
	/// scaled time and would never finish at 0.
	/// </summary>
	public IEnumerator resumeGame ()
	{
		Time.timeScale = 1;	
		yield return new WaitForSeconds (1);
		Debug.Log (" Pause Menu");
		pauseMenuGameObject.SetActive (false);
	}

	public void restartGame ()
	{
		Application.LoadLevel (Application.loadedLevel);
		Debug.Log (" Pause Menu");
	}

	public void rateGame ()
	{
		Application.OpenURL ("market://details?id=com.example.diggergame");
	}

	public void continueGame ()
	{
		Debug.Log ("continueGame");
		rateMenuGameObject.SetActive (false);
		gameOverScreen.SetActive (false);
		if (Application.loadedLevel < 10) {
			Application.LoadLevel (Application.loadedLevel + 1);		
		} else {
			Application.LoadLevel (0);
		}
	}

	void quitGame ()
	{
		Application.LoadLevel (0);
		Debug.Log (" Pause Menu");
	}

	void OnApplicationPause (bool paused)
	{
		Debug.Log ("OnApplicationPause");
		if (!paused) {
			AdController.showAds ();	
		}
	}

	public void Buy200Dollars ()
	{
		if (InApps.Instance != null) {
			InApps.Instance.BuyWithString ("Dollars 200");
		}
	}

	/// <summary>
	/// Subscribe and unsubscribe are paired with enable and disable. If InApps.Instance is null at
	/// enable time, no subscription is made.
	/// </summary>
	void OnEnable ()
	{
		if (InApps.Instance != null) {
			InApps.Instance.onPurchaseComplete += UpdateMoney;
		}
	}

	void OnDisable ()
	{
		if (InApps.Instance != null) {
			InApps.Instance.onPurchaseComplete -= UpdateMoney;
		}
	}

	void UpdateMoney ()
	{
		moneyAvailable.text = PlayerPrefs.GetInt ("gameMoneyTest1").ToString () + "$";
	}
}
