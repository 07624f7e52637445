/*
 * Cycles through the frames list, showing each frame for 0.05 seconds, then hiding it and moving
 * to the next, wrapping back to the first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tilt : MonoBehaviour
{
	public List<GameObject> frames;
	private int index;
	
	void Start ()
	{
		StartCoroutine(Animate());
	}
	
	IEnumerator Animate ()
	{
		frames[index].SetActiveRecursively(true);
		yield return new WaitForSeconds(0.05f);
		frames[index].SetActiveRecursively(false);
		index = Mathf.RoundToInt(Mathf.Repeat(index + 1, frames.Count));
		StartCoroutine(Animate());
		yield break;
	}
}
