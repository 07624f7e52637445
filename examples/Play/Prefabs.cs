// The game's prefabs, built in code as templates outside the scene (Unity keeps them as assets), and
// registered under the Resources paths the scripts load them from.
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs {
	/// <summary>
	/// These templates are filled in by Make and read by Scenes when it builds its scenes, so they
	/// hold values only after Make has run.
	/// </summary>
	public static GameObject tilt, tip, gameOver, deadTV, foundHiddenStar, newStar, screw, glue, errorDrag, store;
	public static List<GameObject> sparks, objectives;
	/// <summary>
	/// Items are keyed by type name; Items fills the table and both Store and Scenes.Level look
	/// types up in it.
	/// </summary>
	public static readonly Dictionary<string, GameObject> items = new Dictionary<string, GameObject>();

	static GameObject Resource(string path, GameObject prefab) {
		// The object is returned unchanged after registering, so a builder call can be wrapped
		// inline and the result still used.
		Engine.AddResource(path, prefab);
		return prefab;
	}

	public static void Register() {
		// Make is handed to the engine rather than run here; Scenes.Register calls this before it
		// adds any scene.
		Engine.Prefab(Make);
	}

	static GameObject Make() {
		// The order matters: Tilt must run before GameOver, which stores tilt, and Items before
		// Store, whose dictionary lookups would throw for missing types.
		Resource("Number", Build.Object("Number", null).AddComponent<SpriteText>().gameObject);
		Resource("Prefabs/Etc/ExplosionDust", Build.Sprite("ExplosionDust", null, 0, 0, 0));
		tilt = Tilt();
		tip = Build.Object("Tip", null);
		Build.Text("TipText", tip.transform, 0, 0, "");
		gameOver = GameOver();
		deadTV = Build.Object("DeadTV", null);
		DeadTV dead = deadTV.AddComponent<DeadTV>();
		dead.wings = Build.Sprite("Wings", deadTV.transform, 0, 2, 0).GetComponent<Renderer>();
		dead.wingsTextures = Build.Textures("wings1", "wings2");
		foundHiddenStar = Build.Object("FoundHiddenStar", null);
		FoundHiddenStar found = foundHiddenStar.AddComponent<FoundHiddenStar>();
		found.star = Build.Sprite("Star", foundHiddenStar.transform, 0, 0, 0);
		found.text = Build.Sprite("FoundText", foundHiddenStar.transform, 0, -2, 0);
		newStar = Build.Object("NewStar", null);
		Build.Text("NewStarText", newStar.transform, 0, 0, "");
		screw = Build.Sprite("Screw", null, 0, 0, 0);
		screw.AddComponent<Screw>();
		// The screw's body is kinematic and carries a FixedJoint, so it holds whatever the joint
		// is connected to without being moved by physics.
		Build.Body(screw, 1).isKinematic = true;
		screw.AddComponent<FixedJoint>();
		glue = Build.Object("Glue", null);
		// A fresh glue object starts with a counter of 3.
		glue.AddComponent<Glue>().counter = 3;
		Build.Sprite("Image", glue.transform, 0, 0, 0);
		errorDrag = Build.Sprite("ErrorDrag", null, 0, 0, 0);
		sparks = new List<GameObject> { Build.Sprite("Sparks1", null, 0, 0, 0), Build.Sprite("Sparks2", null, 0, 0, 0) };
		Items();
		store = Store();
		Disasters();
		objectives = Objectives();
		// Every template is kept in a field or registered as a resource, so nothing needs to be
		// returned.
		return null;
	}

	static GameObject Tilt() {
		GameObject go = Build.Object("Tilt", null);
		Tilt t = go.AddComponent<Tilt>();
		t.frames = new List<GameObject>();
		for (int i = 1; i <= 3; i++)
			t.frames.Add(Build.Inactive(Build.Sprite("Frame" + i, go.transform, 0, 0, 0)));
		return go;
	}

	static GameObject GameOver() {
		GameObject go = Build.Object("GameOverGUI", null);
		GameOverGUI gui = go.AddComponent<GameOverGUI>();
		Build.Audio(go, "gameover", false, false);
		// Both buttons send their messages to the GameOverGUI object itself.
		gui.menuButtonOff = Build.Button("MenuButtonOff", go.transform, -6, -6, go, "Menu");
		gui.replayButtonOff = Build.Button("ReplayButtonOff", go.transform, 6, -6, go, "Replay");
		gui.cloud1 = Build.Sprite("Cloud1", go.transform, -15, 10, 0);
		gui.cloud2 = Build.Sprite("Cloud2", go.transform, 15, 10, 0);
		gui.stoneText = Build.Text("StoneText", go.transform, 0, 4, "");
		// The game-over screen shares the one tilt template that the menu and pause screen also
		// use.
		gui.tilt = tilt;
		return go;
	}

	// an item for the truck: life shown by its sprite's animation (100, 50, 25)
	static GameObject Item(string type, float width, float height, float mass, float gold) {
		GameObject go = Build.Object(type, null);
		Build.Box(go, width, height, 10);
		Build.Body(go, mass);
		go.AddComponent<PackedSprite>();
		Item item = go.AddComponent<Item>();
		item.type = type;
		// Every item gets the same size, collision threshold, motor force and break force; only
		// the box, mass and gold differ by type.
		item.size = "Medium";
		item.goldToGather = gold;
		item.collisionThreshold = 100;
		// The force threshold grows with the square of the mass: Wood at 10 gives 10000, Stone at
		// 20 gives 40000 and Straw at 5 gives 2500.
		item.forceThreshold = mass * mass * 100;
		item.motorForce = 0.3f;
		item.breakForce = 1000;
		item.isItem = true;
		return go;
	}

	static void Items() {
		// Each key equals the type passed in, which also becomes the object's name.
		items["Wood"] = Item("Wood", 4, 4, 10, 10);
		items["Stone"] = Item("Stone", 4, 4, 20, 14);
		items["Straw"] = Item("Straw", 5, 3, 5, 6);
		items["Glass"] = Item("Glass", 3, 4, 8, 12);
		items["Metal"] = Item("Metal", 4, 3, 15, 12);
		items["Plastic"] = Item("Plastic", 4, 4, 6, 8);
		items["Snow"] = Item("Snow", 4, 4, 8, 8);
	}

	static GameObject Store() {
		GameObject go = Build.Object("Store", null);
		StoreGUI gui = go.AddComponent<StoreGUI>();
		gui.itemPrefabs = new List<GameObject>();
		gui.prices = new List<int>();
		gui.dropPosition = new Vector3(-16, 8, 0);
		// The types and prices are parallel arrays, so the store's itemPrefabs and prices lists
		// stay aligned by index.
		string[] types = { "Straw", "Wood", "Plastic", "Snow", "Glass", "Metal", "Stone" };
		int[] prices = { 15, 25, 30, 35, 40, 45, 50 };
		for (int i = 0; i < types.Length; i++) {
			// Buttons sit 7 apart from x = -21: Straw at -21, Wood at -14, up to Stone at 21, each
			// sending "Buy" plus its type, e.g. "BuyGlass".
			Build.Button("Buy" + types[i], go.transform, -21 + 7 * i, 4, go, "Buy" + types[i]);
			gui.itemPrefabs.Add(items[types[i]]);
			gui.prices.Add(prices[i]);
		}
		Build.Button("Done", go.transform, 0, -6, go, "Done");
		return go;
	}

	// a falling or flying piece of a disaster: what hits an item with the Disaster mark costs it life
	static GameObject Piece(string path, string name, float size) {
		// The piece is registered under path plus name, e.g. "Prefabs/Disasters/Rain/Raindrop",
		// with a square box of the given size, depth 10 and mass 1.
		GameObject go = Resource(path + name, Build.Sprite(name, null, 0, 0, 0));
		Build.Box(go, size, size, 10);
		Build.Body(go, 1);
		go.AddComponent<Disaster>();
		return go;
	}

	static void Disasters() {
		const string P = "Prefabs/Disasters/";
		// Each disaster is registered under its folder and name twice over, e.g.
		// "Prefabs/Disasters/Rain/Rain".
		GameObject rain = Resource(P + "Rain/Rain", Build.Object("Rain", null));
		DisasterRain r = rain.AddComponent<DisasterRain>();
		r.raindropSpeed = 5; r.deltaPosX = 10; r.rainIntensity = 40; r.minQuantity = 2;
		r.cloudTexture = Build.Textures("cloud1", "cloud2");
		Build.Audio(rain, "rain", true, true);
		// The splash sprite is not registered as a resource; it is reached only through the
		// raindrop's field.
		Piece(P + "Rain/", "Raindrop", 1).AddComponent<ComponentRaindrop>().raindropSplash = Build.Sprite("RaindropSplash", null, 0, 0, 0);

		GameObject snow = Resource(P + "Snow/Snow", Build.Object("Snow", null));
		DisasterSnow s = snow.AddComponent<DisasterSnow>();
		s.snowSpeed = 3; s.deltaPosX = 10; s.snowIntensity = 20; s.minQuantity = 2;
		Piece(P + "Snow/", "SnowBall", 1).AddComponent<ComponentSnowBall>().listTexture = Build.Textures("snow1", "snow2", "snow3");

		GameObject wind = Resource(P + "Wind/Wind", Build.Object("Wind", null));
		// Wind and earthquake cover a 100 by 60 trigger, while the flood below uses a larger 120
		// by 80 one.
		Build.Trigger(wind, 100, 60, 10);
		Build.Audio(wind, "wind", false, true);
		DisasterWind w = wind.AddComponent<DisasterWind>();
		w.windForceVar = 100; w.minParticles = 5; w.minForce = 100;
		w.leaves = Build.Object("Leaves", null);
		w.leaves.AddComponent<ComponentLeaves>();
		DestroyParticles particles = w.leaves.AddComponent<DestroyParticles>();
		foreach (string name in new string[] { "Leaves1", "Leaves2" }) {
			// Each particle child is built under the leaves object and also recorded in the
			// DestroyParticles list.
			GameObject leaves = Build.Object(name, w.leaves.transform);
			leaves.AddComponent<ParticleSystem>();
			particles.list.Add(leaves);
		}

		GameObject quake = Resource(P + "Earthquake/Earthquake", Build.Object("Earthquake", null));
		Build.Trigger(quake, 100, 60, 10);
		Build.Audio(quake, "earthquake", false, true);
		DisasterEarthquake e = quake.AddComponent<DisasterEarthquake>();
		e.earthquakeVar = 100; e.earthquakeDmg = 2;

		GameObject flood = Resource(P + "Flood/Flood", Build.Object("Flood", null));
		Build.Trigger(flood, 120, 80, 10);
		Build.Audio(flood, "flood", false, false);
		DisasterFlood f = flood.AddComponent<DisasterFlood>();
		f.floodForceVar = 300; f.floodPositionVar = 100; f.floodDmg = 2;

		GameObject meteor = Resource(P + "Meteor/Meteor", Build.Object("Meteor", null));
		DisasterMeteor m = meteor.AddComponent<DisasterMeteor>();
		m.meteorSpeed = 10; m.deltaPosX = 10;
		m.deltaSize = new Vector3(6, 6, 0); m.minSize = new Vector3(53.3f, 50.3f, 0); m.maxSize = new Vector3(178, 178, 0);
		GameObject rock = Piece(P + "Meteor/", "MeteorRock", 3);
		ComponentMeteorRock mr = rock.AddComponent<ComponentMeteorRock>();
		mr.meteor1 = Build.Texture("meteor1");
		mr.meteor2 = Build.Texture("meteor2");
		// The tail is a child of the rock, so it moves with every rock made from this template.
		GameObject tail = Build.Object("Tail", rock.transform);
		tail.AddComponent<ComponentMeteorTail>().trail = tail.AddComponent<TrailRenderer>();
		// The explosion is not registered as a resource; it is reached only through the rock's
		// field.
		mr.meteorExplosion = Build.Object("MeteorExplosion", null);
		ComponentMeteorExplosion x = mr.meteorExplosion.AddComponent<ComponentMeteorExplosion>();
		x.explosionRadius = 10; x.explosionForce = 200000;
		x.particles = Build.Sprite("Particles", null, 0, 0, 0);
		x.whitePlane = Build.Sprite("WhitePlane", null, 0, 0, 0);

		GameObject hopper = Resource(P + "Grasshopper/Grasshopper", Build.Object("Grasshopper", null));
		DisasterGrasshopper g = hopper.AddComponent<DisasterGrasshopper>();
		g.grasshopperSpeed = 15; g.deltaPosX = 10; g.instantiatePositionMinY = 3; g.instantiatePositionMaxY = 14;
		Piece(P + "Grasshopper/", "GrasshopperBug", 1).AddComponent<ComponentGrasshopper>().grasshopper = Build.Textures("bug1", "bug2", "splash");

		GameObject alien = Resource(P + "Alien/Alien", Build.Object("Alien", null));
		DisasterAlien a = alien.AddComponent<DisasterAlien>();
		a.deltaPosY = 10; a.alienSpeed = 10; a.chaseTimer = 1; a.dmgTimer = 1;
		a.alienLights = Build.Textures("lights1", "lights2", "lights3");
		a.alienBeam = Build.Textures("beam0", "beam1", "beam2", "beam3", "beam4");
		a.alienCharge = Build.Textures("charge0", "charge1", "charge2");
		// The spaceship is registered apart from the alien disaster, and its three light sprites
		// hang 2 below it.
		GameObject ship = Resource(P + "Alien/Spaceship", Build.Sprite("Spaceship", null, 0, 0, 0));
		foreach (string name in new string[] { "Lights", "BeamLights", "Charge" })
			Build.Sprite(name, ship.transform, 0, -2, 0);
	}

	static T Objective<T>(List<GameObject> list, string text) where T : Objective, new() {
		// The object is named after the class, e.g. "ObjectiveMoney", and is added in call order,
		// so list position decides its group; the typed result lets the caller set fields.
		T objective = Build.Object(typeof(T).Name, null).AddComponent<T>();
		objective.text = text;
		list.Add(objective.gameObject);
		return objective;
	}

	// five groups of three, every objective class among them
	static List<GameObject> Objectives() {
		List<GameObject> list = new List<GameObject>();
		// The text is written by hand and must match the field, e.g. "Gather 30 gold" with amount
		// 30.
		Objective<ObjectiveMoney>(list, "Gather 30 gold").amount = 30;
		Objective<ObjectiveSurviveDays>(list, "Survive 3 days").day = 3;
		Objective<ObjectiveHaveItems>(list, "Have 4 items on the truck").numberOfItems = 4;

		ObjectiveSurviveDisasters disasters = Objective<ObjectiveSurviveDisasters>(list, "Survive 2 nights of rain");
		// The disaster name must match an entry of Scenes' disaster names for the objective to
		// refer to a real disaster.
		disasters.numberOfTimes = 2; disasters.disasterName = "Rain";
		Objective<ObjectiveSurviveWithTVFullHP>(list, "Keep the TV whole for 2 days").numberOfDays = 2;
		Objective<ObjectiveSurviveWithoutBuying>(list, "Survive 2 days without buying").numberOfDays = 2;

		Objective<ObjectiveDestroyTVAtNight>(list, "Lose the TV at night");
		ObjectiveSurviveDaysWithItems wood = Objective<ObjectiveSurviveDaysWithItems>(list, "Survive 2 days with only wood");
		wood.numberOfDays = 2; wood.itemName = "Wood";
		Objective<ObjectiveMoney>(list, "Gather 150 gold").amount = 150;

		Objective<ObjectiveDestroyTVOnDay>(list, "Lose the TV on day 5").day = 5;
		Objective<ObjectiveSurviveWithTVBroken>(list, "Survive a day with the TV broken").numberOfDays = 1;
		Objective<ObjectiveSurviveWithoutItems>(list, "Survive a day with no items").numberOfDays = 1;

		ObjectiveDestroyTVOnDisaster meteor = Objective<ObjectiveDestroyTVOnDisaster>(list, "Lose the TV to meteors from day 3");
		// This objective sets both the disaster and the day it counts from.
		meteor.disasterName = "Meteor"; meteor.day = 3;
		Objective<ObjectiveSurviveDays>(list, "Survive 10 days").day = 10;
		Objective<ObjectiveHaveItems>(list, "Have 8 items on the truck").numberOfItems = 8;
		return list;
	}
}
