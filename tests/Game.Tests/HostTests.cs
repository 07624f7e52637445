/*
 * Runs the game under other hosts and platforms: the web player with its Kongregate page calls,
 * touch input on phones, and the GUI overlays drawn each frame. Each test builds its own Sessions,
 * and the static isKongregate flag is set back by hand at the end of the web test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HostTests {
	[Fact]
	public void TheWebPlayerSubmitsStarsAndDaysToKongregateAndIsTheDemo() {
		Session desktop = new Session();
		Assert.DoesNotContain(desktop.Run("wait 1"), l => l.StartsWith("page"));
		Assert.Null(GameObject.Find("KongregateConnection"));

		Session s = new Session(new string[] { "stars=5" }, "--web");
		Assert.Contains("page if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('KongregateConnection', 'OnKongregateAPILoaded');};", s.Run("wait 1"));
		// The message stands for the page's callback once the Kongregate API has loaded.
		s.Run("message KongregateConnection OnKongregateAPILoaded 7|guest|tok", "key space", "wait 2", "click PlayButton", "wait 2");
		Assert.Equal("scene Level_nowhere", s.Find("scene"));
		Assert.NotNull(GameObject.Find("KongregateConnection"));

		// day 2: 30 gold gives the sixth star; four items on the truck would give a seventh
		List<string> lines = s.Run("wait 30", "click ReadyBtn", "wait 20", "click BuyStraw", "click BuyStraw", "wait 1");
		// Only the star total is submitted, and only once; the two Straw bought bring the items on
		// the truck to four.
		Assert.Equal(new[] { "page kongregate.stats.submit Stars 6" }, lines.FindAll(l => l.StartsWith("page")));
		Assert.Equal(4, GameManager.Instance.GetComponentsInChildren<Item>().Length);
		Assert.Equal(6, PlayerPrefs.GetInt("stars"));

		Assert.Contains("page kongregate.stats.submit Survived 2", s.Run("click Done", "drag TV -50 10"));
		// This is a static flag, so it is cleared to keep later tests off the web path.
		KongregateConnection.isKongregate = false;
	}

	[Fact]
	public void TouchesPressButtonsAndDragAndTurnItemsOnAPhoneScreen() {
		// on the menu InputManager passes the tap to the button
		Session menu = new Session("--platform", "IPhonePlayer", "--scene", "Menu");
		List<string> tap = menu.Run("wait 1", "click PlayButton", "wait 2");
		// A tap gives exactly one button sound.
		Assert.Single(tap.FindAll(l => l == "sound button"));
		Assert.Contains("testflight Level_nowhere", tap);
		Assert.Contains("level Level_nowhere", tap);

		// in a level Drag does, once a tap
		Session s = new Session("--platform", "Android", "--scene", "Level_nowhere");
		Assert.Single(s.Run("wait 6", "click PauseButtonOff").FindAll(l => l == "sound button"));
		Assert.True(GUIManager.isPause);
		s.Run("click PauseButtonOn", "press Wood", "move -4 12");
		Assert.False(GUIManager.isPause);
		Transform wood = GameObject.Find("Wood").transform;
		Assert.InRange(wood.position.x, -5, -3);

		// while the first finger holds the item a second taps BtnLeft: it turns until tapped again
		s.Run("click BtnLeft", "wait 1");
		// While the item is held it turns to a rotation.z of 0.5 to 1 within a second; a second
		// tap stops it, and the release leaves the rotation unchanged.
		Assert.InRange(wood.rotation.z, 0.5f, 1);
		s.Run("click BtnLeft", "wait 0.1");
		float turned = wood.rotation.z;
		s.Run("wait 0.5", "release", "wait 0.1");
		Assert.Equal(turned, wood.rotation.z);
		Assert.Null(GameObject.Find("BtnLeft"));

		// A phone screen scales the play area, the camera and the rotate buttons by these factors.
		Assert.Equal(-37 * 0.7f, DisasterManager.minX, 3);
		Assert.Equal(29 * 0.72f, Camera.main.orthographicSize, 3);
		Assert.Equal(1.5f, GameObject.Find("RotateGUI").transform.localScale.x);

		// the new star of day 2 comes down to its phone place
		s.Run("wait 30", "click ReadyBtn", "wait 18");
		Assert.Contains("clock day 2", s.Find("clock"));
		Assert.InRange(GameObject.Find("NewStar(Clone)").transform.position.y, 7, 13);
	}

	[Fact]
	public void OverlaysDrawTheFrameRateAndThePointerBySkillWithItsTutorial() {
		Session s = new Session("--scene", "Level_nowhere");
		s.Run("wait 8");
		// GuiLines lists what the overlays drew this frame: the pointer cursor first, with the
		// same last entry in every state.
		Assert.Equal(new[] { "mousePointer", "51" }, Engine.GuiLines);

		s.Run("press Wood", "move -4 12");
		// While an item is held the tutorial and the grab pointer are drawn; after the release the
		// plain pointer returns.
		Assert.Equal(new[] { "pcTutorial", "mouseGrab", "51" }, Engine.GuiLines);
		s.Run("release", "wait 4", "drag Wood -8 12");
		Assert.Equal(new[] { "mousePointer", "51" }, Engine.GuiLines);

		s.Run("wait 8", "click Beaver", "wait 1", "click ScrewBtn", "wait 0.1");
		// With a skill chosen, the pointer shows that skill.
		Assert.Equal(new[] { "mouseSkillScrew", "51" }, Engine.GuiLines);
	}
}
