/*
 * Plays a one-shot found-star effect. It punches in, spins the star, rises 3 units over 4 s, plays
 * the bonus sound, fades out between 2.5 s and 3.5 s, and is destroyed at 4 s.
 */
using UnityEngine;

public class FoundHiddenStar : MonoBehaviour {
	
	public GameObject star;
	public GameObject text;
	
	// Use this for initialization
	void Start () {
		TweenFade(1);
		iTween.PunchScale(gameObject, new Vector3(1, 1, 0), 1.0f);
		iTween.RotateBy(star, iTween.Hash("amount", new Vector3(0, 0, 0.5f), "time", 5f, "easetype", iTween.EaseType.linear));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1f, "delay", 2.5f, "onupdate", "TweenFade", "easetype", iTween.EaseType.linear));
		iTween.MoveBy(gameObject, iTween.Hash("amount", new Vector3(0, 3, 0), "time", 4f, "easetype", iTween.EaseType.linear));
		AudioManager.Instance.PlayAudioClip("bonus");
		Destroy(gameObject, 4f);
	}
	
	/// <summary>
	/// The star and the text share one tint, with value as its alpha.
	/// </summary>
	private void TweenFade(float value) {
		Color color = new Color(0.5f, 0.5f, 0.5f, value);
		star.renderer.material.SetColor("_TintColor", color);
		text.renderer.material.SetColor("_TintColor", color);
	}
}
