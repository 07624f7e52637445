/*
 * On start, sets this object's rotation to the Y angle that DisasterWind.getLeavesAngle reports.
 */
using UnityEngine;

public class ComponentLeaves : MonoBehaviour {

	void Start () {
		transform.rotation = Quaternion.Euler(new Vector3(0f, DisasterWind.getLeavesAngle(), 0f));
	}
}
