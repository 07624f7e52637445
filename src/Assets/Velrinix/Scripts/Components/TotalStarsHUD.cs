/*
 * Shows the player's star total on a label and animates a star icon when that total changes during
 * play. Without a GameManager, Start reads the saved total once. With one, Update polls
 * GameManager.Instance.stars every frame and pulses the star when it changes. The static
 * newObjectives flag, set from outside, spins the star and shows newImage until the flag is
 * cleared.
 */
using UnityEngine;

public class TotalStarsHUD : MonoBehaviour {
	
	public SpriteText label;
	public GameObject star;
	
	public static bool newObjectives = false;
	public GameObject newImage;
	
	/// <summary>
	/// -1 means nothing has been synced yet, so the first sync from GameManager sets the label
	/// without playing the pulse or the sound.
	/// </summary>
	private int numberOfStars = -1;
	
	private void Start()
	{
		// With no GameManager the label keeps this saved value, because Update only refreshes it
		// when a GameManager exists.
		if(!GameManager.Instance)
		{
			numberOfStars = PlayerPrefs.GetInt("stars", 0);
			label.Text = numberOfStars.ToString();
		}
	}
	
	private void Update()
	{
		if(GameManager.Instance && numberOfStars != GameManager.Instance.stars) 
		{
			label.Text = GameManager.Instance.stars.ToString();
			// Example: on the first frame the total goes from -1 to 5 and only the label changes;
			// a later change from 5 to 6 also pulses the star.
			if(numberOfStars != -1)
			{
				RotateAndScaleStar();
			}
			numberOfStars = GameManager.Instance.stars;
		}
		
		if(newImage && newObjectives)
		{
			// While the flag is set, the star stays at its resting scale and spins at 500 degrees
			// per second about z.
			star.transform.localScale = new Vector3(89, 78, 1);
			star.transform.Rotate(new Vector3(0,0,-500) * Time.deltaTime);
			newImage.SetActiveRecursively(true);
		}
		else if(newImage && newImage.active)
		{
			// This runs once after the flag clears, because hiding newImage makes its active check
			// false on the next frames.
			star.transform.localScale = new Vector3(89, 78, 1);
			star.transform.localRotation = Quaternion.identity;
			newImage.SetActiveRecursively(false);
		}
		
	}
	
	private void UpdateStars()
	{	
		numberOfStars = PlayerPrefs.GetInt("stars", 0);
		label.Text = numberOfStars.ToString();
	}
		
	
	public void RotateAndScaleStar()
	{
		// The scale and rotation are reset first so that each punch starts from the resting pose.
		star.transform.localScale = new Vector3(89, 78, 1);
		star.transform.localRotation = Quaternion.identity;
		
		iTween.PunchScale(star, new Vector3(100f,100f,0), 2f);
		iTween.PunchRotation(star, new Vector3(0f,0f,200), 2f);
		AudioManager.Instance.PlayAudioClip("bonus");
	}
	
}
