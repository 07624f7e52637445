/*
 * Drives the Menu scene: the level carousel, Play through the Loading scene, the music and effects
 * switches, the outside links and the givemestars cheat. Menu seeds PlayerPrefs from key=value
 * strings and waits a second for the scene to come up; results are read from Show lines, the
 * output lines of each Run, and PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests {
	static Session Menu(params string[] prefs) {
		Session s = new Session(prefs, "--scene", "Menu");
		s.Run("wait 1");
		return s;
	}

	static void Clicks(Session s, string button, int times) {
		for (int i = 0; i < times; i++)
			s.Run("click " + button);
	}

	[Fact]
	public void TheCarouselWrapsShowsLocksAndProgressAndCountsChannelChanges() {
		Session s = Menu("stars=9", "objectivesDone_Level_nowhere=4", "Survived_Level_nowhere=7", "achievementChangeChannel=0");
		List<string> first = s.Show();
		Assert.Contains("text LevelName: Level_nowhere", first);
		Assert.Contains("text StarsByLevel: 4%15", first);
		Assert.Contains("text Survived: 7", first);
		Assert.Contains("button PlayButton", first);
		Assert.DoesNotContain(first, l => l.StartsWith("text LockedText") || l.StartsWith("text StarsLabel"));

		// With 9 stars, the next level, which needs 10, is shown locked and has no Play button.
		s.Run("click NextLevel");
		List<string> locked = s.Show();
		Assert.Contains("text LockedText: Locked", locked);
		Assert.Contains("text StarsLabel: 10", locked);
		Assert.DoesNotContain("button PlayButton", locked);
		Assert.DoesNotContain(locked, l => l.StartsWith("text StarsByLevel") || l.StartsWith("text LevelName"));

		// Five clicks in all come back to the first entry, so the carousel holds five entries.
		Clicks(s, "NextLevel", 4);
		Assert.Equal(first, s.Show());
		// Going back from the first entry lands on Random, the last entry, which is playable here.
		s.Run("click PreviousLevel");
		List<string> random = s.Show();
		Assert.Contains("text LevelName: Random", random);
		Assert.Contains("button PlayButton", random);
		Assert.DoesNotContain(random, l => l.StartsWith("text StarsByLevel") || l.StartsWith("text Locked"));

		// the channel achievement is saved at the 15th change
		Clicks(s, "PreviousLevel", 8);
		Assert.Equal(0, PlayerPrefs.GetInt("achievementChangeChannel"));
		s.Run("click PreviousLevel");
		Assert.Equal(15, PlayerPrefs.GetInt("achievementChangeChannel"));

		// ten stars unlock Level_icelake; a change below 15 is kept when the menu is left
		s = Menu("stars=10", "objectivesDone_Level_icelake=3", "achievementChangeChannel=0");
		s.Run("click NextLevel");
		Assert.Contains("text StarsByLevel: 3%15", s.Show());
		Assert.Contains("button PlayButton", s.Show());
		s.Run("click PlayButton", "wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("achievementChangeChannel"));
	}

	[Fact]
	public void PlayLoadsTheLevelThroughLoadingAndRandomPicksAnUnlockedOne() {
		Session s = Menu();
		List<string> lines = s.Run("click PlayButton", "wait 1");
		int testflight = lines.IndexOf("testflight Level_nowhere");
		// Play logs the TestFlight checkpoint before the Loading scene starts, and Loading comes
		// before the level.
		Assert.InRange(testflight, 0, lines.IndexOf("level Loading") - 1);
		Assert.True(lines.IndexOf("level Loading") < lines.IndexOf("level Level_nowhere"));
		Assert.Equal("scene Level_nowhere", s.Find("scene"));
		Assert.True(PlayerPrefs.HasKey("LastLevelPlayedIndex"));

		// a locked level stays on the menu
		s = Menu();
		s.Run("click NextLevel");
		// Neither the button nor a direct Play message starts a locked level.
		lines = s.Run("click PlayButton", "message Menu Play", "wait 1");
		Assert.DoesNotContain(lines, l => l.StartsWith("testflight") || l.StartsWith("level"));
		Assert.Equal("scene Menu", s.Find("scene"));

		// seed 5 draws the locked Level_jurassicage first
		s = new Session(new string[] { "stars=10", "achievementRandom=0" }, "--scene", "Menu", "--seed", "5");
		// PreviousLevel from the first entry selects Random; the draw lands on Level_nowhere,
		// counts the achievement and saves index 4.
		s.Run("wait 1", "click PreviousLevel", "click PlayButton", "wait 1");
		Assert.Equal("scene Level_nowhere", s.Find("scene"));
		Assert.Equal(1, PlayerPrefs.GetInt("achievementRandom"));
		Assert.Equal(4, PlayerPrefs.GetInt("LastLevelPlayedIndex"));
	}

	[Fact]
	public void MusicAndEffectsSwitchesFlipTheirButtonsPrefsAndSound() {
		Session s = Menu();
		AudioSource music = GameObject.Find("Menu").audio;
		// The music pref is 1 when the music is off, with the volume at 0.
		s.Run("click MusicButtonOn");
		Assert.Contains("button MusicButtonOff", s.Show());
		Assert.DoesNotContain("button MusicButtonOn", s.Show());
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(0f, music.volume);
		s.Run("click MusicButtonOff");
		Assert.Contains("button MusicButtonOn", s.Show());
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.Equal(1f, music.volume);

		// a looping effect keeps playing past its clip
		AudioSource loop = AudioManager.Instance.PlayAudioClip("button", true);
		s.Run("wait 2");
		Assert.True(loop.isPlaying);

		s.Run("click EffectsButtonOn");
		Assert.Contains("button EffectsButtonOff", s.Show());
		Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
		// With sfx at 1, a click on Logo, which otherwise plays a sound, logs none.
		Assert.DoesNotContain(s.Run("click Logo"), l => l.StartsWith("sound"));

		// the next scene starts from the prefs
		s = Menu("music=1", "sfx=1");
		Assert.Contains("button MusicButtonOff", s.Show());
		Assert.Contains("button EffectsButtonOff", s.Show());
		// Both switches start as Off, and the menu music starts at volume 0.
		Assert.Equal(0f, GameObject.Find("Menu").audio.volume);

		// the pause screen's switches in a level
		s = new Session("--scene", "Level_nowhere");
		// The level's pause screen sets the same music and sfx prefs and GameMusic's volume.
		s.Run("wait 8", "click PauseButtonOff", "click MusicButtonOn", "click SfxButtonOn");
		List<string> screen = s.Show();
		Assert.Contains("button MusicButtonOff", screen);
		Assert.Contains("button SfxButtonOff", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
		Assert.Equal(0f, GameMusic.Instance.music.volume);
		// Both clicks come while the effects are still off, so neither makes a sound.
		Assert.DoesNotContain(s.Run("click MusicButtonOff", "click SfxButtonOff"), l => l.StartsWith("sound"));
		Assert.Contains("button MusicButtonOn", s.Show());
		Assert.Contains("button SfxButtonOn", s.Show());
		Assert.Equal(0, PlayerPrefs.GetInt("music") + PlayerPrefs.GetInt("sfx"));
		Assert.Equal(1f, GameMusic.Instance.music.volume);
	}

	[Fact]
	public void LinksGameCenterAndLogo() {
		Session s = new Session();
		s.Run("wait 1", "key space", "wait 2");
		// On the desktop no FullGame button is shown.
		Assert.DoesNotContain("button FullGame", s.Show());
		List<string> lines = s.Run("click FaceBook", "click Twitter", "click Website", "click GameCenterButton", "click Logo");
		Assert.Contains("url http://www.facebook.com/examplestudio", lines);
		Assert.Contains("url http://www.twitter.com/examplestudio", lines);
		Assert.Contains("url http://www.studio.example/", lines);
		Assert.Contains("gamecenter leaderboard savemytelly.leaderboard.player.stars Today", lines);
		Assert.Contains("sound savemytelly", lines);
		s.Run("wait 0.2");
		// Clicking the Logo also sets it growing in x, past 592 within 0.2 s.
		Assert.True(GameObject.Find("Logo").transform.localScale.x > 592);

		// FullGame: on the iPhone without the full version; its url from the pause screen
		s = new Session("--scene", "Menu", "--platform", "IPhonePlayer");
		// On the iPhone FullGame appears unless the FullVersion pref is 1; in a level, the pause
		// screen's FullGame opens the studio site.
		Assert.Contains("button FullGame", s.Run("wait 1", "show"));
		s = new Session(new string[] { "FullVersion=1" }, "--scene", "Menu", "--platform", "IPhonePlayer");
		Assert.DoesNotContain("button FullGame", s.Run("wait 1", "show"));
		s = new Session("--scene", "Level_nowhere");
		Assert.Contains("url http://www.studio.example", s.Run("wait 6", "click PauseButtonOff", "click FullGame"));
	}

	[Fact]
	public void GivemestarsAddsThirtyStars() {
		Session s = Menu("stars=5");
		// No key of givemestar changes anything; the final s adds 30 stars with the bonus sound.
		foreach (char c in "givemestar")
			s.Run("key " + c);
		Assert.Equal(5, PlayerPrefs.GetInt("stars"));
		Assert.Contains("sound bonus", s.Run("key s"));
		Assert.Equal(35, PlayerPrefs.GetInt("stars"));
		Assert.Contains("text Label: 35", s.Show());
		// The 35 stars now unlock the next level, which needed 10.
		s.Run("click NextLevel");
		Assert.Contains("button PlayButton", s.Show());
	}
}
