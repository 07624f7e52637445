// Stand-in for EZ GUI's SpriteText (a text renderer from the Asset Store, which cannot be had here):
// holds the text and colour set on it; nothing is drawn.
using UnityEngine;

public class SpriteText : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;

	public string Text {
		get { return text; }
		set { text = value; }
	}

	public Color Color {
		get { return color; }
		set { color = value; }
	}
}
