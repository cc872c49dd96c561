/*
 * Each level test starts from the menu and wiped PlayerPrefs that the base class sets up, then
 * loads a level scene and plays it with scripted commands. It checks transforms, HUD text, saved
 * keys, the loaded scene and printed lines. The Level helper and the Find and Excavator lookups
 * search the live scene every time, so values read after a reload come from the new objects. Tests
 * share static engine state, which is why they cannot run in parallel.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	/// <summary>
	/// Loads scene n, lets it run for half a second, then taps the objective start button, so the
	/// objective panel is dismissed and the clock is running before the test acts; returns the
	/// HUD's UIManager for reading the timer and counters.
	/// </summary>
	UIManager Level (int n)
	{
		Engine.Load (n);
		Do ("wait 0.5", "tap HUD objectiveBtnStart");
		return Get<UIManager> ("HUD");
	}

	/// <summary>
	/// GameObject.Find returns null for a missing name, and reading .transform on it then throws,
	/// so a test using Find fails outright if the object is absent.
	/// </summary>
	static Transform Find (string name) => GameObject.Find (name).transform;
	/// <summary>
	/// Looked up by the Player tag on every access, so after a reload it returns the newly spawned
	/// machine.
	/// </summary>
	static excavatorControlManager Excavator => GameObject.FindGameObjectWithTag ("Player").GetComponent<excavatorControlManager> ();

	[Fact]
	public void SpawnsTheSavedExcavatorAtTheSpawnPoint ()
	{
		// With no saved "excavator" key, level one spawns Excavator1; a saved index of 3 spawns
		// Excavator4, one above the index, standing at height 3.5.
		Engine.Load (1);
		Assert.Equal ("Excavator1(Clone)", GameObject.FindGameObjectWithTag ("Player").name);
		PlayerPrefs.SetInt ("excavator", 3);
		Engine.Load (1);
		Assert.Equal ("Excavator4(Clone)", GameObject.FindGameObjectWithTag ("Player").name);
		Assert.Equal (3.5f, Find ("Excavator4(Clone)").position.y);
		// Index 4 has no matching machine, so nothing tagged Player is spawned.
		PlayerPrefs.SetInt ("excavator", 4);
		Engine.Load (1);
		Assert.Null (GameObject.FindGameObjectWithTag ("Player"));
	}

	[Fact]
	public void HudStartShowsCoinsResetsLeversAndPutsTheCameraInTheCab ()
	{
		// Coins must be saved before the level loads because the HUD shows the saved amount at
		// start, here "70$".
		PlayerPrefs.SetInt ("gameMoneyTest1", 70);
		Level (3);
		Assert.Equal ("70$", Text ("moneyAvailable"));
		Assert.Equal ("0/3", Text ("taskFinishedCountText"));
		// At start the sliders rest at x 0.17 and the lever models sit at 270 degrees about z; the
		// tests below measure lever tilt from these values.
		Assert.Equal (0.17f, Find ("JoystickSlider2").localPosition.x);
		Assert.Equal (270, Find ("lever3").eulerAngles.z, 1);
		Assert.Equal ("internalCamPos", Find ("mainCam").parent.gameObject.name);
	}

	[Fact]
	public void ObjectiveButtonsRunAndStopTheClock ()
	{
		// The clock counts down one unit per second of play. Opening the objective panel hides the
		// joystick and freezes the timer, so a further second still leaves it at start minus one.
		var hud = Level (1);
		float start = hud.gameTimer;
		Do ("wait 1");
		Assert.Equal (start - 1, hud.gameTimer, 2);
		Do ("tap HUD objectiveBtnOpen", "wait 1");
		Assert.True (Shown ("objectiveScene"));
		Assert.False (Shown ("leftJoystick"));
		Assert.Equal (start - 1, hud.gameTimer, 2);
	}

	[Fact]
	public void StickDrivesAndTurnsOutsideTheDeadZonesAndResetStops ()
	{
		// A stick offset of (0.01, 0.03) lies inside the dead zones: nothing moves or turns, but
		// the update tap still enables engine sound source 1.
		Level (1);
		Do ("move leftJoystick 0.01 0.03 0", "tap HUD updateExcavatorMovementAndRotation", "wait 1");
		Assert.Equal (0, Find ("Excavator1(Clone)").position.z);
		Assert.Equal (0, Find ("topSection").eulerAngles.y);
		Assert.True (Excavator.audioSrc [1].enabled);
		// An offset of 0.5 on x is clamped to 0.17. After one second the body has driven to z -18
		// and the top section has turned 17 to 18 degrees. The reset tap zeroes the stick and
		// stops the sound, and the body stays at -18.
		Do ("move leftJoystick 0.5 -0.1 0", "wait 1");
		Assert.Equal (new Vector3 (0.17f, -0.1f, 0), Find ("leftJoystick").localPosition);
		Assert.Equal (-18, Find ("Excavator1(Clone)").position.z, 0);
		Assert.InRange (Find ("topSection").eulerAngles.y, 17, 18);
		Assert.NotEqual (0, Find ("wheel").GetComponent<Renderer> ().material.mainTextureOffset.x);
		Do ("tap HUD ResetLeftTouchJoystick", "wait 1");
		Assert.Equal (-18, Find ("Excavator1(Clone)").position.z, 0);
		Assert.False (Excavator.audioSrc [1].enabled);
		Assert.Equal (Vector3.zero, Find ("leftJoystick").localPosition);
	}

	[Fact]
	public void LeversTurnTheirJointsAndLeverModelsWithinTheClamp ()
	{
		// A slider offset of 0.3 sets rotationY to 0.195 on Joint1 and Joint2. An offset of 0.04
		// sets -0.195 on Joint3, whose sign is reversed. The lever models tilt to 270.39, or
		// 269.61 for lever3.
		Level (1);
		Do ("move JoystickSlider1 0.3 0 0", "tap HUD updateExcavatorBaseJoint1", "move JoystickSlider2 0.3 0 0", "tap HUD updateExcavatorBaseJoint2",
			"move JoystickSlider3 0.04 0 0", "tap HUD updateExcavatorBaseJoint3");
		Assert.Equal (0.195f, Find ("Joint1").GetComponent<MouseLook> ().rotationY, 3);
		Assert.Equal (0.195f, Find ("Joint2").GetComponent<MouseLook> ().rotationY, 3);
		Assert.Equal (-0.195f, Find ("Joint3").GetComponent<MouseLook> ().rotationY, 3);
		Assert.Equal (359.8f, Find ("Joint1").localEulerAngles.x, 1);
		Assert.Equal (270.39f, Find ("lever1").eulerAngles.z, 1);
		Assert.Equal (270.39f, Find ("lever2").eulerAngles.z, 1);
		Assert.Equal (269.61f, Find ("lever3").eulerAngles.z, 1);
		// Large offsets hit the clamp: lever2 stops at 306 and lever1 at 232. ResetJoystick1 puts
		// lever1 back at 270 and its slider back at x 0.17.
		Do ("move JoystickSlider2 20 0 0", "tap HUD updateExcavatorBaseJoint2", "move JoystickSlider1 -20 0 0", "tap HUD updateExcavatorBaseJoint1");
		Assert.Equal (232, Find ("lever1").eulerAngles.z, 1);
		Assert.Equal (306, Find ("lever2").eulerAngles.z, 1);
		Do ("tap HUD ResetJoystick1");
		Assert.Equal (270, Find ("lever1").eulerAngles.z, 1);
		Assert.Equal (0.17f, Find ("JoystickSlider1").localPosition.x);
	}

	[Fact]
	public void UnlockedWheelsTurnTheWholeMachineThatThenDrivesWhereItFaces ()
	{
		// The first tap on lockExcavatorBase unlocks the wheels and turns the sprite red. A stick
		// x of 0.1 then turns the whole machine to 10 degrees in a second. A second tap turns the
		// sprite white again; the body keeps its 10 degrees while the top section reads 20.
		Level (1);
		Do ("tap HUD lockExcavatorBase", "move leftJoystick 0.1 0 0", "tap HUD updateExcavatorMovementAndRotation", "wait 1");
		Assert.Equal (Color.red, Get<tk2dSprite> ("wheelsLockedSprite").color);
		Assert.Equal (10, Find ("Excavator1(Clone)").eulerAngles.y, 0);
		Do ("tap HUD lockExcavatorBase", "wait 1");
		Assert.Equal (Color.white, Get<tk2dSprite> ("wheelsLockedSprite").color);
		Assert.Equal (10, Find ("Excavator1(Clone)").eulerAngles.y, 0);
		Assert.Equal (20, Find ("topSection").eulerAngles.y, 0);
		Do ("move leftJoystick 0 0.1 0");
		Vector3 start = Find ("Excavator1(Clone)").position;
		Do ("wait 1");
		Vector3 moved = Find ("Excavator1(Clone)").position - start, forward = Find ("Excavator1(Clone)").forward;
		// Driving forward follows the body's facing: the x to z ratio of the displacement matches
		// that of transform.forward to two places.
		Assert.Equal (forward.x / forward.z, moved.x / moved.z, 2);
	}

	[Fact]
	public void SwitchCamTogglesExternalAndDriverView ()
	{
		// switchCam toggles the camera: the first tap moves it to externalCamPos and hides
		// driverView, the second puts it back under internalCamPos.
		Level (1);
		Do ("tap HUD switchCam");
		Assert.Equal (Find ("externalCamPos").position, Find ("mainCam").position);
		Assert.False (Shown ("driverView"));
		Do ("tap HUD switchCam");
		Assert.Equal ("internalCamPos", Find ("mainCam").parent.gameObject.name);
		Assert.True (Shown ("driverView"));
	}

	[Fact]
	public void ClockCountsDownWithALeadingZeroThenTheLevelIsLost ()
	{
		// Seconds are padded to two digits, as in "07". When time runs out the lost screen appears
		// and one ad is printed; a further second prints no ad, so the loss is handled only once.
		Level (1);
		Do ("wait 22.6");
		Assert.Equal ("07", Text ("secondsText"));
		Do ("wait 8");
		Assert.Equal ("01", Text ("minuteText"));
		Assert.Equal ("59", Text ("secondsText"));
		Assert.Contains ("Ad shown", Do ("wait 60.2"));
		Assert.Equal ("00", Text ("minuteText"));
		Assert.True (Shown ("gameLostScreen"));
		Assert.DoesNotContain ("Ad shown", Do ("wait 1"));
	}

	[Fact]
	public void BucketOverTerrainDigsFillsAndRaisesOneDustCloudUntilFiftyUnitsAway ()
	{
		// Pushing the Jaw into the ground at (0, -5, 4) leaves exactly one crater, sets jointSpeed
		// to 1 and shows sandQuad. sandQuad2 appears only after 0.1 seconds, and just one dust
		// cloud is created.
		Level (1);
		Do ("move Jaw 0 -5 4");
		Assert.Single (Get<TerrainDeformer> ("Terrain").craters);
		Assert.Equal (1, Excavator.jointSpeed);
		Assert.True (Shown ("sandQuad"));
		Assert.False (Shown ("sandQuad2"));
		Do ("wait 0.1");
		Assert.True (Shown ("sandQuad2"));
		Assert.Single (Engine.objects, g => g.name == "dustParticle(Clone)");
		// Moving the machine to z 100 stops the cloud emitting. Raising the Jaw clear and waiting
		// ten seconds removes the cloud.
		Do ("move Excavator1(Clone) 0 3.5 100", "wait 0.1");
		Assert.False (Get<ParticleEmitter> ("dustParticle(Clone)").emit);
		Do ("move Jaw 0 30 4", "wait 10");
		Assert.Null (GameObject.Find ("dustParticle(Clone)"));
	}

	[Fact]
	public void FiveLoadsEmptiedOverTheZoneFillTheSandBarAndWin ()
	{
		// Emptying at z 64 before any scoop drops nothing, so the count stays 0. Each scoop at z 4
		// followed by an emptying at z 64 adds one falling-sand particle. The game over screen
		// appears only on the fifth load, which fills the bar to clip width 1 and pays 50 coins
		// 0.2 seconds later.
		Level (2);
		Do ("move Jaw 0 -5 64", "move Jaw 0 -5 4");
		Assert.Equal (0, Get<UIManager> ("HUD").sandDropCount);
		for (int i = 1; i <= 5; i++) {
			Do ("move Jaw 0 -5 4", "move Jaw 0 -5 64");
			Assert.Equal (i, Engine.objects.FindAll (g => g.name == "fallingSandParticle(Clone)").Count);
			Assert.Equal (i < 5, GameObject.Find ("gameOverScreen") == null);
		}
		Assert.Equal (1, Get<tk2dClippedSprite> ("sandLevelBar").ClipRect.width, 3);
		Assert.True (Shown ("sand4"));
		Do ("wait 0.2");
		Assert.Equal (50, PlayerPrefs.GetInt ("gameMoneyTest1"));
	}

	[Fact]
	public void BucketHoldsAPipeWhileTheArmIsUpAndLetsGoWhenItDrops ()
	{
		Level (1);
		// The pipe is placed two units below the Jaw along its down direction. Within two seconds
		// it becomes the Jaw's child, kinematic and fully frozen, and "Debug.Break" is printed.
		Do ("move JoystickSlider3 10 0 0", "tap HUD updateExcavatorBaseJoint3", "tap HUD updateExcavatorBaseJoint3");
		Vector3 jaw = Find ("Jaw").position - Find ("Jaw").up * 2;
		Assert.Contains ("Debug.Break", Do ($"move Pipe {jaw.x} {jaw.y} {jaw.z}", "wait 2"));
		Transform pipe = Find ("Pipe");
		Assert.Equal ("Jaw", pipe.parent.gameObject.name);
		Assert.True (pipe.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, pipe.GetComponent<Rigidbody> ().constraints);
		// Dropping the arm releases the pipe between 0.98 and 1.0 seconds. It loses its parent and
		// becomes non-kinematic again.
		Do ("move JoystickSlider2 -100 0 0", "tap HUD updateExcavatorBaseJoint2", "wait 0.98");
		Assert.NotNull (pipe.parent);
		Do ("wait 0.02");
		Assert.Null (pipe.parent);
		Assert.False (pipe.GetComponent<Rigidbody> ().isKinematic);
	}

	[Fact]
	public void KeyTDropsAHeldPipe ()
	{
		Level (1);
		Vector3 jaw = Find ("Jaw").position;
		// Key t releases a pipe held 1.5 units under the Jaw: it is unparented, non-kinematic and
		// left with no constraints.
		Do ($"move Pipe {jaw.x} {jaw.y - 1.5f} {jaw.z}", "key t");
		Assert.Null (Find ("Pipe").parent);
		Assert.False (Find ("Pipe").GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (RigidbodyConstraints.None, Find ("Pipe").GetComponent<Rigidbody> ().constraints);
	}

	[Fact]
	public void CubesInTheZoneAreCountedLeavingUncountsComingBackCountsAndTheThirdWins ()
	{
		// A cube moved to z 80 and then to z 40 leaves the count at 0. Three cubes inside the zone
		// show "3" and end the level.
		var hud = Level (1);
		Do ("move Cube1 0 5 80", "move Cube1 0 5 40");
		Assert.Equal (0, hud.cubeCount);
		Assert.Equal ("0", Text ("cubeCountTextMesh"));
		Do ("move Cube1 0 5 80", "move Cube2 0 5 80", "move Cube3 0 5 80");
		Assert.Equal ("3", Text ("cubeCountTextMesh"));
		Assert.True (Shown ("gameOverScreen"));
	}

	[Fact]
	public void LaterLevelsCountTheirTwoCubeTypesOnTheHudTagged2dCam ()
	{
		// On level four two cubes inside the zone count 2. Moving both out leaves 1, bringing
		// Cube1 back gives 2, and the task text then reads "3/3".
		var hud = Level (4);
		Do ("move Cube1 0 5 80", "move Cube2 0 5 80");
		Assert.Equal (2, hud.cubeCount);
		Do ("move Cube1 0 5 40", "move Cube2 0 5 40");
		Assert.Equal (1, hud.cubeCount);
		Do ("move Cube1 0 5 80");
		Assert.Equal (2, hud.cubeCount);
		Assert.Equal ("3/3", Text ("taskFinishedCountText"));
	}

	[Fact]
	public void WinningPaysTheLevelsRewardOnceUnlocksTheNextAndAsksForARatingOnEvenLevels ()
	{
		Level (1);
		// Pressing c twice wins level one only once: exactly 10 coins are paid, level two is
		// unlocked and an ad is printed, but no rating panel opens.
		string said = Do ("key c", "wait 0.2", "key c", "wait 0.2");
		Assert.Equal (10, PlayerPrefs.GetInt ("gameMoneyTest1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("levelUnlocked2"));
		Assert.Contains ("Ad shown", said);
		Assert.DoesNotContain ("Rating panel", said);
		// Level four adds 200 coins for a total of 210, unlocks level five and opens the rating
		// panel. Level ten adds 500 for a total of 710.
		Level (4);
		Assert.Contains ("Rating panel opened", Do ("key c", "wait 0.2"));
		Assert.Equal (210, PlayerPrefs.GetInt ("gameMoneyTest1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("levelUnlocked5"));
		Level (10);
		Do ("key c", "wait 0.2");
		Assert.Equal (710, PlayerPrefs.GetInt ("gameMoneyTest1"));
	}

	[Fact]
	public void AfterTheEndTheNextLevelOrTheSameOneLoads ()
	{
		// From level three, continueGame loads scene 4, levelCompletedOK then loads 5, and
		// levelLostOK reloads 5. After level ten both buttons return to scene 0.
		Level (3);
		Do ("tap HUD continueGame");
		Assert.Equal (4, Application.loadedLevel);
		Do ("tap HUD levelCompletedOK");
		Assert.Equal (5, Application.loadedLevel);
		Do ("tap HUD levelLostOK");
		Assert.Equal (5, Application.loadedLevel);
		Level (10);
		Do ("tap HUD levelCompletedOK");
		Assert.Equal (0, Application.loadedLevel);
		Level (10);
		Do ("tap HUD continueGame");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void PauseStopsTimeAndResumeHidesTheMenuAfterASecond ()
	{
		// Pausing freezes the timer and prints an ad. After resume the pause menu is still shown
		// at 0.9 seconds and gone by 1.1. restartGame reloads scene 1 and quitGame loads scene 0.
		var hud = Level (1);
		float start = hud.gameTimer;
		Assert.Contains ("Ad shown", Do ("tap HUD pauseMenu", "wait 2"));
		Assert.Equal (start, hud.gameTimer);
		Do ("tap HUD resumeGame", "wait 0.9");
		Assert.True (Shown ("pauseMenuGameObject"));
		Do ("wait 0.2");
		Assert.False (Shown ("pauseMenuGameObject"));
		Do ("tap HUD restartGame");
		Assert.Equal (1, Application.loadedLevel);
		Do ("tap HUD quitGame");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void TouchingAnObstacleBrakesTheMachine ()
	{
		Level (1);
		// Moving the obstacle into the machine's path at z 5 sets its velocity to zero.
		Excavator.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 5);
		Do ("move Obstacle 0 3.5 5");
		Assert.Equal (Vector3.zero, Excavator.GetComponent<Rigidbody> ().velocity);
	}

	[Fact]
	public void BuyingCoinsReachesBillingAndOnlyACompletedPurchaseRefreshesTheHud ()
	{
		Level (1);
		// The HUD text stays "0$" after the unpaid purchase even though 200 coins are saved,
		// because only a completed purchase refreshes it; with paid set, it then shows "200$".
		PlayerPrefs.SetInt ("gameMoneyTest1", 200);
		Assert.Contains ("Dollars 200 not paid", Do ("tap HUD Buy200Dollars"));
		Assert.Equal ("0$", Text ("moneyAvailable"));
		InApps.Instance.paid = true;
		Do ("tap HUD Buy200Dollars");
		Assert.Equal ("200$", Text ("moneyAvailable"));
	}

	[Fact]
	public void ResumingTheAppShowsAnAd ()
	{
		Level (1);
		// Only a pause event carrying false, meaning a resume, prints an ad.
		Assert.Contains ("Ad shown", Do ("tap HUD OnApplicationPause false"));
		Assert.DoesNotContain ("Ad shown", Do ("tap HUD OnApplicationPause true"));
	}

	[Fact]
	public void SoundButtonsAndLinks ()
	{
		Level (1);
		// startSound and stopSound switch engine sound source 1 on and off. The rate and
		// other-game buttons print the store addresses they open.
		Do ("tap HUD startSound");
		Assert.True (Excavator.audioSrc [1].enabled);
		Do ("tap HUD stopSound");
		Assert.False (Excavator.audioSrc [1].enabled);
		string said = Do ("tap HUD rateGame", "tap HUD deerhunter");
		Assert.Contains ("Open URL market://details?id=com.example.diggergame", said);
		Assert.Contains ("Open URL market://details?id=com.example.huntinggame", said);
	}

	[Fact]
	public void TestLevelLoadsLevelFiveOrTheMenu ()
	{
		// TestLevel's restartLevel loads scene 5 even when played from level two; loadMainMenu
		// loads scene 0.
		Level (2);
		Do ("tap TestLevel restartLevel");
		Assert.Equal (5, Application.loadedLevel);
		Do ("tap TestLevel loadMainMenu");
		Assert.Equal (0, Application.loadedLevel);
	}
}
