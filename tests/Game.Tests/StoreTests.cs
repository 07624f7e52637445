/*
 * Plays Level_nowhere until the first store opens, then buys with GameManager's money. Money,
 * truck item count and the NumberOfBuys pref change only when the price is covered, and Done
 * closes the store and restarts the clock.
 */
using UnityEngine;
using Xunit;

public class StoreTests {
	static int Items() {
		return GameManager.Instance.GetComponentsInChildren<Item>().Length;
	}

	[Fact]
	public void TheStoreSellsWhatTheMoneyPaysForAndDoneResumesTheGame() {
		Session s = new Session("--scene", "Level_nowhere");
		s.Run("wait 30", "click ReadyBtn", "wait 20");
		Assert.Contains("paused yes", s.Find("clock"));
		StoreGUI store = GameObject.Find("Store(Clone)").GetComponent<StoreGUI>();
		int money = GameManager.Instance.money, items = Items();
		int wood = store.prices[store.itemPrefabs.FindIndex(p => p.name == "Wood")];
		int stone = store.prices[store.itemPrefabs.FindIndex(p => p.name == "Stone")];
		// Prices are looked up by prefab name; the starting money must cover Wood but not Stone.
		Assert.InRange(money, wood, stone - 1);

		s.Run("click BuyWood");
		Assert.Equal(money - wood, GameManager.Instance.money);
		Assert.Equal(items + 1, Items());
		Assert.Equal(1, PlayerPrefs.GetInt("NumberOfBuys"));

		// too little money buys nothing
		s.Run("click BuyStone");
		Assert.Equal(money - wood, GameManager.Instance.money);
		Assert.Equal(items + 1, Items());
		Assert.Equal(1, PlayerPrefs.GetInt("NumberOfBuys"));

		float time = Clock.getTime();
		s.Run("click Done", "wait 3");
		Assert.Contains("paused no", s.Find("clock"));
		// More than 2 s of the 3 s wait pass on the clock, so it runs again after Done.
		Assert.True(Clock.getTime() > time + 2);
		Assert.Null(GameObject.Find("Store(Clone)"));
		string bought = s.Find("item Wood(Clone) Wood");
		Assert.EndsWith(" 4.0", bought);
	}
}
