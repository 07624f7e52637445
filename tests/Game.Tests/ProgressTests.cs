/*
 * Drives whole game runs through Session and checks objectives, stars, hidden stars, achievements,
 * pause and game over by reading the printed screen, PlayerPrefs and static game state such as
 * GameManager.Instance, Clock and DisasterManager.Instance. Level builds most sessions and closes
 * the opening objectives screen before returning. New, Met and Day let one test build objective
 * components alone and step their Update by hand. The helpers GM, Pref, Active and Add read or
 * change static game state, not a particular session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ProgressTests {
	// a level with its objectives screen put away by a key
	static Session Level(string[] prefs, params string[] args) {
		// Appends --scene Level_nowhere only when the caller passed no --scene of its own, so
		// Level(prefs, "--scene", "Level_jurassicage") loads that level instead.
		Session s = new Session(prefs, args.Concat(args.Contains("--scene") ? new string[0] : new[] { "--scene", "Level_nowhere" }).ToArray());
		// After this wait and key the clock is running, which the first test checks against a
		// session that gets no key.
		s.Run("wait 1", "key space");
		return s;
	}

	static GameManager GM { get { return GameManager.Instance; } }

	static int Pref(string key) {
		// Unity returns 0 for a missing key, so an unset pref reads as 0 here.
		return PlayerPrefs.GetInt(key);
	}

	// an item of the host's on the truck
	static void Add(string type) {
		((GameObject)UnityEngine.Object.Instantiate(Prefabs.items[type])).transform.parent = GM.transform;
	}

	static bool Active(string name) {
		// The name must match exactly, so a clone named "X(Clone)" does not count as X.
		return Engine.Objects.Any(g => g.name == name && g.active);
	}

	[Fact]
	public void ObjectivesShowThenEachMetOneGivesAStarAndAllThreeStartTheNextGroup() {
		// Level's key leaves the clock running; the session below gets no key, for contrast.
		Assert.Contains("paused no", Level(new string[0]).Find("clock"));
		Session s = new Session("--scene", "Level_nowhere");
		// Without a key, the objectives screen is up by 4.5 s and the clock is paused; the third
		// printed line carries the pause state.
		s.Run("wait 4.5");
		List<string> screen = s.Show();
		Assert.Contains("paused yes", screen[2]);
		Assert.Contains("text objective_1: Gather 30 gold", screen);
		Assert.Contains("text objective_3: Have 4 items on the truck", screen);
		// 0.7 s later the screen has closed by itself and the clock runs again.
		s.Run("wait 0.7");
		Assert.Contains("paused no", s.Find("clock"));
		Assert.Null(s.Find("text objective_1"));
		s.Run("wait 1");
		Vector3 hud = GameObject.Find("TotalStarsHUD").transform.position;
		// Exactly three active star clones must each sit within one unit of the TotalStarsHUD
		// position.
		List<GameObject> copies = Engine.Objects.Where(g => g.name.StartsWith("star_") && g.name.EndsWith("(Clone)") && g.active).ToList();
		Assert.Equal(3, copies.Count);
		Assert.All(copies, c => Assert.InRange((c.transform.position - hud).magnitude, 0, 1));

		// day 2: the money is there; two straws make four items
		s.Run("wait 30", "click ReadyBtn", "wait 20");
		// Gathering 30 gold meets the first objective, announced by NewStarText, worth one star
		// and saved under objective_Level_nowhere_0.
		Assert.Equal("text NewStarText: Gather 30 gold", s.Find("text NewStarText"));
		Assert.Equal(1, GM.stars);
		Assert.Equal(1, Pref("objective_Level_nowhere_0"));
		// The two straws reach four items. With the store closed and the game unpaused, star_1 and
		// star_3 are on, while star_2 stays off because the third-day objective is not met yet.
		s.Run("click BuyStraw", "click BuyStraw", "click Done", "click PauseButtonOff");
		Assert.Equal(new[] { true, false, true }, new[] { "star_1", "star_2", "star_3" }.Select(Active));
		Assert.Equal(2, Pref("stars"));
		Assert.Equal(2, Pref("objectivesDone_Level_nowhere"));

		// day 3: the third, then the next group
		s.Run("click PauseButtonOn", "wait 30", "click ReadyBtn", "wait 10");
		// Meeting the last objective completes the group: objectivesGroup moves to 1, the
		// per-objective key is deleted and the next group's text is loaded.
		Assert.Equal(3, Pref("stars"));
		Assert.Equal(1, Pref("objectivesGroup_Level_nowhere"));
		Assert.False(PlayerPrefs.HasKey("objective_Level_nowhere_0"));
		Assert.Equal("Survive 2 nights of rain", GM.currObjectives[0].text);
	}

	static T New<T>(Action<T> set) where T : Objective, new() {
		// set runs after AddComponent, so fields such as amount are filled in before the first Met
		// call.
		T o = new GameObject().AddComponent<T>();
		set(o);
		return o;
	}

	static bool Met(Objective o) {
		// SendMessage also reaches a non-public Update. Each call is one more frame, so objectives
		// that count events see one step per call.
		o.SendMessage("Update");
		return o.done;
	}

	static void Day(int day) {
		// Writes Clock's private static dayScore by reflection, so the day can change without
		// being played.
		typeof(Clock).GetField("dayScore", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, day);
	}

	// each class's Update driven by hand, with the clock, disaster and truck set between calls
	[Fact]
	public void EachObjectiveClassCountsWhatItsNameSays() {
		// The level supplies GM, its TV, the truck's items, Clock and DisasterManager, which the
		// standalone objectives below read.
		Level(new string[0]);
		Objective money = New<ObjectiveMoney>(o => o.amount = 11);
		Assert.False(Met(money));
		GM.money = 11;
		// Money 11 meets amount 11, so reaching the amount is enough.
		Assert.True(Met(money));
		// The truck starts with two items, Straw and Wood, which are found below; 3 fails and 2
		// passes.
		Assert.False(Met(New<ObjectiveHaveItems>(o => o.numberOfItems = 3)));
		Assert.True(Met(New<ObjectiveHaveItems>(o => o.numberOfItems = 2)));

		// With newDay false, even day 2 does not meet the days objective; it also needs the
		// new-day flag.
		Clock.newDay = false;
		Objective days = New<ObjectiveSurviveDays>(o => o.day = 2);
		Objective buying = New<ObjectiveSurviveWithoutBuying>(o => o.numberOfDays = 1);
		Objective broken = New<ObjectiveSurviveWithTVBroken>(o => o.numberOfDays = 1);
		Day(2);
		Assert.False(Met(days));
		Clock.newDay = true;
		Assert.True(Met(days));
		Assert.False(Met(buying));
		PlayerPrefs.SetInt("NumberOfBuys", 1);
		Assert.False(Met(buying));
		// The check itself resets NumberOfBuys to 0.
		Assert.Equal(0, Pref("NumberOfBuys"));
		Assert.False(Met(buying));
		Assert.False(Met(broken));
		// TV life 25 counts as broken for the broken-TV objective.
		GM.tv.GetComponent<Item>().life = 25;
		Assert.True(Met(broken));
		// A later call with no buys pending meets the no-buying objective.
		Assert.True(Met(buying));

		Objective fullHP = New<ObjectiveSurviveWithTVFullHP>(o => o.numberOfDays = 1);
		Assert.False(Met(fullHP));
		GM.tv.GetComponent<Item>().life = 100;
		Assert.True(Met(fullHP));

		Objective rain = New<ObjectiveSurviveDisasters>(o => { o.numberOfTimes = 2; o.disasterName = "Rain"; });
		// In this run a Rain counts only once another type replaces it. Rain, Snow, Rain leaves
		// one Rain finished; switching to Wind finishes the second, which reaches numberOfTimes 2.
		foreach (string type in new[] { "Rain", "Snow", "Rain" }) {
			DisasterManager.Instance.SendMessage("setDisasterType", type);
			Assert.False(Met(rain));
		}
		DisasterManager.Instance.SendMessage("setDisasterType", "Wind");
		Assert.True(Met(rain));

		Objective wood = New<ObjectiveSurviveDaysWithItems>(o => { o.numberOfDays = 2; o.itemName = "Wood"; });
		Objective none = New<ObjectiveSurviveWithoutItems>(o => o.numberOfDays = 1);
		// isDayEnding is set so the item-holding objectives check on each call.
		Clock.Instance.isDayEnding = true;
		Transform straw = GameObject.Find("Straw").transform;
		straw.parent = null;
		Assert.False(Met(wood));
		straw.parent = GM.transform;
		Day(3);
		// Wood stays aboard throughout, yet only the day-5 call meets the two-day Wood objective.
		Assert.False(Met(wood));
		// The without-items objective fails while Wood is still on the truck; it is met once Wood
		// is taken off below.
		Assert.False(Met(none));
		straw.parent = null;
		Day(4);
		Assert.False(Met(wood));
		Day(5);
		Assert.True(Met(wood));
		GameObject.Find("Wood").transform.parent = null;
		Assert.True(Met(none));

		Objective night = New<ObjectiveDestroyTVAtNight>(o => { });
		Objective onDay = New<ObjectiveDestroyTVOnDay>(o => o.day = 6);
		Objective onWind = New<ObjectiveDestroyTVOnDisaster>(o => { o.disasterName = "Wind"; o.day = 6; });
		Objective onRain = New<ObjectiveDestroyTVOnDisaster>(o => { o.disasterName = "Rain"; o.day = 5; });
		// Disaster type is still Wind from above. With gameOver set and cataclysm true, none of
		// the destroy-TV objectives is met.
		GM.gameOver = true;
		Clock.cataclysm = true;
		// || stops at the first true value, so every Met here runs only because each returns
		// false.
		Assert.False(Met(night) || Met(onDay) || Met(onWind) || Met(onRain) || Met(New<ObjectiveDestroyTVOnDay>(o => o.day = 4)));
		Day(6);
		Clock.cataclysm = false;
		// On day 6 without cataclysm, the night, day-6 and Wind-on-6 objectives are met. Rain on
		// day 5 matches neither the disaster nor the day.
		Assert.True(Met(night) && Met(onDay) && Met(onWind));
		Assert.False(Met(onRain));
	}

	[Fact]
	public void DemoPlayersStopAtSixStarsAndTheIPhoneMenuOffersTheFullGame() {
		// Each tuple holds the launch args, an extra pref and the expected stars. Every run starts
		// at 5 and earns two. iPhone without FullVersion and web stop at 6; desktop and a
		// FullVersion iPhone reach 7.
		foreach (var run in new[] { (new[] { "--platform", "IPhonePlayer" }, "", 6), (new[] { "--web" }, "", 6), (new string[0], "", 7), (new[] { "--platform", "IPhonePlayer" }, "FullVersion=1", 7) }) {
			Session s = Level(new[] { "stars=5", run.Item2 }.Where(p => p != "").ToArray(), run.Item1);
			GM.money = 30;
			// With the level's two items, two more Wood make four. Together with 30 gold this
			// meets the first and third objectives at once.
			Add("Wood");
			Add("Wood");
			s.Run("wait 0.1");
			Assert.Equal(run.Item3, Pref("stars"));
			// A run stopped at 6 leaves the third objective's key and done flag unset.
			Assert.Equal(run.Item3 == 7, PlayerPrefs.HasKey("objective_Level_nowhere_2"));
			Assert.Equal(run.Item3 == 7, GM.currObjectives[2].done);
			// The menu is loaded with the same platform and prefs. Only capped iPhone players see
			// the FullGame button.
			Session menu = new Session(new[] { run.Item2 }.Where(p => p != "").ToArray(), run.Item1.Concat(new[] { "--scene", "Menu" }).ToArray());
			menu.Run("wait 1");
			Assert.Equal(run.Item1.Contains("IPhonePlayer") && run.Item3 == 6, menu.Show().Contains("button FullGame"));
		}
	}

	[Fact]
	public void TheDinossaurAndThePlaneEachGiveOneStarOnce() {
		Session s = Level(new string[0], "--scene", "Level_jurassicage");
		Assert.Contains("sound bonus", s.Run("click Dinossaur"));
		// A second click on the dinosaur adds no star.
		s.Run("click Dinossaur");
		Assert.Equal(1, GM.stars);
		Assert.Equal(1, Pref("HiddenStar_Dinossaur"));

		// calm nights (every forecast wrong) keep the TV till day 7
		s = new Session("--scene", "Level_nowhere");
		LevelManager.Instance.wrongWeatherChance = 100;
		s.Run("wait 1", "key space");
		// Before day 7 the plane gives no star; the second printed line says it is off the screen.
		Assert.Equal("off the screen Plane", s.Run("click Plane")[1]);
		s.Run("wait 30", "click ReadyBtn", "wait 10");
		for (int day = 2; day < 7; day++)
			s.Run("wait 12", "click Done", "wait 20", "click ReadyBtn", "wait 8");
		int stars = GM.stars;
		s.Run("wait 4", "click Plane");
		Assert.Equal(7, Clock.getDay());
		Assert.Equal(stars + 1, GM.stars);
		Assert.Equal(1, Pref("HiddenStar_Plane"));
		s.Run("click Plane");
		// A direct call for a star already found logs an error and adds nothing, as does the
		// second click.
		GM.FoundHiddenStar("HiddenStar_Plane", Vector3.zero);
		Assert.Equal("error Star already found: HiddenStar_Plane", s.Lines.Last());
		Assert.Equal(stars + 1, Pref("stars"));
	}

	[Fact]
	public void LosingTheTVEndsTheGameKeepsTheBestDaysAndCountsTheLosses() {
		// The prefs put achievement15nowhere one short of 15 and set Survived to 9.
		Session s = Level(new[] { "achievement15nowhere=14", "Survived=9" }, "--disasters", "Rain,Alien");
		s.Run("wait 30", "click ReadyBtn", "wait 20", "click Done", "wait 5");
		GM.tv.GetComponent<Item>().changeLife(100);
		s.Run("wait 1");
		Assert.Contains("over yes", s.Find("game"));
		// Right after game over, time runs slowed rather than stopped, and StoneText has not
		// appeared yet.
		Assert.InRange(Time.timeScale, 0.1f, 0.9f);
		Assert.Null(s.Find("text StoneText"));
		Transform dead = GameObject.Find("DeadTV(Clone)").transform;
		float x = dead.position.x;
		s.Run("wait 3");
		Assert.Equal("text StoneText: 2\\nDays", s.Find("text StoneText"));
		// Meanwhile the DeadTV clone moves more than 5 units right, and after 2 s more the time
		// scale is 0.
		Assert.True(dead.position.x > x + 5);
		s.Run("wait 2");
		Assert.Equal(0, Time.timeScale);
		// With two days survived, the level count becomes 2, Survived stays at the larger 9 and
		// achievement15nowhere rises from 14 to 15.
		Assert.Equal(9, Pref("Survived"));
		Assert.Equal(2, Pref("Survived_Level_nowhere"));
		Assert.Equal(15, Pref("achievement15nowhere"));

		s.Run("click ReplayButtonOff", "wait 1", "key space");
		Assert.Contains("clock day 1", s.Find("clock"));
		GM.tv.GetComponent<Item>().changeLife(100);
		s.Run("wait 4");
		// Losing at once on day 1 of the replay still shows 2 days, the stored count for the
		// level.
		Assert.Equal("text StoneText: 2\\nDays", s.Find("text StoneText"));
		s.Run("click MenuButtonOff", "wait 2");
		Assert.Equal("scene Menu", s.Find("scene"));
	}

	[Fact]
	public void PauseStopsTheClockAndLeavingResetsTheDayAndTheMeteors() {
		Session s = Level(new string[0]);
		s.Run("click PauseButtonOff");
		float time = Clock.getTime();
		s.Run("wait 2");
		List<string> screen = s.Show();
		Assert.Contains("paused yes", screen[2]);
		Assert.Contains("text objective_2: Survive 3 days", screen);
		Assert.Contains("button ReplayButtonOff", screen);
		// While paused, Clock.getTime is the same as before the 2 s wait.
		Assert.Equal(time, Clock.getTime());
		s.Run("click PauseButtonOn", "wait 1");
		Assert.Contains("paused no", s.Find("clock"));
		Assert.True(Clock.getTime() > time);
		Engine.BroadcastEvent("OnApplicationPause", true);
		Assert.Contains("paused yes", s.Find("clock"));
		// sent to the background again, the open pause screen stays
		Engine.BroadcastEvent("OnApplicationPause", true);
		Assert.Contains("paused yes", s.Find("clock"));

		DisasterMeteor.setCurrentSize(Vector3.one);
		Assert.Contains("level Level_nowhere", s.Run("click ReplayButtonOff", "wait 1"));
		// Replaying sets the meteor size back from one to its start value.
		Assert.Equal(new Vector3(53.3f, 50.3f, 0), DisasterMeteor.getCurrentSize());
		s.Run("key space", "click PauseButtonOff", "click MenuButtonOff", "wait 2");
		Assert.Equal("scene Menu", s.Find("scene"));
		// Going to the menu resets the day to 0.
		Assert.Equal(0, Clock.getDay());
	}

	[Fact]
	public void StrawOnlyAtDaysEndAndSpendingOver9000EarnAchievements() {
		// Spending starts 100 below 9000, and FarmerBoy starts unearned.
		Session s = Level(new[] { "achievementMoneySpent=8900", "achievementFarmerBoy=0" });
		s.Run("wait 30", "click ReadyBtn", "wait 20");
		GM.money = 1000;
		for (int i = 0; i < 9; i++)
			s.Run("click BuyStraw");
		// After nine straws the pref has passed 9000.
		Assert.Equal(9005, Pref("achievementMoneySpent"));
		// This destroys the Wood, as with the TV above, leaving only straw as bought items.
		GameObject.Find("Wood").GetComponent<Item>().changeLife(100);
		s.Run("click Done", "wait 5");
		Assert.Equal(0, Pref("achievementFarmerBoy"));
		s.Run("wait 20", "click ReadyBtn", "wait 2");
		// FarmerBoy is not earned during the day, only after the next day begins.
		Assert.Equal(1, Pref("achievementFarmerBoy"));

		// a counter below its threshold is saved when the player quits
		int earned = Pref("achievementMoneyEarned");
		GM.GainMoney(7);
		// Quit returns the prefs file, whose lines hold type, key and value separated by tabs.
		Assert.Contains("int\tachievementMoneyEarned\t" + (earned + 7), s.Quit());
	}

	[Fact]
	public void EachAchievementCounterIsSavedAtItsThreshold() {
		// Each counter starts one call short of the value its second call reaches.
		Level(new[] { "achievement5glue=3", "achievementChangeChannel=13", "achievementRotate=58", "achievement50skills=48", "achievementMoneyEarned=9998", "achievementRandom=-1", "achievement15icelake=13", "achievement15jurassic=13", "achievement15areyoulost=13", "achievementGatherStars=28", "stars=28", "achievement3Pigs=0", "achievementCold=0" });
		Achievement a = Achievement.Instance;
		// Each step holds the key, the pref after the first call, the pref after the second call,
		// and the action. The action gets 0, then 1, so the first call stays below the threshold
		// and leaves the pref unchanged.
		foreach (var step in new (string, int, int, Action<int>)[] {
			("achievement5glue", 3, 5, i => a.increaseAchievement5GlueSkill()),
			("achievementChangeChannel", 13, 15, i => a.increaseAchievementChangeChannel()),
			("achievementRotate", 58, 60, i => a.increaseAchievementRotate()),
			("achievement50skills", 48, 50, i => a.increaseAchievement50Skills()),
			("achievementMoneyEarned", 9998, 10000, i => a.increaseAchievementMoneyEarned(1)),
			("achievementRandom", -1, 1, i => a.increaseRandom()),
			("achievement15icelake", 13, 15, i => a.increaseAchievement15Icelake()),
			("achievement15jurassic", 13, 15, i => a.increaseAchievement15Jurassic()),
			("achievement15areyoulost", 13, 15, i => a.increaseAchievement15AreYouLost()),
			("achievementGatherStars", 28, 30, i => { GM.stars++; a.SendMessage("achievementGatherStars"); }),
			("achievement3Pigs", 0, 1, i => { if (i == 1) Add("Stone"); a.SendMessage("achievement3PigsCheck"); }),
			("achievementCold", 0, 1, i => {
				// Each call empties the truck, then adds 4 Snow on the first call and 5 on the
				// second.
				foreach (Item item in GM.GetComponentsInChildren<Item>())
					item.gameObject.transform.parent = null;
				for (int n = 0; n < 4 + i; n++)
					Add("Snow");
				a.SendMessage("achievementColdCheck");
			}) }) {
			step.Item4(0);
			Assert.Equal(step.Item2, Pref(step.Item1));
			step.Item4(1);
			Assert.Equal(step.Item3, Pref(step.Item1));
		}
	}

	[Fact]
	public void TheLastGroupOfTheLastLevelEndsTheGame() {
		foreach (string icelake in new[] { "5", "4" }) {
			// At 59 stars with the first two objectives of group 4 met, six Wood meet the third,
			// which gives star 60. The game completes and loads EndCredits only when icelake is
			// also at group 5.
			Session s = Level(new[] { "stars=59", "objectivesGroup_Level_nowhere=4", "objective_Level_nowhere_0=1", "objective_Level_nowhere_1=1", "objectivesGroup_Level_icelake=" + icelake, "objectivesGroup_Level_areulost=5", "objectivesGroup_Level_jurassicage=5" });
			for (int i = 0; i < 6; i++)
				Add("Wood");
			List<string> lines = s.Run("wait 0.1", "wait 1");
			Assert.Equal(60, Pref("stars"));
			Assert.Equal(icelake == "5", lines.Contains("testflight GameCompleted"));
			Assert.Equal(icelake == "5" ? "scene EndCredits" : "scene Level_nowhere", s.Find("scene"));
		}
	}
}
