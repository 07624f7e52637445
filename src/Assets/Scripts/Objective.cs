/*
 * Base for star objectives. Setting done announces a new star, but the demo keeps done false once
 * six stars are reached.
 */
using UnityEngine;

public class Objective : MonoBehaviour {
	public string text;
	
	[HideInInspector]
	public bool _done;
	public bool done{
		get {
			return _done;
		}
		set{
			_done = value;
			if(_done) {
				if(GameManager.Instance.demoVersion && GameManager.Instance.stars >= 6) { // limits to 6 stars in demo
					_done = false;
				}
				else {
					GameManager.Instance.NewStarHUD(text);
				}
			}
		}
	}
}
