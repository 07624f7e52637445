using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// each disaster strikes when Ready ends the day and costs items ItemManager's damage
public class DisasterTests {
	Session s;
	Dictionary<Item, int> life;

	static List<T> All<T>() where T : Component {
		// Only active objects are counted; those without a T are dropped.
		return Engine.Objects.Where(g => g.active).Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
	}

	static Transform TV {
		get { return GameObject.Find("TV").transform; }
	}

	static Item Add(string type, float x) {
		// y 4 is where an item rests on the ground.
		return ((GameObject)Object.Instantiate(Prefabs.items[type], new Vector3(x, 4, 0), Quaternion.identity)).GetComponent<Item>();
	}

	// a level whose disasters are these (the first on day 1), with more items at -14, 14, -20, 20, at day's ReadyBtn
	void Level(string disasters, int day, params string[] items) {
		s = new Session("--scene", "Level_areulost", "--disasters", disasters);
		for (int i = 0; i < items.Length; i++)
			Add(items[i], (i % 2 * 2 - 1) * (14 + i / 2 * 6));
		// 30 s reach day one's ReadyBtn.
		s.Run("wait 30");
		Days(day - 1);
	}

	// Ready, the night, the store's Done, to the next ReadyBtn
	void Days(int n) {
		for (; n > 0; n--)
			s.Run("click ReadyBtn", "wait 22", "click Done", "wait 21");
	}

	List<string> Ready() {
		// Lives are taken just before the click, for Hits to compare against.
		life = All<Item>().ToDictionary(i => i, i => i.life);
		return s.Run("click ReadyBtn");
	}

	// what each item lost is a whole number of the disaster's damage for its type; returns the hits
	int Hits(string disaster) {
		int hits = 0;
		foreach (KeyValuePair<Item, int> p in life) {
			int damage = ItemManager.getDamage(disaster, p.Key.type), lost = p.Value - p.Key.life;
			// An item this disaster cannot hurt is skipped, so there is no modulo by zero.
			if (damage != 0) {
				Assert.True(lost % damage == 0, p.Key.name + " lost " + lost);
				// For example, damage 5 and 15 lost count as 3 hits.
				hits += lost / damage;
			}
		}
		return hits;
	}

	// into the next day: the disaster and its pieces are gone, the next one is chosen
	void NextDay<T, P>(string next) where T : Component where P : Component {
		// This waits at most 40 × 0.5 = 20 s for the day to change.
		for (int day = Clock.getDay(), i = 0; Clock.getDay() == day && i < 40; i++)
			s.Run("wait 0.5");
		s.Run("wait 4");
		Assert.Empty(All<T>());
		Assert.Empty(All<P>());
		Assert.Equal(next, DisasterManager.getDisasterType());
	}

	// raindrops in the sky, summed over two seconds
	int Drops() {
		int n = 0;
		for (int i = 0; i < 20; i++) {
			s.Run("wait 0.1");
			// A drop still falling is counted again in each of the 20 samples.
			n += All<ComponentRaindrop>().Count;
		}
		return n;
	}

	[Fact]
	public void RainFallsHarderAfterTheThunderAndEachDropCostsTheRainDamage() {
		Level("Rain,Snow", 1);
		int calm = Drops();
		Assert.Contains("sound thunder", Ready().Concat(s.Run("wait 1.5")));
		int storm = Drops();
		Assert.True(storm > calm, calm + " " + storm);
		s.Run("wait 4");
		Assert.True(Hits("Rain") > 0);
		NextDay<DisasterRain, ComponentRaindrop>("Snow");
	}

	[Fact]
	public void SnowballsMendASnowItemAndHurtTheOthers() {
		Level("Snow,Rain", 1, "Snow");
		Item snow = All<Item>().First(i => i.type == "Snow");
		snow.life = 50; // a hurt snow item
		Ready();
		s.Run("wait 2");
		Assert.NotEmpty(All<ComponentSnowBall>());
		s.Run("wait 3.5");
		Assert.True(snow.life > 50);
		// the others were hit too
		Assert.True(Hits("Snow") > (snow.life - 50) / 5);
		NextDay<DisasterSnow, ComponentSnowBall>("Rain");
	}

	[Fact]
	public void WindPushesEveryItemButStoneSideways() {
		Level("Wind,Rain", 1, "Glass", "Metal", "Plastic", "Snow");
		// upwind
		Item stone = Add("Stone", DisasterWind.getLeavesAngle() == -90 ? 30 : -35);
		s.Run("wait 1");
		Dictionary<Item, float> x = All<Item>().ToDictionary(i => i, i => i.transform.position.x);
		Ready();
		s.Run("wait 5");
		Assert.NotEmpty(All<ComponentLeaves>());
		foreach (KeyValuePair<Item, float> p in x)
			Assert.True(Mathf.Abs(p.Key.transform.position.x - p.Value) > 1 != (p.Key == stone), p.Key.name + " " + p.Value + " " + p.Key.transform.position.x);
		NextDay<DisasterWind, ComponentLeaves>("Rain");
	}

