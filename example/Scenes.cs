// The scenes, built in code as the engine would load them from the build list: 0 the start menu, 1 to 10
// the levels, 11 the excavator shop. Each holds the objects and field values that its scripts read; art is left out.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public static void Register ()
	{
		Engine.Register ("startMenu", Menu);
		for (int n = 1; n <= 10; n++) {
			// A fresh local for each pass, so each lambda keeps its own level number instead of
			// sharing the loop variable. Registration order gives the build index: startMenu 0,
			// level1 to level10 are 1 to 10, the shop 11.
			int level = n;
			Engine.Register ("level" + n, () => Level (level));
		}
		Engine.Register ("LevelSelectScene", Shop);
	}

	static GameObject O (string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject (name) { tag = tag };
		// Setting parent keeps the world position, but the next line overwrites localPosition, so
		// x, y and z always end up relative to the parent.
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3 (x, y, z);
		// An object made inactive gets no Awake until it is activated later.
		go.SetActive (active);
		return go;
	}

	static tk2dTextMesh Text (string name, GameObject parent) => O (name, parent).AddComponent<tk2dTextMesh> ();
	static tk2dSprite Sprite (string name, GameObject parent) => O (name, parent).AddComponent<tk2dSprite> ();

	static GameObject Box (GameObject go, float x, float y, float z, bool trigger = false, bool body = false)
	{
		var box = go.AddComponent<Collider> ();
		box.size = new Vector3 (x, y, z);
		box.isTrigger = trigger;
		if (body)
			go.AddComponent<Rigidbody> ();
		return go;
	}

	static void Menu ()
	{
		// While Load runs a builder, Engine.Wake returns at once. Fields assigned after
		// AddComponent are therefore already set when Awake runs, after the whole scene is built.
		var m = O ("Menu").AddComponent<startMenuUIManager> ();
		m.mainUI = O ("mainUI");
		m.gameMoneyText = Text ("gameMoneyText", m.mainUI);
		m.helpGameObject = O ("helpGameObject", null, false);
		m.loadingScreen = O ("loadingScreen", null, false);
		m.optionsMenu = O ("optionsMenu", null, false);
		m.optionsMenuSoundTextBtn = Text ("optionsMenuSoundTextBtn", m.optionsMenu);
		// LanguageManager.Get falls back to the key itself when strings.txt has no such entry.
		m.optionsMenuSoundTextBtn.text = LanguageManager.instance.Get ("on");
		m.levelSelect = O ("levelSelect", null, false);
		// Eleven textures and eleven unlock entries, so index n can stand for level n from 1 to
		// 10.
		m.levelTx = Enumerable.Range (0, 11).Select (i => new Texture { name = "level" + i }).ToArray ();
		m.levelSelectSprite = O ("levelSelectSprite", m.levelSelect);
		// The level select sprite starts on level 1's texture.
		m.levelSelectSprite.AddComponent<Renderer> ().material.mainTexture = m.levelTx [1];
		m.levelUnlocked = new int [11];
		m.lockImage = O ("lockImage", m.levelSelect);
		m.lockImageText = O ("lockImageText", m.levelSelect);
		m.doneButton = O ("doneButton", m.levelSelect);
		// Each scene gets its own InApps object, whose Awake sets InApps.Instance again after
		// every load.
		O ("InApps").AddComponent<InApps> ();
	}

	static void Shop ()
	{
		var s = O ("Shop", null, true, "MainCamera", 0, 5, -40).AddComponent<levelSelectManager> ();
		s.camPoints = new Transform [4];
		s.excavatorLink = new Transform [4];
		for (int i = 0; i < 4; i++) {
			// Camera points and excavators are 30 apart along x: for i = 2, both sit at x 60.
			s.camPoints [i] = O ("camPoint" + i, null, true, "Untagged", i * 30, 5, -20).transform;
			s.excavatorLink [i] = O ("excavator" + i, null, true, "Untagged", i * 30, 0, 0).transform;
		}
		// cost and excavUnlocked line up with the four excavators by index: the first costs 0 and
		// starts unlocked.
		s.cost = new [] { 0, 150, 350, 750 };
		s.excavUnlocked = new [] { 1, 0, 0, 0 };
		s.doneButton = O ("doneButton");
		s.buyButton = O ("buyButton");
		s.costText11 = O ("costText11");
		s.costText22 = O ("costText22");
		s.costText = Text ("costText", null);
		s.availableCoinsText = Text ("availableCoinsText", null);
		s.notEnoughMoney = O ("notEnoughMoney", null, false);
		O ("InApps").AddComponent<InApps> ();
	}

	// Terrain, a pipe, cubes, the target zone, an obstacle, the spawn point with the four excavators, and the HUD with its levers.
	static void Level (int n)
	{
		// A 400 by 400 box, 2 high, centred at y -1, so its top face is at y 0.
		Box (O ("Terrain", null, true, "Terrain", 0, -1, 0), 400, 2, 400).AddComponent<TerrainDeformer> ();
		Box (O ("Pipe", null, true, "Pipe", 30, 1.5f, 20), 2, 2, 10, false, true);
		// A trigger box, so anything overlapping it gets OnTrigger messages rather than
		// OnCollision ones.
		Box (O ("TargetZone", null, true, "Finish", 0, 10, 80), 20, 20, 20, true);
		Box (O ("Obstacle", null, true, "obstacle", -40, 3.5f, 0), 4, 4, 4);
		// Level 1 has three cubes with cubeSensor, at x -10, 0 and 10. Every other level has two
		// cubes with cubeSensorLvL2, the first marked type1 and the second type2.
		for (int i = 1; i <= (n == 1 ? 3 : 2); i++) {
			GameObject cube = Box (O ("Cube" + i, null, true, "Untagged", i * 10 - 20, 1.5f, 60), 2, 2, 2, false, true);
			if (n == 1)
				cube.AddComponent<cubeSensor> ();
			else {
				var sensor = cube.AddComponent<cubeSensorLvL2> ();
				sensor.type1 = i == 1;
				sensor.type2 = i == 2;
			}
		}

		// Engine.Prefab takes the particle objects out of the live list, so they take part in no
		// frame until something instantiates them; the excavators keep references to them.
		GameObject dust = Engine.Prefab (O ("dustParticle"));
		dust.AddComponent<dustHitJaw> ();
		dust.AddComponent<EllipsoidParticleEmitter> ();
		GameObject fallingSand = Engine.Prefab (O ("fallingSandParticle"));
		var spawn = O ("SpawnManager").AddComponent<spawnManager> ();
		spawn.canSpawn = true;
		// The four excavator prefabs below are handed to spawnManager with a spawn point at (0,
		// 3.5, 0).
		spawn.spawnPoint = O ("spawnPoint", null, true, "Untagged", 0, 3.5f, 0);
		spawn.excav1 = Excavator ("Excavator1", dust, fallingSand);
		spawn.excav2 = Excavator ("Excavator2", dust, fallingSand);
		spawn.excav3 = Excavator ("Excavator3", dust, fallingSand);
		spawn.excav4 = Excavator ("Excavator4", dust, fallingSand);

		// The HUD is tagged MainCamera in level 1 but 2dCam in the other levels.
		GameObject hud = O ("HUD", null, true, n == 1 ? "MainCamera" : "2dCam");
		var ui = hud.AddComponent<UIManager> ();
		ui.joystickCam = O ("joystickCam", hud);
		ui.leftJoystick = O ("leftJoystick", ui.joystickCam);
		ui.rightJoystick = O ("rightJoystick", ui.joystickCam);
		ui.leftJoystickJoint = O ("leftJoystickJoint", ui.joystickCam).transform;
		ui.leftJoystickGUI = Sprite ("leftJoystickGUI", ui.joystickCam);
		ui.JoystickSlider1 = O ("JoystickSlider1", ui.joystickCam);
		ui.JoystickSlider2 = O ("JoystickSlider2", ui.joystickCam);
		ui.JoystickSlider3 = O ("JoystickSlider3", ui.joystickCam);
		ui.sliderGUI = new [] { Sprite ("sliderGUI1", ui.joystickCam), Sprite ("sliderGUI2", ui.joystickCam), Sprite ("sliderGUI3", ui.joystickCam) };
		ui.wheelsLockedSprite = Sprite ("wheelsLockedSprite", ui.joystickCam);
		ui.wheelsLocked = true;
		ui.clampValues = new float [4];
		ui.levelJoint1 = O ("lever1", hud, true, "lever1").transform;
		ui.levelJoint2 = O ("lever2", hud, true, "lever2").transform;
		ui.levelJoint3 = O ("lever3", hud, true, "lever3").transform;
		ui.objectiveScene = O ("objectiveScene", hud);
		ui.driverView = O ("driverView", hud);
		ui.pauseMenuGameObject = O ("pauseMenuGameObject", hud, false);
		ui.rateMenuGameObject = O ("rateMenuGameObject", hud, false);
		ui.gameOverScreen = O ("gameOverScreen", hud, false);
		ui.gameLostScreen = O ("gameLostScreen", hud, false);
		ui.moneyAvailable = Text ("moneyAvailable", hud);
		ui.taskFinishedCountText = Text ("taskFinishedCountText", hud);
		ui.cubeCountTextMesh = Text ("cubeCountTextMesh", hud);
		ui.minuteText = Text ("minuteText", hud);
		ui.secondsText = Text ("secondsText", hud);
		ui.minuteInt = 1;
		ui.gameTimer = 30;
		ui.sandLevelBar = O ("sandLevelBar", hud).AddComponent<tk2dClippedSprite> ();
		// A clip width of 0 makes the sand bar start empty.
		ui.sandLevelBar.ClipRect = new Rect (0, 0, 0, 1);
		// Four inactive sand objects at z 80, the same z as the target zone.
		ui.sand = Enumerable.Range (1, 4).Select (i => O ("sand" + i, null, false, "Untagged", 0, 0, 80)).ToArray ();
		O ("mainCam", null, true, "mainCam").AddComponent<Camera> ();
		O ("TestLevel").AddComponent<testLevel> ();
		O ("InApps").AddComponent<InApps> ();
	}

	// An excavator prefab: the body, the wheels, the top section with the camera anchors and the arm's three joints, and the bucket.
	static GameObject Excavator (string name, GameObject dust, GameObject fallingSand)
	{
		GameObject root = Box (O (name, null, true, "Player"), 8, 6, 12, false, true);
		var e = root.AddComponent<excavatorControlManager> ();
		root.AddComponent<AudioSource> ();
		// Two audio sources, the second disabled; GetComponent<AudioSource> returns the first one
		// added.
		root.AddComponent<AudioSource> ().enabled = false;
		root.AddComponent<collisionCheck> ().parent = root;
		e.wheel = O ("wheel", root);
		e.wheel.AddComponent<Renderer> ();
		e.rotatePoint = O ("rotatePoint", root);
		e.topSection = O ("topSection", root);
		// The camera anchors carry only a tag and a position.
		O ("internalCamPos", e.topSection, true, "internalCamPos", 0, 4, 0);
		O ("externalCamPos", root, true, "externalCamPos", 0, 15, -30);
		// Each joint is the child of the one before it, so the offsets add up. With no rotation,
		// the jaw ends at y 3+6+3+8 = 20 and z 4+6+6+4 = 20 from the root.
		GameObject j1 = O ("Joint1", e.topSection, true, "Untagged", 0, 3, 4), j2 = O ("Joint2", j1, true, "joint2", 0, 6, 6), j3 = O ("Joint3", j2, true, "joint3", 0, 3, 6);
		// Each joint's MouseLook turns it about its local x axis by its rotationY.
		e.Joint1 = j1.AddComponent<MouseLook> ().transform;
		e.Joint2 = j2.AddComponent<MouseLook> ().transform;
		e.Joint3 = j3.AddComponent<MouseLook> ().transform;
		// The jaw box shares the excavator's root, so Engine.Contacts sends no messages between
		// the jaw and the body.
		GameObject jaw = Box (O ("Jaw", j3, true, "Untagged", 0, 8, 4), 3, 2, 3, false, true);
		var bucket = jaw.AddComponent<jawCollisionTrigger> ();
		bucket.dustParticle = dust;
		bucket.spawnParticle = true;
		bucket.canSensePipe = true;
		jaw.AddComponent<pipeAttachJaw> ();
		e.sandQuad = O ("sandQuad", jaw, false);
		e.sandQuad2 = O ("sandQuad2", jaw, false);
		e.fallingSandParticle = fallingSand;
		// The whole excavator leaves the live list as a prefab. Instantiate copies it and points
		// fields such as Joint1 and sandQuad at the copy's own parts.
		return Engine.Prefab (root);
	}
}
