// Stand-in for EZ GUI's PackedSprite (a sprite renderer from the Asset Store, which cannot be had here):
// holds the name of the animation it last played; nothing is drawn.
using UnityEngine;

public class PackedSprite : MonoBehaviour {
	public string animation = "";

	public void PlayAnim(string name) {
		animation = name;
	}
}