	[Fact]
	public void AnEarthquakeShakesTheCameraAndKnocksAndHurtsGroundedItems() {
		Level("Rain,Earthquake", 2);
		Vector3 camera = Camera.main.transform.position, tv = TV.position;
		Ready();
		// the TV leaves the quake and comes back three times: it is still hurt once a period
		s.Run("wait 0.5");
		for (int i = 0; i < 3; i++) {
			// 60 up takes the TV out of the quake's reach.
			TV.position = tv + Vector3.up * 60;
			s.Run("wait 0.1");
			TV.position = tv;
			s.Run("wait 0.1");
		}
		bool shook = false;
		for (int i = 0; i < 40; i++) {
			s.Run("wait 0.2");
			shook |= Camera.main.transform.position != camera;
		}
		Assert.True(shook);
		Assert.NotEqual(tv.x, TV.position.x);
		Assert.True(Hits("Earthquake") > 0);
		Item item = TV.GetComponent<Item>();
		// Despite three returns, the TV lost exactly one quake's damage.
		Assert.Equal(ItemManager.getDamage("Earthquake", "TV"), life[item] - item.life);
		NextDay<DisasterEarthquake, DisasterEarthquake>("Rain");
		Assert.Equal(camera, Camera.main.transform.position);
	}

	[Fact]
	public void AFloodRisesLiftsAndHurtsTheItemsInItAndTheBeaverSwims() {
		Level("Flood,Rain", 1);
		Transform water = All<DisasterFlood>()[0].transform;
		float low = water.position.y;
		Ready();
		bool lifted = false, swam = false;
		for (int i = 0; i < 25; i++) {
			s.Run("wait 0.2");
			lifted |= TV.position.y > 6;
			swam |= GameObject.Find("BeaverSprite").GetComponent<PackedSprite>().animation == "Swim";
		}
		Assert.True(water.position.y > low + 4 && lifted && swam);
		Assert.True(Hits("Flood") > 0);
		NextDay<DisasterFlood, DisasterFlood>("Rain");
	}

	// the first meteor rock of the night
	Transform Rock() {
		List<ComponentMeteorRock> rocks;
		// This waits up to 10 s; if no rock comes, rocks[0] throws.
		for (int i = 0; (rocks = All<ComponentMeteorRock>()).Count == 0 && i < 100; i++)
			s.Run("wait 0.1");
		return rocks[0].transform;
	}

	[Fact]
	public void MeteorsFlyAtTheTVExplodeAndGrowOnTheNextMeteorNight() {
		Level("Meteor,Earthquake", 1);
		Dictionary<Item, Vector3> at = All<Item>().ToDictionary(i => i, i => i.transform.position);
		Ready();
		Transform rock = Rock();
		float size = rock.localScale.x;
		// A positive dot product means the rock flies toward the TV.
		Assert.True(Vector3.Dot(rock.rigidbody.velocity, TV.position - rock.position) > 0);
		s.Run("wait 4");
		Assert.True(Hits("Meteor") > 0);
		Assert.True(at.Count(p => p.Key.transform.position != p.Value) > 1);
		NextDay<DisasterMeteor, ComponentMeteorRock>("Earthquake");
		// The night ends, Days(1) passes the Earthquake day, and Ready starts the next Meteor
		// night.
		s.Run("wait 8", "click Done", "wait 21");
		Days(1);
		Ready();
		Assert.True(Rock().localScale.x > size);
	}

	[Fact]
	public void GrasshoppersCrossTheScreenAndEachThatHitsCostsTheGrasshopperDamage() {
		Level("Grasshopper,Rain", 1);
		Ready();
		s.Run("wait 1");
		Dictionary<ComponentGrasshopper, float> x = All<ComponentGrasshopper>().ToDictionary(b => b, b => b.transform.position.x);
		s.Run("wait 3");
		// A destroyed grasshopper tests false and is skipped.
		Assert.Contains(x, p => p.Key && Mathf.Abs(p.Key.transform.position.x - p.Value) > 40);
		Assert.DoesNotContain(x, p => p.Key && p.Key.transform.position.x == p.Value);
		Assert.True(Hits("Grasshopper") > 0);
		NextDay<DisasterGrasshopper, DisasterGrasshopper>("Rain");
	}

	[Fact]
	public void TheAlienShipComesOverTheTVAndBeamsWhatIsBelowIt() {
		Level("Rain,Alien", 1);
		// a chase of 0.5 s, 0.3 s once day 2's intensity is taken off: above the minimum, so the beam keeps its pace
		((GameObject)Resources.Load("Prefabs/Disasters/Alien/Alien")).GetComponent<DisasterAlien>().chaseTimer = 0.5f;
		Days(1);
		Ready();
		s.Run("wait 2.5");
		Transform ship = GameObject.Find("Spaceship(Clone)").transform;
		// The x positions are compared to one decimal place.
		Assert.Equal(TV.position.x, ship.position.x, 1);
		Assert.True(ship.position.y < 20);
		s.Run("wait 5");
		Assert.True(Hits("Alien") > 0);
		// beams a second apart: at most four in the three and a half seconds of firing
		Item tv = TV.GetComponent<Item>();
		Assert.InRange((life[tv] - tv.life) / ItemManager.getDamage("Alien", "TV"), 1, 4);
		NextDay<DisasterAlien, DisasterAlien>("Rain");
		Assert.Null(GameObject.Find("Spaceship(Clone)"));
	}
}
