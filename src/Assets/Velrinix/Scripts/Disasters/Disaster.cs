/*
 * An empty MonoBehaviour with no members, so attaching it adds no behavior.
 */
using UnityEngine;

public class Disaster : MonoBehaviour {
	
}
