using UnityEngine;
using System.Collections.Generic;

// the store that GUIManager opens at the start of each day from day 2
public class StoreGUI : MonoBehaviour {
	public List<GameObject> itemPrefabs;
	public List<int> prices;
	// where a bought item is put on the truck
	public Vector3 dropPosition;
	
	void BuyGlass () { Buy("Glass"); }
	void BuyMetal () { Buy("Metal"); }
	void BuyPlastic () { Buy("Plastic"); }
	void BuySnow () { Buy("Snow"); }
	void BuyStone () { Buy("Stone"); }
	void BuyStraw () { Buy("Straw"); }
	void BuyWood () { Buy("Wood"); }
	
	void Buy (string type) {
		int i = itemPrefabs.FindIndex(prefab => prefab.GetComponent<Item>().getType().Equals(type));
		if (!GameManager.Instance.SpendMoney(prices[i])) {
			return;
		}
		GameObject item = (GameObject) Instantiate(itemPrefabs[i], dropPosition, Quaternion.identity);
		item.transform.parent = GameManager.Instance.transform;
		PlayerPrefs.SetInt("NumberOfBuys", PlayerPrefs.GetInt("NumberOfBuys") + 1);
	}
	
	void Done () {
		// Destroy takes effect at the end of the frame: GUIManager would freeze the game again till then
		GUIManager.Instance.storeGUITransform = null;
		Destroy(gameObject);
		GUIManager.FreezeGame(false);
	}
}
