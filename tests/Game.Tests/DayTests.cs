/*
 * Plays levels through Session's typed commands and checks the day cycle: the clock, the forecast,
 * dragging, damage and gold, the Beaver's skills and the HUD. Each level is started with a 0.2 s
 * wait and a press of space, and the wait lengths after that are tuned to the clock; NextDay
 * assumes the clock already stands at the day's end. Results are read from Session's Show and Find
 * lines, static managers, objects found by name and PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DayTests {
	// a level with the objectives screen dismissed
	static Session Level(params string[] args) {
		List<string> all = new List<string> { "--scene", "Level_areulost" };
		all.AddRange(args);
		Session s = new Session(all.ToArray());
		s.Run("wait 0.2", "key space");
		return s;
	}

	static Item Item(string name) {
		return GameObject.Find(name).GetComponent<Item>();
	}

	[Fact]
	public void TheClockWaitsForReadyAtTheDaysEndAndDayOneRunsFaster() {
		Session s = Level();
		s.Run("wait 5");
		// After 5.2 s of play the clock already reads 8 to 8.3, ahead of real time, which is the
		// faster first day.
		Assert.InRange(Clock.getTime(), 8f, 8.3f);
		Assert.Contains("text DayLabel: Day 1", s.Show());
		s.Run("wait 15");
		float time = Clock.getTime();
		Assert.InRange(time, 31f, 31.1f);
		s.Run("wait 10");
		// Ten seconds later the clock has not moved: it holds at the day's end until Ready is
		// pressed.
		Assert.Equal(time, Clock.getTime());
		Assert.Contains("ending no", s.Find("clock"));
		Assert.Contains("button ReadyBtn", s.Show());
		s.Run("click ReadyBtn");
		Assert.Contains("ending yes", s.Find("clock"));
		s.Run("wait 6");
		Assert.Contains("text DayLabel: Day 2", s.Show());

		// without Ready the disaster comes after 60 s
		Session t = Level();
		// The 0.2 s of Level plus 79 s is still before the night, and 1.5 s more is past it, so
		// the start of the disaster is pinned within that window.
		t.Run("wait 79");
		Assert.False(Clock.Instance.isDayEnding);
		t.Run("wait 1.5");
		Assert.True(Clock.Instance.isDayEnding);
	}

	[Fact]
	public void TheForecastShowsTonightsDisasterWhichDiffersFromLastNights() {
		Session s = Level("--disasters", "Rain,Snow");
		s.Run("wait 19.5", "click ReadyBtn", "wait 7");
		Assert.Equal("disaster Snow", s.Find("disaster"));
		Assert.True(GameObject.Find("Images"));
		Assert.Equal("forecast Snow", s.Find("forecast"));
		Assert.Null(GameObject.Find("Rain"));
		s.Run("wait 8.5");
		// 8.5 s later the Images are gone and the Snow icon sits at IconSmallPosition, still
		// forecasting Snow.
		Vector3 small = GameObject.Find("IconSmallPosition").transform.position;
		Assert.Equal(small, GameObject.Find("Snow(Clone)").transform.position);
		Assert.Equal("forecast Snow", s.Find("forecast"));
		Assert.Null(GameObject.Find("Images"));
		s.Run("wait 1.5", "click Done", "wait 21", "click ReadyBtn", "wait 10");
		Assert.Equal(3, Clock.getDay());
		Assert.Equal("disaster Rain", s.Find("disaster"));

		// a wrong forecast: an empty night that costs nothing
		Session wrong = new Session("--scene", "Level_nowhere");
		// Set before the first wait, so every forecast of this level is drawn wrong from the
		// start.
		LevelManager.Instance.wrongWeatherChance = 100;
		wrong.Run("wait 0.2", "key space", "wait 19.5");
		Assert.True(GameObject.Find("emptyForecast"));
		wrong.Run("click ReadyBtn", "wait 5");
		// The fourth field of an item line is the 100 of a fresh item; keeping it shows that the
		// night did no damage.
		foreach (string line in wrong.Show())
			if (line.StartsWith("item "))
				Assert.Equal("100", line.Split(' ')[3]);
	}

	[Fact]
	public void ItemsFollowADragByDayTurnAndRefuseADragAtTheDaysEnd() {
		Session s = Level();
		s.Run("drag Wood -14 8", "wait 2");
		Assert.Equal("item Wood Wood 100 -14.0 4.0", s.Find("item Wood"));
		s.Run("press Straw", "hold left 2", "release");
		Assert.NotEqual(0f, GameObject.Find("Straw").transform.rotation.z);
		s.Run("wait 15", "click ReadyBtn");
		// After Ready a press on an item shows ErrorDrag and plays the error sound, and the move
		// and release that follow leave the item where it was.
		List<string> lines = s.Run("press Wood");
		Assert.True(GameObject.Find("ErrorDrag(Clone)"));
		Assert.Contains("sound error", lines);
		s.Run("move -20 10", "release");
		Assert.Equal("item Wood Wood 100 -14.0 4.0", s.Find("item Wood"));
	}

	[Fact]
	public void HardFallsCostLifeAnItemWithoutLifeBurstsAndItemsEarnGoldByLife() {
		Session s = Level();
		s.Run("drag Straw 14 25", "wait 3");
		// A fall from y 25 costs the Straw 10 life, which a Number popup shows.
		Assert.Contains("text Number(Clone): E10", s.Show());
		Assert.Equal(90, Item("Straw").life);
		Item("Wood").changeLife(100);
		Assert.True(GameObject.Find("ExplosionDust(Clone)"));
		s.Run("wait 0.3");
		Assert.Null(s.Find("item Wood"));

		s.Run("wait 16", "click ReadyBtn", "wait 13");
		Item tv = Item("TV");
		tv.changeLife(30);
		int money = GameManager.Instance.money, stars = GameManager.Instance.stars;
		int expected = 0;
		foreach (Item item in new Item[] { Item("Straw"), tv }) {
			// Worked example: with goldToGather 50 and no stars the multiplier is 1.04, so 52; the
			// Straw at life 90 earns floor(46.8) = 46, while the TV counts its full 52 despite the
			// 30 it lost; each result is clamped to 1..100.
			float value = item.goldToGather * (1 + 0.02f * 2 + 0.01f * stars);
			expected += Mathf.Clamp(Mathf.FloorToInt(item == tv ? value : value / 100 * item.life), 1, 100);
		}
		s.Run("wait 3");
		Assert.Equal(money + expected, GameManager.Instance.money);
		Assert.Equal("text MoneyHUD: *" + (money + expected), s.Find("text MoneyHUD"));
	}

	// from the clock standing at the day's end to the same point of the next day
	static void NextDay(Session s) {
		s.Run("click ReadyBtn", "wait 21", "click Done", "wait 20.5");
	}

	[Fact]
	public void TheBeaversSkillsScrewRepairAndGlueEachAfterItsCooldown() {
		// calm nights: every forecast wrong; the skills counter starts from its pref
		Session s = new Session(new string[] { "achievement50skills=0" }, "--scene", "Level_areulost");
		LevelManager.Instance.wrongWeatherChance = 100;
		s.Run("wait 0.2", "key space");
		SkillGUI skill = GameObject.Find("Beaver").GetComponent<SkillGUI>();
		s.Run("drag Wood -5 6", "click Beaver");
		Assert.Contains("button ScrewBtn", s.Show());
		// Straight after the drag the Screw button does nothing; the skill works only once 15 s
		// more have passed.
		s.Run("click ScrewBtn", "click Straw");
		Assert.Null(Item("Straw").screw);
		s.Run("wait 15", "click ScrewBtn", "click Straw");
		Assert.True(Item("Straw").screw);
		Assert.True(GameObject.Find("Straw").rigidbody.isKinematic);
		s.Run("drag Straw 14 10", "wait 1");
		// A screwed item is kinematic and stays at 8.0, 3.5 when it is dragged.
		Assert.EndsWith(" 8.0 3.5", s.Find("item Straw"));
		s.Run("click Beaver");
		Assert.Equal("text ClockLabel: 14", s.Find("text ClockLabel"));
		Assert.False(skill.canUseSkill);

		Item("TV").changeLife(70);
		s.Run("wait 15", "click RepairBtn", "click TV", "wait 0.1");
		// The TV is at 30 life after losing 70; Repair adds 50, bringing it to 80, and the popup
		// shows @50.
		Assert.Equal(80, Item("TV").life);
		Assert.Contains("text Number(Clone): @50", s.Show());

		s.Run("click Beaver", "wait 15", "click GlueBtn", "press TV", "move -3 4", "release");
		FixedJoint joint = GameObject.Find("Wood").GetComponent<FixedJoint>();
		Assert.Equal(GameObject.Find("TV").rigidbody, joint.connectedBody);
		// glued, the TV keeps its offset to the Wood dragged away
		s.Run("drag Wood -14 6", "wait 2");
		Assert.EndsWith(" -14.0 4.0", s.Find("item Wood"));
		Assert.EndsWith(" -9.0 5.0", s.Find("item TV"));
		for (int day = 1; day <= 3; day++)
			NextDay(s);
		Assert.Null(GameObject.Find("Wood").GetComponent<FixedJoint>());
		s.Run("click PauseButtonOff", "click MenuButtonOff", "wait 1");
		// Leaving through the pause menu saves the three skill uses made: screw, repair and glue.
		Assert.Equal(3, PlayerPrefs.GetInt("achievement50skills"));
	}

	[Fact]
	public void TheBeaverTheTVAndTheHUDFollowTheDay() {
		Session s = new Session(new string[] { "stars=5" }, "--scene", "Level_icelake", "--disasters", "Meteor,Flood");
		// With 5 stars the level's balloon announces an unlocked item and sets the stars5 pref,
		// and the HUD starts at 10 gold.
		s.Run("wait 0.2", "key space", "wait 1");
		Assert.Equal("text BalloonChild: item unlocked", s.Find("text BalloonChild"));
		Assert.Equal(1, PlayerPrefs.GetInt("stars5"));
		Assert.Equal("text MoneyHUD: *10", s.Find("text MoneyHUD"));
		s.Run("wait 14.5");
		// The Beaver's sprite follows the day: Skill before Ready, Panic with the tension sound
		// and no Light, Watching as the music and Light return, then Sleeping.
		Assert.Equal("anim BeaverSprite: Skill", s.Find("anim BeaverSprite"));
		Assert.Contains("sound tension1", s.Run("wait 4", "click ReadyBtn", "wait 1"));
		Assert.Equal("anim BeaverSprite: Panic", s.Find("anim BeaverSprite"));
		Assert.Null(GameObject.Find("Light"));
		Assert.Contains("sound music", s.Run("wait 6"));
		Assert.Equal("anim BeaverSprite: Watching", s.Find("anim BeaverSprite"));
		Assert.True(GameObject.Find("Light"));
		s.Run("wait 3");
		Assert.Equal("anim BeaverSprite: Sleeping", s.Find("anim BeaverSprite"));
		Item("TV").changeLife(1);
		s.Run("wait 0.1");
		Assert.Equal("TV", GameObject.Find(GameObject.Find("Sparks1(Clone)") ? "Sparks1(Clone)" : "Sparks2(Clone)").transform.parent.name);
		s.Run("wait 6.5", "click Done", "wait 21");
		Assert.Contains("sound tension2", s.Run("click ReadyBtn", "wait 3"));
		// On day 2 the second disaster of the list, Flood, plays tension2 and the Beaver swims.
		Assert.Equal("anim BeaverSprite: Swim", s.Find("anim BeaverSprite"));

		// With 10 stars and stars5 already set, the balloon announces the map instead.
		Session map = new Session(new string[] { "stars=10", "stars5=1" }, "--scene", "Level_icelake");
		map.Run("wait 0.2", "key space", "wait 1");
		Assert.Equal("text BalloonChild: map unlocked", map.Find("text BalloonChild"));
	}
}
