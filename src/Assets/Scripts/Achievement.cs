using UnityEngine;
using System.Collections;

/// <summary>
/// Tracks achievement progress. Counters are static, so they outlive this component across scene
/// loads, while the unlocked flags are per instance and are rebuilt from PlayerPrefs in
/// checkAchievements.
/// </summary>
public class Achievement : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so the most recently awakened Achievement is the one callers reach.
	/// </summary>
	private static Achievement instance;
	//identifies user on the gamecenter
	private string identifier;
	//stats to hold achievement requirements
	private static int achievement15xNowhere = 0;
	private static int achievement15xJurassic = 0;
	private static int achievement15xIcelake = 0;
	private static int achievement15xAreYouLost = 0;
	private bool achieved15nowhere = false;
	private bool achieved15jurassic = false;
	private bool achieved15icelake = false;
	private bool achieved15areyoulost = false;
	
	private static int achievement50skills = 0;
	private static int achievement5glue = 0;
	private bool achieved50skills = false;
	private bool achieved5glue = false;
	
	//stats and bools to hold achievement status
	private static int achievementStars = 0;
	private bool achieved30stars = false;
	private bool achieved60stars = false;
	private bool achieved70stars = false;
	
	//stats and bools to hold achievement status
	private static int achievementRandom = 0;
	private bool achievedRandom = false;
	
	//stats and bools to hold achievement status
	private static int achievementMoneySpent = 0;
	private static int achievementMoneyEarned = 0;
	private bool achievedMoneySpent = false;
	private bool achievedMoneyEarned = false;
	
	//stats and bools to hold achievement status
	private static int achievementChangeChannel = 0;
	private bool achievedChangeChannel = false;
	
	//stats and bools to hold achievement status
	private static int achievementRotate = 0;
	private bool achievedRotate = false;
	
	//stats and bools to hold achievement status
	private static int achievementFarmerBoy = 0;
	private bool achievedFarmerBoy = false;
	
	//stats and bools to hold achievement status
	private static int achievement3Pigs = 0;
	private bool achieved3Pigs = false;
	
	//stats and bools to hold achievement status
	private static int achievementCold = 0;
	private bool achievedCold = false;

	/// <summary>
	/// Null until some Achievement has run Awake; callers such as Menu dereference it without a
	/// check.
	/// </summary>
	public static Achievement Instance
	{
		get{ return instance;}
	}
	
		void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		identifier = PlayerPrefs.GetString("identifier");
		// Must run before the first tick of achievements(), so the flags already reflect saved
		// progress and a star threshold that was already reached is not saved again.
		checkAchievements();
		StartCoroutine(achievements());
	}
	
	//Method checks if achievements were made and updates the bools
	void checkAchievements()
	{
		// Each block either loads a saved counter and sets its flag against the same threshold its
		// increase method uses, or seeds the missing key with the current value. Keep both
		// thresholds equal, or an unlocked achievement can unlock again.
		if(PlayerPrefs.HasKey("achievement15nowhere")){
			achievement15xNowhere = PlayerPrefs.GetInt("achievement15nowhere");
			if(achievement15xNowhere>=15)
				achieved15nowhere = true;
			else
				achieved15nowhere = false;
		}else{
			PlayerPrefs.SetInt("achievement15nowhere", achievement15xNowhere);
		}
		if(PlayerPrefs.HasKey("achievement15jurassic")){
			achievement15xJurassic = PlayerPrefs.GetInt("achievement15jurassic");
			if(achievement15xJurassic>=15)
				achieved15jurassic = true;
			else
				achieved15jurassic = false;
		}else{
			PlayerPrefs.SetInt("achievement15jurassic", achievement15xJurassic);
		}
		if(PlayerPrefs.HasKey("achievement15icelake")){
			achievement15xIcelake = PlayerPrefs.GetInt("achievement15icelake");
			if(achievement15xIcelake>=15)
				achieved15icelake = true;
			else
				achieved15icelake = false;
		}else{
			PlayerPrefs.SetInt("achievement15icelake", achievement15xIcelake);
		}
		if(PlayerPrefs.HasKey("achievement15areyoulost")){
			achievement15xAreYouLost = PlayerPrefs.GetInt("achievement15areyoulost");
			if(achievement15xAreYouLost>=15)
				achieved15areyoulost = true;
			else
				achieved15areyoulost = false;
		}else{
			PlayerPrefs.SetInt("achievement15areyoulost", achievement15xAreYouLost);
		}
		
		if(PlayerPrefs.HasKey("achievement50skills")){
			achievement50skills = PlayerPrefs.GetInt("achievement50skills");
			if(achievement50skills>=50)
				achieved50skills = true;
			else
				achieved50skills = false;
		}else{
			PlayerPrefs.SetInt("achievement50skills", achievement50skills);
		}
		if(PlayerPrefs.HasKey("achievement5glue")){
			achievement5glue = PlayerPrefs.GetInt("achievement5glue");
			if(achievement5glue>=5)
				achieved5glue = true;
			else
				achieved5glue = false;
		}else{
			PlayerPrefs.SetInt("achievement5glue", 0);
		}
		// One counter drives three star tiers. For example, a saved 65 sets the 30 and 60 flags
		// but not the 70 flag.
		if(PlayerPrefs.HasKey("achievementGatherStars")){
			achievementStars = PlayerPrefs.GetInt("achievementGatherStars");
			
			if(achievementStars>=30)
				achieved30stars = true;
			else
				achieved30stars = false;
			
			if(achievementStars>=60)
				achieved60stars = true;
			else
				achieved60stars = false;
			
			if(achievementStars>=70)
				achieved70stars = true;
			else
				achieved70stars = false;
		}else{
			PlayerPrefs.SetInt("achievementGatherStars", achievementStars);
		}
		if(PlayerPrefs.HasKey("achievementRandom")){
			achievementRandom = PlayerPrefs.GetInt("achievementRandom");
			if(achievementRandom>=1)
				achievedRandom = true;
			else
				achievedRandom = false;
		}else{
			PlayerPrefs.SetInt("achievementRandom", achievementRandom);
		}
		if(PlayerPrefs.HasKey("achievementMoneySpent")){
			achievementMoneySpent = PlayerPrefs.GetInt("achievementMoneySpent");
			if(achievementMoneySpent>=9001)
				achievedMoneySpent = true;
			else
				achievedMoneySpent = false;
		}else{
			PlayerPrefs.SetInt("achievementMoneySpent", achievementMoneySpent);
		}
		if(PlayerPrefs.HasKey("achievementMoneyEarned")){
			achievementMoneyEarned = PlayerPrefs.GetInt("achievementMoneyEarned");
			if(achievementMoneyEarned>=10000)
				achievedMoneyEarned = true;
			else
				achievedMoneyEarned = false;
		}else{
			PlayerPrefs.SetInt("achievementMoneyEarned", achievementMoneyEarned);
		}
		if(PlayerPrefs.HasKey("achievementChangeChannel")){
			achievementChangeChannel = PlayerPrefs.GetInt("achievementChangeChannel");
			if(achievementChangeChannel>=15)
				achievedChangeChannel = true;
			else
				achievedChangeChannel = false;
		}else{
			PlayerPrefs.SetInt("achievementChangeChannel", 0);
		}
		if(PlayerPrefs.HasKey("achievementRotate")){
			achievementRotate = PlayerPrefs.GetInt("achievementRotate");
			if(achievementRotate>=60)
				achievedRotate = true;
			else
				achievedRotate = false;
		}else{
			PlayerPrefs.SetInt("achievementRotate", 0);
		}
		
		if(PlayerPrefs.HasKey("achievementFarmerBoy")){
			achievementFarmerBoy = PlayerPrefs.GetInt("achievementFarmerBoy");
			if(achievementFarmerBoy>=1)
				achievedFarmerBoy = true;
			else
				achievedFarmerBoy = false;
		}else{
			PlayerPrefs.SetInt("achievementFarmerBoy", 0);
		}	
		
		if(PlayerPrefs.HasKey("achievement3Pigs")){
			achievement3Pigs = PlayerPrefs.GetInt("achievement3Pigs");
			if(achievement3Pigs>=1)
				achieved3Pigs = true;
			else
				achieved3Pigs = false;
		}else{
			PlayerPrefs.SetInt("achievement3Pigs", 0);
		}	
		
		if(PlayerPrefs.HasKey("achievementCold")){
			achievementCold = PlayerPrefs.GetInt("achievementCold");
			if(achievementCold>=1)
				achievedCold = true;
			else
				achievedCold = false;
		}else{
			PlayerPrefs.SetInt("achievementCold", 0);
		}	
		
	}
	
	//coroutine that controls skillful achievements, runs every second
	public IEnumerator achievements()
	{
		// Skipped in the Menu scene. Elsewhere, Clock.Instance and GameManager.Instance must
		// exist.
		if(!Application.loadedLevelName.Equals("Menu"))
		{
			achievementGatherStars();
			
			if(Clock.Instance.isDayEnding && !achievedFarmerBoy)
			{
				achievementFarmerBoyCheck();	
			}
			
			if(Clock.Instance.isDayEnding && !achieved3Pigs )
			{
				achievement3PigsCheck();		
			}
			
			if(Clock.Instance.isDayEnding && !achievedCold)
			{
				achievementColdCheck();	
			}
			
		}
		// Rather than looping, each pass waits one second and then starts a fresh coroutine.
		// Stopping the first handle therefore does not stop the cycle.
		yield return new WaitForSeconds(1f);
		StartCoroutine(achievements());
	}
	
	//Achievement 15 Nowhere is defined here
	private void achievement15Nowhere()
	{
		achieved15nowhere = true;
		updatePlayerPrefs();
	}
	
	//Achievement 15 Jurassic is defined here
	private void achievement15Jurassic()	
	{
		achieved15jurassic = true;
		updatePlayerPrefs();
	}
	
	//Achievement 15 Icelake is defined here
	private void achievement15Icelake()
	{
		achieved15icelake = true;
		updatePlayerPrefs();
	}
	
	//Achievement 15 AreYouLost is defined here
	private void achievement15AreYouLost()	
	{
		achieved15areyoulost = true;
		updatePlayerPrefs();
	}
	
	//Achievement 50 Skills is defined here
	private void achievement50Skills()
	{
		achieved50skills = true;
		updatePlayerPrefs();
	}
	
	//Achievement 5 Glue is defined here
	private void achievement5GlueSkill()
	{
		achieved5glue = true;
		updatePlayerPrefs();
	}
	
	//Achievement Gather Stars is defined here
	private void achievementGatherStars()
	{
		// This copies the live star total instead of adding to it. Each tier that is newly crossed
		// triggers its own save, so a jump from 0 to 70 saves three times in one tick.
		achievementStars = GameManager.Instance.stars;
		if(achievementStars>=30 && !achieved30stars){
			achieved30stars = true;
			updatePlayerPrefs();
		}
		if(achievementStars>=60 && !achieved60stars){
			achieved60stars = true;
			updatePlayerPrefs();
		}
		if(achievementStars>=70 && !achieved70stars){
			achieved70stars = true;
			updatePlayerPrefs();
		}
	}
	
	//Achievement Play Random is defined here
	public void achievementPlayRandom()
	{
		achievedRandom = true;
		updatePlayerPrefs();
	}
	
	//Achievement Money Spent is defined here
	private void achievementMoneySpentMethod()
	{
		achievedMoneySpent = true;
		updatePlayerPrefs();
	}
		
	//Achievement Money Earned is defined here
	private void achievementMoneyEarnedMethod()
	{
		achievedMoneyEarned = true;
		updatePlayerPrefs();
	}
	
	//Achievement Change Level is defined here
	private void achievementChangeLevel()
	{
		achievedChangeChannel = true;
		updatePlayerPrefs();
	}
	
	//Achievement Rotate Item is defined here
	private void achievementRotateItem()
	{
		achievedRotate = true;
		updatePlayerPrefs();
	}
	
	//Achievement Farmer Boy is defined here
	private void achievementFarmerBoyCheck()
	{
		int numberStraws = 0;
		bool farmerBoyAchievement = false;
		// Every Item under GameManager must be Straw. The first item of any other type ends the
		// scan as a failure.
		foreach(Item item in GameManager.Instance.GetComponentsInChildren<Item>())
		{
			if(item.getType().Equals("Straw"))
			{
				farmerBoyAchievement = true;
				numberStraws++;
			}
			else
			{
				farmerBoyAchievement = false;
				break;
			}
		}
		// Requires at least 10 straws. Twelve straws alone pass, while twelve straws plus one Wood
		// fail. No items at all count as 0 and fail.
		if(numberStraws<10)
			farmerBoyAchievement = false;
		if(farmerBoyAchievement)
		{
			achievedFarmerBoy = true;
			achievementFarmerBoy++;
			updatePlayerPrefs();
		}
	}	
	
	//Achievement 3 Pigs is defined here
	private void achievement3PigsCheck()
	{
		bool hasStraw = false;
		bool hasStone = false;
		bool hasWood = false;
		
		// Needs at least one each of Straw, Stone and Wood. Items of any other type are ignored.
		foreach(Item item in GameManager.Instance.GetComponentsInChildren<Item>())
		{
			if(item.getType().Equals("Straw"))
			{
				hasStraw = true;
			}
			else if(item.getType().Equals("Stone"))
			{
				hasStone = true;
			}
			else if(item.getType().Equals("Wood"))
			{
				hasWood = true;
			}
		}
		if(hasWood && hasStraw && hasStone)
		{
			achieved3Pigs = true;
			achievement3Pigs++;
			updatePlayerPrefs();
		}
	}

	//Achievement Cold is defined here
	private void achievementColdCheck()
	{
		int numberSnow = 0;
		bool coldAchievement = false;
		// Same rule as Farmer Boy, applied to Snow with a minimum of 5.
		foreach(Item item in GameManager.Instance.GetComponentsInChildren<Item>())
		{
			if(item.getType().Equals("Snow"))
			{
				coldAchievement = true;
				numberSnow++;
			}
			else
			{
				coldAchievement = false;
				break;
			}
		}
		// For example, 5 Snow items alone pass, 4 fail, and 6 Snow items plus one Straw fail.
		if(numberSnow<5)
			coldAchievement = false;
		if(coldAchievement)
		{
			achievedCold = true;
			achievementCold++;
			updatePlayerPrefs();
		}
	}
	
	//method that updates the status of the achievement requirement value
	public void increaseAchievement15Nowhere()
	{
		// The counter keeps growing past 15. Only the first crossing, while the flag is still
		// false, unlocks and saves. Later increments reach PlayerPrefs only at the next save, such
		// as OnDestroy.
		achievement15xNowhere++;
		if(achievement15xNowhere>=15 && !achieved15nowhere)
			achievement15Nowhere();
	}
	
	//method that updates the status of the achievement requirement value
	public void increaseAchievement15Jurassic()
	{
		achievement15xJurassic++;
		if(achievement15xJurassic>=15 && !achieved15jurassic)
			achievement15Jurassic();
	}
	
	//method that updates the status of the achievement requirement value
	public void increaseAchievement15Icelake()
	{
		achievement15xIcelake++;
		if(achievement15xIcelake>=15 && !achieved15icelake)
			achievement15Icelake();
	}
	
	//method that updates the status of the achievement requirement value
	public void increaseAchievement15AreYouLost()
	{
		achievement15xAreYouLost++;
		if(achievement15xAreYouLost>=15 && !achieved15areyoulost)
			achievement15AreYouLost();
	}

	//method that updates the status of the achievement requirement value
	public void increaseAchievement50Skills()
	{
		achievement50skills++;
		if(achievement50skills>=50 && !achieved50skills)
			achievement50Skills();
	}
	
	//method that updates the status of the achievement requirement value
	public void increaseAchievement5GlueSkill()
	{
		achievement5glue++;
		if(achievement5glue>=5 && !achieved5glue)
			achievement5GlueSkill();
	}

	//method that updates the status of the achievement requirement value
	public void increaseRandom()
	{
		achievementRandom++;
		if(achievementRandom>=1 && !achievedRandom)
			achievementPlayRandom();
	}
	
	//method that updates the status of the achievement requirement value
	public void increaseAchievementMoneySpent(int value)
	{
		// Adds an amount rather than 1. The unlock happens at 9001 or more. For example, 9000
		// followed by +1 unlocks.
		achievementMoneySpent += value;
		if(achievementMoneySpent>=9001 && !achievedMoneySpent)
			achievementMoneySpentMethod();
	}
	
	//method that updates the status of the achievement requirement value
	public void increaseAchievementMoneyEarned(int value)
	{
		achievementMoneyEarned += value;
		if(achievementMoneyEarned>=10000 && !achievedMoneyEarned)
			achievementMoneyEarnedMethod();
	}
	
	//method that updates the status of the achievement requirement value
	public void increaseAchievementChangeChannel()
	{
		achievementChangeChannel++;
		if(achievementChangeChannel>=15 && !achievedChangeChannel)
			achievementChangeLevel();
	}
	
	//method that updates the status of the achievement requirement value
	public void increaseAchievementRotate()
	{
		achievementRotate++;
		if(achievementRotate>=60 && !achievedRotate)
			achievementRotateItem();
	}
	
	//method that resets / unsets the achievement requirement value
	public void unsetAchievementRotate()
	{
		// Clears progress toward the 60-rotation threshold without touching the unlocked flag.
		achievementRotate = 0;
	}
	
	//gets the bool of the achievement status to Rotate
	public bool getAchievedRotate()
	{
		return achievedRotate;
	}
	
	//saves the values of the achievements to the player prefs
	private void updatePlayerPrefs()
	{
		PlayerPrefs.SetInt("achievement15nowhere", achievement15xNowhere);
		PlayerPrefs.SetInt("achievement15jurassic", achievement15xJurassic);
		PlayerPrefs.SetInt("achievement15icelake", achievement15xIcelake);
		PlayerPrefs.SetInt("achievement15areyoulost", achievement15xAreYouLost);
		PlayerPrefs.SetInt("achievement50skills", achievement50skills);
		PlayerPrefs.SetInt("achievementGatherStars", achievementStars);
		PlayerPrefs.SetInt("achievementRandom", achievementRandom);
		PlayerPrefs.SetInt("achievement5glue", achievement5glue);
		
		PlayerPrefs.SetInt("achievementMoneySpent", achievementMoneySpent);
		PlayerPrefs.SetInt("achievementMoneyEarned", achievementMoneyEarned);
		PlayerPrefs.SetInt("achievementChangeChannel", achievementChangeChannel);
		
		// A rotate count below 60 is never written, so partial rotate progress is not carried
		// between sessions.
		if(achievementRotate>=60)
		PlayerPrefs.SetInt("achievementRotate", achievementRotate);
		
		// These counters are written only once they reach 1. Before that, the key keeps the 0
		// seeded by checkAchievements.
		if(achievementFarmerBoy>=1)
		PlayerPrefs.SetInt("achievementFarmerBoy", achievementFarmerBoy);
		
		if(achievement3Pigs>=1)
		PlayerPrefs.SetInt("achievement3Pigs", achievement3Pigs);
		
		if(achievementCold>=1)
		PlayerPrefs.SetInt("achievementCold", achievementCold);
		
		
		
	}
	
	/// <summary>
	/// Saves all current counters when the object is destroyed, including progress that never
	/// reached an unlock.
	/// </summary>
	void OnDestroy()
	{
		updatePlayerPrefs();
		
	}
}
