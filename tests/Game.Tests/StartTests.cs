/*
 * Starts the game from the splash screen and from the Loading scene. Checks where each run ends up
 * and that no LoadLevel pref is left afterwards.
 */
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void AnyKeyOnTheSplashGoesThroughLoadingWithATipToTheMenu() {
		Session s = new Session();
		s.Run("wait 1", "key space");
		Assert.StartsWith("text TipText: Tip: ", s.Find("text TipText"));
		s.Run("wait 1");
		Assert.Equal("scene Menu", s.Find("scene"));
		Assert.False(PlayerPrefs.HasKey("LoadLevel"));
		Assert.Contains("button PlayButton", s.Show());

		// Loading goes where the pref says, and to the menu without one
		Session level = new Session(new string[] { "LoadLevel=Level_icelake" }, "--scene", "Loading");
		level.Run("wait 1");
		Assert.Equal("scene Level_icelake", level.Find("scene"));
		// Loading removes LoadLevel after using it.
		Assert.False(PlayerPrefs.HasKey("LoadLevel"));
		Session none = new Session("--scene", "Loading");
		none.Run("wait 1");
		Assert.Equal("scene Menu", none.Find("scene"));
	}
}
