/*
 * Sets the meteor trail's start width once, in steps, from the x size DisasterMeteor reports when
 * this object starts.
 */
using UnityEngine;

public class ComponentMeteorTail : MonoBehaviour {

	// this is responsible for making the meteors tail grow as the size increases 
	// and is relative to the size of the size of the meteors body

	public TrailRenderer trail;
	private Vector3 currentSize;
	
	// Use this for initialization
	void Start () {
		
		// The size is read only here, so later size changes do not affect the trail.
		currentSize = DisasterMeteor.getCurrentSize();
		
		// The width rises by one per band: 3 up to 66, 4 up to 83, 5 up to 101, 6 up to 119, 7 up
		// to 137, 8 up to 154, 9 up to 166 and 10 up to 178. Example: an x size of 90 falls in the
		// 95 band and gives 5. Above 178 no branch matches, and the trail keeps its assigned
		// width.
		if(currentSize.x <= 54f)
		{
			trail.startWidth = 3;
		}
		else if(currentSize.x <= 60f)
		{
			trail.startWidth = 3;
		}
		else if(currentSize.x <= 66f)
		{
			trail.startWidth = 3;
		}
		else if(currentSize.x <= 71f)
		{
			trail.startWidth = 4;
		}
		else if(currentSize.x <= 77f)
		{
			trail.startWidth = 4;
		}
		else if(currentSize.x <= 83f)
		{
			trail.startWidth = 4;
		}
		else if(currentSize.x <= 89f)
		{
			trail.startWidth = 5;
		}
		else if(currentSize.x <= 95f)
		{
			trail.startWidth = 5;
		}
		else if(currentSize.x <= 101f)
		{
			trail.startWidth = 5;
		}
		else if(currentSize.x <= 107f)
		{
			trail.startWidth = 6;
		}
		else if(currentSize.x <= 113f)
		{
			trail.startWidth = 6;
		}
		else if(currentSize.x <= 119f)
		{
			trail.startWidth = 6;
		}
		else if(currentSize.x <= 125f)
		{
			trail.startWidth = 7;
		}
		else if(currentSize.x <= 131f)
		{
			trail.startWidth = 7;
		}
		else if(currentSize.x <= 137f)
		{
			trail.startWidth = 7;
		}
		else if(currentSize.x <= 143f)
		{
			trail.startWidth = 8;
		}
		else if(currentSize.x <= 149f)
		{
			trail.startWidth = 8;
		}
		else if(currentSize.x <= 154f)
		{
			trail.startWidth = 8;
		}
		else if(currentSize.x <= 160f)
		{
			trail.startWidth = 9;
		}
		else if(currentSize.x <= 166f)
		{
			trail.startWidth = 9;
		}
		else if(currentSize.x <= 172f)
		{
			trail.startWidth = 10;
		}
		else if(currentSize.x <= 178f)
		{
			trail.startWidth = 10;
		}
		
	}
}
