/*
 * On start, spawns one tip prefab two units in front of this object, fills its text with a random
 * entry from tips and punches its scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingTips : MonoBehaviour
{
	public List<string> tips;
	public GameObject tipPrefab;
	
	void Start ()
	{
		var tip = (GameObject)Instantiate (tipPrefab, transform.position + Vector3.forward * 2, Quaternion.identity);
		tip.GetComponentInChildren<SpriteText> ().Text = "Tip: " + tips [Random.Range (0, tips.Count)];
		iTween.PunchScale (tip, Vector3.one * 0.3f, 1f);
	}
	
}
