using UnityEngine;

public class MoneyHUD : MonoBehaviour {

    SpriteText spriteText;

    /// <summary>
    /// -1 makes the first Update write the text unless money is also -1.
    /// </summary>
    int currMoney = -1;

	// Use this for initialization
	void Start () {
        spriteText = GetComponent<SpriteText>();
	}
	
	// Update is called once per frame
	void Update () {
        if (currMoney != GameManager.Instance.money)
        {
            currMoney = GameManager.Instance.money;
            spriteText.Text = "*" + currMoney;
        }
	}
}
