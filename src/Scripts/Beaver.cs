/*
 * Drives the beaver character. It shows an "unlocked" balloon when the star count passes a
 * milestone, keeps the beaver on the ground, and picks its animation from the clock and the
 * current disaster. Milestone flags persist in PlayerPrefs, so each balloon appears once across
 * sessions. Every animation change goes through PlayAnim, which acts only on a new name, and the
 * coroutines check the current name to decide whether to keep running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Beaver : MonoBehaviour {

	private CharacterController controller;
	public PackedSprite pckSprite;
	public GameObject tapHere;
	public GameObject balloon;
	public GameObject balloonChild;
	private Transform transform;
	private bool skillScreenOpenedOnce;
	private SkillGUI skill;
	
	private float firstDayTimer = 0.5f;

	private string curAnimation;

	private Vector3 startPosition;

	private float velocityY;
	private bool idleCoroutine;
	
	private int stars5;
	private int stars10;
	private int stars15;
	private int stars20;
	private int stars25;
	private int stars30;
	
	private bool stars5Shown = false;
	private bool stars10Shown = false;
	private bool stars15Shown = false;
	private bool stars20Shown = false;
	private bool stars25Shown = false;
	private bool stars30Shown = false;
	/// <summary>
	/// Set while a balloon is on screen; later balloons wait on it.
	/// </summary>
	private bool balloonShowing = false;
	
	void Awake()
	{
		transform = GetComponent<Transform>();
		balloon.SetActiveRecursively(false);
	}

	// Use this for initialization
	void Start () {
		
		// A missing key is written as 0, so that milestone counts as not yet shown.
		if(PlayerPrefs.HasKey("stars5"))
		{
			stars5 = PlayerPrefs.GetInt("stars5");	
			
			if(stars5 >= 1) {
				stars5Shown = true;
			} else {
				stars5Shown = false;	
			}
			
		}
		else
		{
			PlayerPrefs.SetInt("stars5", stars5);
		}
		
		if(PlayerPrefs.HasKey("stars10"))
		{
			stars10 = PlayerPrefs.GetInt("stars10");	
	
			if(stars10 >= 1) {
				stars10Shown = true;
			} else {
				stars10Shown = false;	
			}
		}
		else
		{
			PlayerPrefs.SetInt("stars10", stars10);
		}
		
		
		if(PlayerPrefs.HasKey("stars15"))
		{
			stars15 = PlayerPrefs.GetInt("stars15");	
			
			if(stars15 >= 1) {
				stars15Shown = true;
			} else {
				stars15Shown = false;	
			}
		}
		else
		{
			PlayerPrefs.SetInt("stars15", stars15);
		}
		
		if(PlayerPrefs.HasKey("stars20"))
		{
			stars20 = PlayerPrefs.GetInt("stars20");
			
			if(stars20 >= 1) {
				stars20Shown = true;
			} else {
				stars20Shown = false;	
			}
		}
		else
		{
			PlayerPrefs.SetInt("stars20", stars20);
		}
		
		if(PlayerPrefs.HasKey("stars25"))
		{
			stars25 = PlayerPrefs.GetInt("stars25");
			
			if(stars25 >= 1) {
				stars25Shown = true;
			} else {
				stars25Shown = false;	
			}
		}
		else
		{
			PlayerPrefs.SetInt("stars25", stars25);
		}
		
		
		
		controller = GetComponent<CharacterController>();
		skill = GetComponent<SkillGUI>();
		curAnimation = "Idle";
		PlayAnim("Idle");
		startPosition = transform.position;
		tapHere.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		// The else-if chain shows at most one milestone per frame. Going from 4 to 12 stars shows
		// the item balloon on this frame and the map balloon on the next, and the two queue on
		// balloonShowing.
		if (GameManager.Instance.stars >= 5  && !stars5Shown) {
			
			StartCoroutine(showUnlockedBalloon("item"));
			stars5Shown = true;
			PlayerPrefs.SetInt("stars5", 1);
			
		}
		else if (GameManager.Instance.stars >= 10 && !stars10Shown) {
			
			StartCoroutine(showUnlockedBalloon("map"));
			stars10Shown = true;
			PlayerPrefs.SetInt("stars10", 1);
			
		}
		else if (GameManager.Instance.stars >= 15 && !stars15Shown) {
			
			StartCoroutine(showUnlockedBalloon("item"));
			stars15Shown = true;
			PlayerPrefs.SetInt("stars15", 1);
			
		}
		else if (GameManager.Instance.stars >= 20 && !stars20Shown) {
			
			StartCoroutine(showUnlockedBalloon("map"));
			stars20Shown = true;
			PlayerPrefs.SetInt("stars20", 1);
			
		}
		else if (GameManager.Instance.stars >= 25 && !stars25Shown) {
			
			StartCoroutine(showUnlockedBalloon("item"));
			stars25Shown = true;
			PlayerPrefs.SetInt("stars25", 1);
			
		}
		
		// Airborne frames add gravity to the downward speed; touching the ground resets it.
		if (!controller.isGrounded) {
			velocityY += Physics.gravity.y * Time.deltaTime;
			controller.SimpleMove(new Vector3(0, velocityY, 0));
		}
		else {
			velocityY = 0;
		}
		
	
		
		// Falling below y -25 puts the beaver back where it stood in Start.
		if (transform.position.y < -25f) {
			transform.position = startPosition;
		}
		
		float time = Clock.getTime();
		float nightTimer = Clock.getNightTimer();
		
		// Priority order: first-day intro rain, then the end-of-day disaster reaction, then night,
		// then daytime idle.
		if (Clock.getDay() == 1 && Application.loadedLevelName.Equals("Level_nowhere")) {
			firstDayTimer -= Time.deltaTime;
			if (firstDayTimer < 0) {
				PlayAnim("Rain");
			}
		}
		else if (Clock.Instance.isDayEnding) {
			string disasterType = DisasterManager.getDisasterType();
			
			if(disasterType.Equals("Meteor")) {
				// PlayAnim returns true only on the frame the animation switches to Panic, so
				// Panic starts once rather than every frame.
				if (PlayAnim("Panic")) {
					StartCoroutine(Panic());
				}
			}
			else if(disasterType.Equals("Rain")) {
				PlayAnim("Rain");
			}
			else if(disasterType.Equals("Flood")) {
			}
			else {
				PlayAnim("Fear");
			}
		}
		else if (time < nightTimer && Clock.getDay() != 1) {
			// The first 40% of the night window shows Watching and the rest shows Sleeping. With
			// nightTimer 10, times below 4 watch and times from 4 to 10 sleep.
			if (time < nightTimer * 0.4f) {
				PlayAnim("Watching");
			}
			else {
				PlayAnim("Sleeping");
			}
		}
		else {
			if (!skill.canUseSkill) {
				PlayAnim("Idle");
			}
			else if(!idleCoroutine) {
				// The flag keeps a single IdleOrSkillReady loop running while the skill stays
				// ready.
				idleCoroutine = true;
				StartCoroutine(IdleOrSkillReady());
			}
			
			if(skill.screen.active && tapHere.active) {
				tapHere.SetActiveRecursively(false);
			}
		}
		
		// Once the skill screen has been opened, the tap hint is no longer started.
		if(skill.screen.active && !skillScreenOpenedOnce) skillScreenOpenedOnce = true;
	}

	/// <summary>
	/// Returns true when it switched, and false when animationName is already playing.
	/// </summary>
	public bool PlayAnim(string animationName) {
		if (!curAnimation.Equals(animationName)) {
            curAnimation = animationName;
			pckSprite.PlayAnim(animationName);
            return true;
        }
		return false;
	}

	private IEnumerator IdleOrSkillReady()
	{
		
		if(!skillScreenOpenedOnce) StartCoroutine(TapHere());
		if(skill.canUseSkill) PlayAnim("Skill");
		else PlayAnim("Idle");
		
		yield return new WaitForSeconds(1f);
		
		// Loops while the beaver shows Idle or Skill, and ends when anything else changes the
		// animation, which frees idleCoroutine. With the skill ready, it alternates Skill for 2 s
		// and Idle for 8 s, because a frame already showing Skill falls into the else branch.
		while(curAnimation.Equals("Idle") || curAnimation.Equals("Skill")) {
			if(skill.canUseSkill && !curAnimation.Equals("Skill")) {
				PlayAnim("Skill");	
				if(!skillScreenOpenedOnce) StartCoroutine(TapHere());
				yield return new WaitForSeconds(2f);
			}
			else {
				PlayAnim("Idle");
				yield return new WaitForSeconds(8f);
			}
		}
		
		idleCoroutine = false;
	}

	private IEnumerator TapHere()
	{
		// The hint appears only while the skill screen is closed, but it is hidden after 2 s
		// either way.
		if(!skill.screen.active) {
			tapHere.SetActiveRecursively(true);
			iTween.PunchScale(tapHere, new Vector3(1f, 1f, 0), 2f);
		}
		yield return new WaitForSeconds(2f);
		tapHere.SetActiveRecursively(false);
	}
	
	private IEnumerator Panic() 
	{
		yield return new WaitForSeconds(0.5f);
		
		// Negating the x scale mirrors the sprite, and negating it again 0.5 s later restores it.
		// The shake repeats while Panic is still playing.
		Vector3 inverseScale = pckSprite.transform.localScale;
		inverseScale.x = -inverseScale.x;
		pckSprite.transform.localScale = inverseScale;
		
		yield return new WaitForSeconds(0.5f);
		
		inverseScale.x = -inverseScale.x;
		pckSprite.transform.localScale = inverseScale;
		
		if (curAnimation.Equals("Panic")) {
			StartCoroutine(Panic());
		}
	}
	
	public IEnumerator showUnlockedBalloon(string type) {
		
		// one balloon at a time: wait for the one before
		while (balloonShowing)
			yield return 0;
		balloonShowing = true;
		
		
		// The waits use real time, so Time.timeScale does not affect them.
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		
		balloonChild.GetComponent<SpriteText>().Text = type + " unlocked";
		balloon.SetActiveRecursively(true);
		iTween.PunchScale(balloon, new Vector3(94f, 118f), 1.5f);
		
		pauseEndTime = Time.realtimeSinceStartup + 2.0f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		balloon.SetActiveRecursively(false);
		balloonShowing = false;
	}
	
	
}
