/*
 * Builds a bare scene in code and drops an object carrying a plain Disaster component onto a Snow
 * item, once before Clock.cataclysm and once during it, to check that the contact costs the item
 * its table damage only in the second case.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// the engine and the game keep static state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ItemDamageTests {
	static Item item;

	static void Scene() {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>().orthographicSize = 20;
		camera.transform.position = new Vector3(0, 15, -20);
		GameObject manager = new GameObject("GameManager");
		Clock clock = manager.AddComponent<Clock>();
		clock.nightTimer = 10;
		clock.dayTimer = 30;
		manager.AddComponent<ItemManager>();
		manager.AddComponent<DisasterManager>();
		LevelManager level = manager.AddComponent<LevelManager>();
		level.disasters = new List<string> { "Rain" };
		level.objectives = new List<GameObject>();
		GameObject ground = new GameObject("Ground");
		ground.AddComponent<Ground>();
		ground.AddComponent<BoxCollider>().size = new Vector3(60, 2, 10);
		GameObject snow = new GameObject("Snow");
		snow.transform.position = new Vector3(0, 3, 0);
		snow.AddComponent<BoxCollider>().size = new Vector3(4, 4, 10);
		snow.AddComponent<Rigidbody>();
		snow.AddComponent<PackedSprite>();
		item = snow.AddComponent<Item>();
		item.type = "Snow";
		// The thresholds are set high so that the impact of the drop itself costs nothing, and any
		// loss comes from the Disaster contact.
		item.collisionThreshold = item.forceThreshold = 1000;
	}

	// drops a Disaster object on an item resting on the ground; returns the item's life after the hit
	static int Hit(bool cataclysm) {
		Engine.Reset();
		Engine.Output = line => { };
		Engine.AddResource("Number", Engine.Prefab(() => new GameObject("Number").AddComponent<SpriteText>().gameObject));
		Engine.AddResource("Prefabs/Disasters/Rain/Rain", Engine.Prefab(() => new GameObject("Rain")));
		Engine.AddScene("Test", Scene);
		Engine.LoadScene("Test");
		// The loop runs at least 50 frames so the item can settle, then continues until the
		// cataclysm flag has the wanted value.
		for (int frame = 0; Clock.cataclysm != cataclysm || frame < 50; frame++)
			Engine.Step();
		Assert.Equal(100, item.life);
		GameObject drop = new GameObject("Drop");
		// The drop starts at y 8, above the Snow's top at y 5 (centre 3, height 4), and has 100
		// frames to land.
		drop.transform.position = new Vector3(0, 8, 0);
		drop.AddComponent<BoxCollider>().size = new Vector3(1, 1, 10);
		drop.AddComponent<Rigidbody>();
		drop.AddComponent<Disaster>();
		for (int i = 0; i < 100; i++)
			Engine.Step();
		return item.life;
	}

	[Fact]
	public void ADisasterHitCostsItsTableDamageOnlyWhileTheCataclysmHolds() {
		Assert.Equal(100, Hit(false));
		Assert.Equal(100 - ItemManager.getDamage("Rain", "Snow"), Hit(true));
		// So the second hit leaves the item's life at 95.
		Assert.Equal(5, ItemManager.getDamage("Rain", "Snow"));
	}
}
