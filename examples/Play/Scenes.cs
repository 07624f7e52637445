// The game's scenes, built in code with the objects and inspector values that the scripts look up
// (Unity loads them from its scene files). An object an inspector field points to is named after the
// field; a button that no field names is named after the message it sends.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// The default disaster order; the forecast also builds one icon sprite per name, in this
	/// order.
	/// </summary>
	static readonly string[] Disasters = { "Rain", "Snow", "Wind", "Earthquake", "Flood", "Meteor", "Grasshopper", "Alien" };
	/// <summary>
	/// Null unless --disasters was given, in which case every level uses this list as it stands.
	/// </summary>
	static List<string> disasterList;

	// every scene in build order (Application.loadedLevel is the index); disasters: the --disasters list
	public static void Register(List<string> disasters) {
		// The list is stored before any level scene is built, because Level reads it each time a
		// level scene is built.
		disasterList = disasters;
		// Prefabs are registered ahead of the scenes whose builders read Prefabs fields.
		Prefabs.Register();
		// Registration order gives the build indices: Splash 0, Loading 1, Menu 2, the four levels
		// 3 to 6 and EndCredits 7.
		Engine.AddScene("Splash", Splash);
		Engine.AddScene("Loading", Loading);
		Engine.AddScene("Menu", Menu);
		// Each level adds its star or pond script to the object Level returns; Level_areulost
		// takes no extra script, since Level returns null for Alien.
		Engine.AddScene("Level_nowhere", () => Level("Rain").AddComponent<HiddenStarPlane>());
		Engine.AddScene("Level_icelake", () => Level("Snow").AddComponent<WaterForce>());
		Engine.AddScene("Level_areulost", () => Level("Alien"));
		Engine.AddScene("Level_jurassicage", () => {
			GameObject dinossaur = Level("Meteor");
			dinossaur.AddComponent<HiddenStarDinossaur>().textureOpen = Build.Texture("dinossaurOpen");
			// The dinosaur becomes its own button, sending GetStar to itself and using the box
			// Level already gave it.
			dinossaur.AddComponent<GUIButton>().target = dinossaur;
			dinossaur.GetComponent<GUIButton>().message = "GetStar";
		});
		Engine.AddScene("EndCredits", () => MainCamera());
	}

	static GameObject MainCamera() {
		// The camera sits at (0, 29, -30) with orthographic size 29, so objects placed at y 29,
		// such as the menu and loading tips, are centred on screen.
		GameObject go = Build.Object("Main Camera", null, 0, 29, -30);
		go.AddComponent<Camera>().orthographicSize = 29;
		return go;
	}

	static AudioManager Audio() {
		AudioManager audio = Build.Object("AudioManager", null).AddComponent<AudioManager>();
		Clips(audio);
		return audio;
	}

	static void Clips(AudioManager audio) {
		// The same named clips go to the AudioManager of Splash and Menu and to the one on each
		// level's GameManager object.
		foreach (string name in new string[] { "button", "bonus", "error", "glue", "screw", "rooster", "savemytelly", "thunder", "turnOnTV", "turnOffTV", "DisasterAlien", "DisasterMeteor" })
			audio.listAudioClip.Add(new AudioClip(name, 1));
	}

	static void Splash() {
		MainCamera();
		Audio();
		Build.Object("IntroAnimation", null).AddComponent<IntroAnimation>();
		Build.Object("GameCenter", null).AddComponent<GameCenter>().identifier = "player";
		Build.Object("KongregateConnection", null).AddComponent<KongregateConnection>();
	}

	static void Loading() {
		MainCamera();
		Build.Object("Loading", null).AddComponent<Loading>();
		// Placed at y 29 to line up with the camera's centre.
		LoadingTips tips = Build.Object("LoadingTips", null, 0, 29, 0).AddComponent<LoadingTips>();
		tips.tips = new List<string> { "Heavy stones don't blow away.", "Screw the TV's neighbours down before a storm.", "Snow items mend in the snow." };
		tips.tipPrefab = Prefabs.tip;
	}

	static void Menu() {
		// On the menu the camera also carries the InputManager.
		MainCamera().AddComponent<InputManager>();
		Audio();
		Build.Object("Achievement", null).AddComponent<Achievement>();
		GameObject go = Build.Object("Menu", null, 0, 29, 0);
		Menu menu = go.AddComponent<Menu>();
		Build.Audio(go, "menu", true, true);
		Build.Object("GameCenter", go.transform).AddComponent<GameCenter>().identifier = "player";
		menu.levels = new List<GameObject>();
		menu.levelNames = new List<string> { "Level_nowhere", "Level_icelake", "Level_areulost", "Level_jurassicage", "Random" };
		// Level names and star costs pair by index, e.g. Level_icelake needs 10 stars,
		// Level_jurassicage 30, and Random none.
		menu.starsToUnlock = new List<int> { 0, 10, 20, 30, 0 };
		foreach (string name in menu.levelNames) {
			// Each level gets an inactive panel named after it, with its name as a child text.
			GameObject panel = Build.Sprite(name, go.transform, 0, 2, 0);
			Build.Text("LevelName", panel.transform, 0, 0, name);
			menu.levels.Add(Build.Inactive(panel));
		}
		menu.logo = Build.Button("Logo", go.transform, 0, 20, go, "LogoClick");
		// The scale also scales the logo's 5 by 3 button box, making its clickable area 2955 by
		// 1002.
		menu.logo.transform.localScale = new Vector3(591, 334, 1);
		menu.playButton = Build.Button("PlayButton", go.transform, 0, -8, go, "Play");
		Build.Button("PreviousLevel", go.transform, -20, 2, go, "PreviousLevel");
		Build.Button("NextLevel", go.transform, 20, 2, go, "NextLevel");
		menu.fullGame = Build.Button("FullGame", go.transform, 0, -14, go, "FullGame");
		menu.lockedText = Build.Text("LockedText", go.transform, 0, -4, "Locked").gameObject;
		menu.starsLabel = Build.Text("StarsLabel", menu.lockedText.transform, 0, -4, "");
		menu.starsByLevel = Build.Text("StarsByLevel", go.transform, -10, -4, "").gameObject;
		menu.survived = Build.Text("Survived", go.transform, 10, -4, "").gameObject;
		menu.musicButtonOn = Build.Button("MusicButtonOn", go.transform, -33, -25, go, "ToggleMusic");
		// The on and off music buttons share one position, and both send ToggleMusic; the effects
		// pair below works the same way.
		menu.musicButtonOff = Build.Button("MusicButtonOff", go.transform, -33, -25, go, "ToggleMusic");
		menu.effectsButtonOn = Build.Button("EffectsButtonOn", go.transform, -27, -25, go, "ToggleEffects");
		menu.effectsButtonOff = Build.Button("EffectsButtonOff", go.transform, -27, -25, go, "ToggleEffects");
		Build.Button("Website", go.transform, 15, -25, go, "Website");
		Build.Button("FaceBook", go.transform, 21, -25, go, "FaceBook");
		Build.Button("Twitter", go.transform, 27, -25, go, "Twitter");
		Build.Button("GameCenterButton", go.transform, 33, -25, go, "GameCenter");
		// Without a parent the HUD is placed at the world point (30, 54, 0) and gets no NewImage
		// child.
		menu.totalStars = TotalStars(null, 30, 54);
		menu.tilt = Prefabs.tilt;
	}

	static GameObject TotalStars(Transform parent, float x, float y) {
		// Under a parent the HUD moves to local depth 10; under the camera at z -30 this puts it
		// at world z -20.
		GameObject go = Build.Object("TotalStarsHUD", parent, x, y, parent == null ? 0 : 10);
		TotalStarsHUD hud = go.AddComponent<TotalStarsHUD>();
		hud.label = Build.Text("Label", go.transform, 2, 0, "");
		hud.star = Build.Sprite("Star", go.transform, -2, 0, 0);
		if (parent != null)
			hud.newImage = Build.Inactive(Build.Sprite("NewImage", go.transform, 0, -2, 0));
		return go;
	}

	// a level; returns its own hidden-star or pond object
	static GameObject Level(string first) {
		// One GameManager object carries the audio, game, clock, disaster, item, level, GUI, drag,
		// helper and music scripts.
		GameObject go = Build.Object("GameManager", null);
		Clips(go.AddComponent<AudioManager>());
		GameManager manager = go.AddComponent<GameManager>();
		// Every level starts with 10 money.
		manager.money = 10;
		manager.foundHiddenStarPrefab = Prefabs.foundHiddenStar;
		manager.newStarPrefab = Prefabs.newStar;
		manager.gameOverGUI = Prefabs.gameOver;
		manager.deadTV = Prefabs.deadTV;
		Clock clock = go.AddComponent<Clock>();
		clock.nightTimer = 10;
		clock.dayTimer = 30;
		clock.skyDayColor = new Color(0.5f, 0.8f, 1);
		clock.skyEveningColor = new Color(1, 0.6f, 0.3f);
		clock.skyNightColor = new Color(0.05f, 0.05f, 0.2f);
		go.AddComponent<DisasterManager>();
		go.AddComponent<ItemManager>();
		LevelManager level = go.AddComponent<LevelManager>();
		// With no --disasters list each level gets a fresh copy of the default order with its own
		// disaster moved to the front, e.g. Meteor gives Meteor, Rain, Snow, Wind, Earthquake,
		// Flood, Grasshopper, Alien; a given list is used as it stands.
		level.disasters = disasterList ?? new List<string>(Disasters);
		if (disasterList == null) {
			level.disasters.Remove(first);
			level.disasters.Insert(0, first);
		}
		level.wrongWeatherChance = 10;
		level.objectives = Prefabs.objectives;
		go.AddComponent<Achievement>();
		go.AddComponent<GUIManager>().storeGUIPrefab = Prefabs.store;
		go.AddComponent<Drag>().errorDragPrefab = Prefabs.errorDrag;
		go.AddComponent<Helper>();
		GameMusic music = go.AddComponent<GameMusic>();
		music.music = Build.Audio(Build.Object("Music", null), "music", false, true);
		music.tensionMusic = Build.Audio(Build.Object("TensionMusic", null), "tension1", false, false);
		// The first tension clip is the one already on the TensionMusic source, while the second
		// is a separate clip that no source plays yet.
		music.tension1 = music.tensionMusic.clip;
		music.tension2 = new AudioClip("tension2", 30);
		music._targetVolume = 1;

		// The camera and its HUD are built before the TV and the rest of the scene.
		Camera(go);
		GameObject tv = Build.Object("TV", null, 0, 5, 0);
		Build.Box(tv, 6, 6, 10);
		Build.Body(tv, 10);
		tv.AddComponent<PackedSprite>();
		Item item = tv.AddComponent<Item>();
		item.type = "TV";
		item.goldToGather = 10;
		item.collisionThreshold = 100;
		// The TV has a fixed force threshold of 10000, where the items derive theirs from mass.
		item.forceThreshold = 10000;
		TV screen = tv.AddComponent<TV>();
		screen.sparks = Prefabs.sparks;
		screen.light = Build.Sprite("Light", tv.transform, 0, 0, -1);
		// The ground is 120 wide and 2 high at y 1, so its top surface lies at y 2.
		Build.Box(Build.Object("Ground", null, 0, 1, 0), 120, 2, 10).gameObject.AddComponent<Ground>();
		Beaver();
		Scenery();
		foreach (KeyValuePair<string, float> start in new Dictionary<string, float> { { "Wood", -8 }, { "Straw", 8 } }) {
			// Wood starts at x -8 and Straw at x 8, both at y 4; each copy is renamed so it
			// carries no "(Clone)" suffix and is parented to the GameManager object.
			GameObject onTruck = (GameObject)Object.Instantiate(Prefabs.items[start.Key], new Vector3(start.Value, 4, 0), Quaternion.identity);
			onTruck.name = start.Key;
			onTruck.transform.parent = go.transform;
		}
		// Only Rain, Snow and Meteor have their own object; any other first disaster returns null.
		switch (first) {
			case "Rain": return Build.Box(Build.Sprite("Plane", null, 45, 48, 0), 6, 3, 1).gameObject;
			case "Snow": return Build.Trigger(Build.Object("Pond", null, -22, 2, 0), 8, 4, 10).gameObject;
			case "Meteor": return Build.Box(Build.Sprite("Dinossaur", null, 33, 8, 0), 6, 8, 1).gameObject;
			default: return null;
		}
	}

	static void Camera(GameObject manager) {
		GameObject go = MainCamera();
		Cam cam = go.AddComponent<Cam>();
		cam.cameraPositionDeltaY = 2;
		cam.cameraShakeSpeed = 10;
		MousePointer pointer = go.AddComponent<MousePointer>();
		pointer.mousePointer = Build.Texture("mousePointer");
		pointer.mouseGrab = Build.Texture("mouseGrab");
		pointer.mouseSkillGlue = Build.Texture("mouseSkillGlue");
		pointer.mouseSkillScrew = Build.Texture("mouseSkillScrew");
		pointer.mouseSkillRepair = Build.Texture("mouseSkillRepair");
		pointer.pcTutorial = Build.Texture("pcTutorial");
		pointer.skill = "";
		// a child, so that its DontDestroyOnLoad does not keep the camera
		Build.Object("DebugInfo", go.transform).AddComponent<DebugInfo>();
		Transform t = go.transform;

		// The HUD parts are children of the camera at local depth 10, so they move with it.
		GameObject clockGO = Build.Object("ClockGUI", t, -28, 22, 10);
		ClockGUI clock = clockGO.AddComponent<ClockGUI>();
		clock.dayLabel = Build.Text("DayLabel", clockGO.transform, 0, 4, "");
		clock.point1 = Build.Object("Point1", clockGO.transform, -6, 0, 0).transform;
		clock.point2 = Build.Object("Point2", clockGO.transform, 6, 0, 0).transform;
		clock.littleSun = Build.Sprite("LittleSun", clockGO.transform, -6, 0, 0).transform;
		// The ready button sends Ready to the GameManager object, not to the clock GUI, and starts
		// inactive together with its arrow.
		clock.readyBtn = Build.Inactive(Build.Button("ReadyBtn", clockGO.transform, 0, -5, manager, "Ready"));
		clock.readyArrow = Build.Inactive(Build.Sprite("ReadyArrow", clockGO.transform, 6, -5, 0));
		clock.timeoutLabel = Build.Text("TimeoutLabel", clockGO.transform, 0, -8, "");

		GameObject money = Build.Object("MoneyHUD", t, 28, 25, 10);
		money.AddComponent<SpriteText>();
		money.AddComponent<MoneyHUD>();
		TotalStars(t, 28, 21);

		GameObject pauseGO = Build.Object("PauseGUI", t, 34, 25, 10);
		PauseGUI pause = pauseGO.AddComponent<PauseGUI>();
		pause.tilt = Prefabs.tilt;
		pause.pauseButtonOff = Build.Button("PauseButtonOff", pauseGO.transform, 0, 0, pauseGO, "Pause");
		pause.pauseButtonOn = Build.Button("PauseButtonOn", pauseGO.transform, 0, 0, pauseGO, "Pause");
		// The screen's local offset (-34, -25) cancels the PauseGUI's (34, 25), putting the pause
		// screen at the camera's local origin at depth 10.
		pause.screen = Build.Object("PauseScreen", pauseGO.transform, -34, -25, 0);
		Transform s = pause.screen.transform;
		pause.whiteBg = Build.Sprite("WhiteBg", s, 0, 0, 1);
		pause.menuButtonOff = Build.Button("MenuButtonOff", s, -12, -12, pauseGO, "Menu");
		// Each off button and its on sprite or button share one spot on the pause screen.
		pause.menuButtonOn = Build.Sprite("MenuButtonOn", s, -12, -12, 0);
		pause.replayButtonOff = Build.Button("ReplayButtonOff", s, -6, -12, pauseGO, "Replay");
		pause.replayButtonOn = Build.Sprite("ReplayButtonOn", s, -6, -12, 0);
		pause.musicButtonOn = Build.Button("MusicButtonOn", s, 0, -12, pauseGO, "Music");
		pause.musicButtonOff = Build.Button("MusicButtonOff", s, 0, -12, pauseGO, "Music");
		pause.sfxButtonOn = Build.Button("SfxButtonOn", s, 6, -12, pauseGO, "Effects");
		pause.sfxButtonOff = Build.Button("SfxButtonOff", s, 6, -12, pauseGO, "Effects");
		Build.Button("FullGame", s, 12, -12, pauseGO, "FullGame");
		pause.objectivesGUI = Build.Inactive(Build.Object("ObjectivesGUI", s, 0, 5, 0));
		ObjectivesGUI objectives = pause.objectivesGUI.AddComponent<ObjectivesGUI>();
		objectives.objectivesList = Build.Object("ObjectivesList", pause.objectivesGUI.transform);
		objectives.stars = new List<GameObject>();
		objectives.noStars = new List<GameObject>();
		objectives.texts = new List<SpriteText>();
		for (int i = 1; i <= 3; i++) {
			Transform list = objectives.objectivesList.transform;
			// Rows sit at y = 12 - 6i, i.e. 6, 0 and -6, with each row's star and empty star at
			// the same spot.
			objectives.stars.Add(Build.Sprite("star_" + i, list, -14, 12 - 6 * i, 0));
			objectives.noStars.Add(Build.Sprite("noStar_" + i, list, -14, 12 - 6 * i, 0));
			objectives.texts.Add(Build.Text("objective_" + i, list, 0, 12 - 6 * i, ""));
		}
		objectives.demoVersionAlert = Build.Text("DemoVersionAlert", pause.objectivesGUI.transform, 0, 10, "Get the full game for more stars").gameObject;
		objectives.completedAlert = Build.Text("CompletedAlert", pause.objectivesGUI.transform, 0, 10, "Every objective done").gameObject;

		GameObject forecastGO = Build.Object("ForecastGUI", t, 0, 0, 10);
		ForecastGUI forecast = forecastGO.AddComponent<ForecastGUI>();
		forecast.iconSmallPosition = Build.Object("IconSmallPosition", forecastGO.transform, -20, 20, 0).transform;
		forecast.images = Build.Sprite("Images", forecastGO.transform, 0, -14, 0);
		forecast.icons = Build.Object("Icons", forecast.images.transform).transform;
		foreach (string name in Disasters)
			Build.Sprite(name, forecast.icons, 0, 0, -1);

		GameObject rotateGO = Build.Object("RotateGUI", t, 0, -24, 10);
		RotateGUI rotate = rotateGO.AddComponent<RotateGUI>();
		rotateGO.AddComponent<iPhoneDoubleSize>();
		rotate.btnLeft = Build.Button("BtnLeft", rotateGO.transform, -6, 0, rotateGO, "RotateLeft");
		// Only the left button sets isLeft; the right one keeps the default.
		rotate.btnLeft.AddComponent<PositionOnScreen>().isLeft = true;
		rotate.btnRight = Build.Button("BtnRight", rotateGO.transform, 6, 0, rotateGO, "RotateRight");
		rotate.btnRight.AddComponent<PositionOnScreen>();
	}

	static void Beaver() {
		GameObject go = Build.Object("Beaver", null, -30, 8, 0);
		CharacterController controller = go.AddComponent<CharacterController>();
		controller.radius = 2;
		controller.height = 4;
		// The beaver is its own button, sending ToggleScreen to itself.
		GUIButton button = go.AddComponent<GUIButton>();
		button.target = go;
		button.message = "ToggleScreen";
		Beaver beaver = go.AddComponent<Beaver>();
		beaver.pckSprite = Build.Object("BeaverSprite", go.transform).AddComponent<PackedSprite>();
		beaver.tapHere = Build.Sprite("TapHere", go.transform, 0, 4, 0);
		beaver.balloon = Build.Sprite("Balloon", go.transform, 4, 6, 0);
		beaver.balloonChild = Build.Text("BalloonChild", beaver.balloon.transform, 0, 0, "").gameObject;
		SkillGUI skill = go.AddComponent<SkillGUI>();
		skill.cooldownTime = 15;
		skill.screwPrefab = Prefabs.screw;
		skill.gluePrefab = Prefabs.glue;
		skill.screen = Build.Object("Screen", go.transform, 0, 0, -6);
		Transform s = skill.screen.transform;
		// Each skill has an off and an on button at one spot; every on button sends CancelSkill.
		skill.screwBtn = Build.Button("ScrewBtn", s, -6, 8, go, "UseSkillScrew");
		skill.screwBtnOn = Build.Button("ScrewBtnOn", s, -6, 8, go, "CancelSkill");
		skill.repairBtn = Build.Button("RepairBtn", s, 0, 10, go, "UseSkillRepair");
		skill.repairBtnOn = Build.Button("RepairBtnOn", s, 0, 10, go, "CancelSkill");
		skill.glueBtn = Build.Button("GlueBtn", s, 6, 8, go, "UseSkillGlue");
		skill.glueBtnOn = Build.Button("GlueBtnOn", s, 6, 8, go, "CancelSkill");
		skill.clockLabel = Build.Text("ClockLabel", s, 0, 14, "");
		GameObject flood = Build.Object("BeaverFloodTrigger", go.transform);
		Build.Trigger(flood, 4, 4, 10);
		// The flood trigger is a 4 by 4 child of the beaver and holds a link back to its Beaver
		// script.
		flood.AddComponent<BeaverFloodTrigger>().beaver = beaver;
	}

	static void Scenery() {
		SunAndMoon sky = Build.Object("SunAndMoon", null).AddComponent<SunAndMoon>();
		// The sun starts at SunPositionUp's spot, while the moon starts at MoonPositionDown's.
		sky.sun = Build.Sprite("Sun", sky.transform, 25, 50, 20).transform;
		sky.moon = Build.Sprite("Moon", sky.transform, -25, 20, 20).transform;
		sky.sunPositionUp = Build.Object("SunPositionUp", sky.transform, 25, 50, 20).transform;
		sky.sunPositionDown = Build.Object("SunPositionDown", sky.transform, 25, 20, 20).transform;
		sky.moonPositionUp = Build.Object("MoonPositionUp", sky.transform, -25, 50, 20).transform;
		sky.moonPositionDown = Build.Object("MoonPositionDown", sky.transform, -25, 20, 20).transform;
		CloudAnimation clouds = Build.Object("CloudAnimation", null).AddComponent<CloudAnimation>();
		clouds.cloud1 = Build.Sprite("Cloud1", clouds.transform, -15, 45, 20).GetComponent<Renderer>();
		clouds.cloud2 = Build.Sprite("Cloud2", clouds.transform, 15, 45, 20).GetComponent<Renderer>();
		// The waves sit at depth 2, between the play area at depth 0 and the sky at depth 20.
		Build.Sprite("Waves", null, 0, 0, 2).AddComponent<Waves>();
		GameObject tutorial = Build.Object("Tutorial", null, 0, 40, -10);
		tutorial.AddComponent<Tutorial>().image = Build.Sprite("Image", tutorial.transform, 0, 0, 0);
		// The button sends HideTutorial to the tutorial object, its parent.
		Build.Button("HideTutorial", tutorial.transform, 0, -4, tutorial, "HideTutorial");
	}
}
