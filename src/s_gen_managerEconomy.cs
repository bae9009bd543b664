/*
 * Runs the show's economy once StartShow is called. Three coroutines share the static ratings and
 * budget values: one drains ratings over time, one turns ratings into periodic budget income, and
 * one counts the episode timer down. When the timer reaches zero, the timer coroutine ends the
 * episode. Event methods called by other objects add ratings, with billboard variants scaling the
 * gain and broadcasting it. FixedUpdate mirrors the values into text meshes, and OnDisable copies
 * the final values into the save data.
 */
using UnityEngine;
using System.Collections;

public class s_gen_managerEconomy : MonoBehaviour {
	
	public float economyUpdateSpeed;
	public float ratingsDrainValue;
	public int baseBudget;
	/// <summary>
	/// Being static, the budget and ratings can be read or changed without a reference to this
	/// component.
	/// </summary>
	public static int currentBudget;
	public static float currentRatings;	
	public float billboardMultiplier;
	public bool isContestantOnCam;	
	public float mathCon;
	public float multiplierCeiling;	
	public int startingBudget;
	public int startingRatings;
	
	[HideInInspector]
	public bool isEconomyRunning;
	
	public float zomKillContGain;
	public float SafehouseKillContGain;
	public float contWoundGain;
	public float contSafehouseGain;
	public float contPickupGain;
	public float contKillZomGain;
	public float contOnCamGain;
	
	public int fillCameraCost;
	
	public float episodeTime;
	public float currentTime;
	public int episodeRoadblocks;
	public int episodeBillboards;
	public int episodeKeyCams;
	
	private bool hasStartedEnd;
	
	private Vector3 timeDir;
	
	public bool isTutorial;
	public GameObject tutorialManager;
		
	public static s_gen_managerEconomy _economy;		
	
	private s_gen_episodeEnd episodeEndScript;
	
	public TextMesh budgetText;
	public TextMesh budgetText2;
	
	public TextMesh ratingsText;
	public TextMesh ratingsText2;
	
	public TextMesh timerText;
	public TextMesh timerText2;
	
	public TextMesh keyCamText;
	
	public TextMesh roadblockText;
	
	public TextMesh billboardText;
	
	public TextMesh fillCamCostText;	
	
	public bool isNoTimerEnd;
	
	public float currentTimeF;
	public Transform timerFlashPos;
	public Transform timerNormalPos;
	
	// ratings
	private float ratingsDrainRate = 2.0f;
	private float ratingsDrainConstant = 0.54f;
	private float ratingsDrainPower = 1.25f;
	
	
	private void Awake() {
		episodeEndScript = GetComponent<s_gen_episodeEnd>();
	}	
	
	/// <summary>
	/// Publishes this instance through the static _economy field before starting the coroutines.
	/// </summary>
	public void StartShow() {
		_economy = this;		
		StartEconomy();
	}
	
	/// <summary>
	/// The clamp runs once per frame, so gains and drain can push ratings briefly outside 0–100
	/// until the next Update.
	/// </summary>
	private void Update() {
		if (currentRatings > 100.0f) {
			currentRatings = 100.0f;
		}
		
		if (currentRatings < 0.0f) {
			currentRatings = 0.0f;
		}
	}
	
	private void StartEconomy() {
		currentBudget = startingBudget;
		currentRatings = startingRatings;	
		
		isEconomyRunning = true;
		StartCoroutine(RunEconomy());
		StartCoroutine(RatingsDrain());
		StartCoroutine(RunTimer());
	}
	
	private void FixedUpdate() {
		
		// currentTime is already floored, so seconds is a whole number. For example, 125 gives
		// minutes 2 and seconds 5, which is padded to show "2:05".
		float seconds = currentTime % 60.0f;
		
		string secondsText = seconds.ToString();
		if (seconds < 10.0f) {
			secondsText = "0" + seconds.ToString();
		}
		
		float minutes = (int) (currentTime / 60);
		
		if (s_gen_managerGame.isShowtime) {	
			budgetText.text = currentBudget.ToString();
			budgetText2.text = currentBudget.ToString();
			
			ratingsText.text = "< " + ((int) currentRatings).ToString() + " %";
			ratingsText2.text = "< " + ((int) currentRatings).ToString() + " %";
			
			timerText.text = minutes.ToString() + ":" + secondsText;
			timerText2.text = minutes.ToString() + ":" + secondsText;
			
			fillCamCostText.text = "$" + fillCameraCost.ToString();
		}
		
		else {
			keyCamText.text = episodeKeyCams.ToString();
			roadblockText.text = episodeRoadblocks.ToString();
			billboardText.text = episodeBillboards.ToString();
		}
	}
	
	/// <summary>
	/// The drain grows exponentially with ratings: 0.54 × 1.25^(ratings/10) is taken off every 2 s.
	/// At 0 that is 0.54, at 50 about 1.65 (1.25^5 ≈ 3.05), and at 100 about 5.03.
	/// </summary>
	IEnumerator RatingsDrain() {    
    	while (isEconomyRunning) {			
			yield return new WaitForSeconds(ratingsDrainRate);
			ratingsDrainValue = ratingsDrainConstant * Mathf.Pow(ratingsDrainPower, currentRatings / 10.0f);
			currentRatings -= ratingsDrainValue;
		}
    }
	
	IEnumerator RunTimer() {   	
		
		// The countdown starts from the full episode length and steps every frame, not on a fixed
		// wait.
		currentTimeF = episodeTime;		
		
		bool isTimeFlashDone = false;
	
		while (isEconomyRunning) {			
			
			// The timer text is hidden every frame until the end-of-episode flash starts, and that
			// flash then re-enables it.
			if (!isTimeFlashDone) {
				timerText.gameObject.active = false;
			}
			
			// currentTimeF keeps fractional time for smooth displays such as the timer runner,
			// while currentTime holds whole seconds for the text and the end check.
			currentTimeF -= Time.deltaTime;
			currentTime = Mathf.FloorToInt(currentTimeF);			
			
			// This fires once, when about 31 seconds remain.
			if (currentTimeF < 31.26f && !isTimeFlashDone) {
				isTimeFlashDone = true;
				StartCoroutine(RunEndTimerFlash());
			}
			
			// hasStartedEnd makes this run only once. With isNoTimerEnd set, the countdown just
			// keeps going below zero. Setting timeScale to 0 also freezes the WaitForSeconds loops
			// in RatingsDrain and RunEconomy, which stop in any case because isEconomyRunning is
			// false.
			if (currentTime <= 0 && !hasStartedEnd && !isNoTimerEnd) {
				SendMessage("ReachedDawn", SendMessageOptions.DontRequireReceiver);
				
				if (!isTutorial) {		
					isEconomyRunning = false;
					hasStartedEnd = true;
					Time.timeScale = 0;
					episodeEndScript.EndEpisode();
				}
				
				else {
					isEconomyRunning = false;
					hasStartedEnd = true;
					Time.timeScale = 0;
					tutorialManager.SendMessage("TimeUp");
				}
			}
			
			yield return null;
		}
    }
	
	IEnumerator RunEndTimerFlash() {
		
		// The text is moved to the flash position and grows from 0 to scale 4 in 0.25 s, because i
		// rises four times faster than real time. It then wobbles in rotation and scale for 1 s
		// before returning.
		timerText.transform.position = timerFlashPos.position;
		timerText.transform.localScale = new Vector3(0, 0, 0);
		timerText.gameObject.active = true;
		
		float i = 0.0f;
		while (i < 1.0f) {
			i += Time.deltaTime * 4.0f;
			timerText.transform.localScale = Vector3.Lerp(new Vector3(0, 0, 0), new Vector3(4, 4, 4), i); 
			yield return null;
		}
		
		timerText.transform.localScale = new Vector3(4, 4, 4);
		
		i = 0.0f;
		
		while (i < 1.0f) {
			i += Time.deltaTime;	
			timerText.transform.rotation = Quaternion.Euler(new Vector3(90, 0, Mathf.Lerp(-5, 5, Mathf.PingPong(i * 4.0f + 0.24f, 1))));		
			timerText.transform.localScale = Vector3.Lerp(new Vector3(4, 4, 4), new Vector3(5, 5, 5), Mathf.PingPong(i * 2.0f, 1));
			yield return null;
		}
		
		timerText.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
		
		i = 0.0f;
		
		while (i < 1.0f) {
			i += Time.deltaTime;
			// Lerping from the current position with a rising t gives an ease-out toward the
			// normal spot. The final assignments below then snap it exactly into place.
			timerText.transform.position = Vector3.Lerp(timerText.transform.position, timerNormalPos.position, i);
			timerText.transform.localScale = Vector3.Lerp(timerText.transform.localScale, Vector3.one, i);
			yield return null;
		}
		
		timerText.transform.position = timerNormalPos.position;
		timerText.transform.localScale = Vector3.one;
		yield return null;
	}
	
	IEnumerator RunEconomy() {
	
		while (isEconomyRunning) {
			// Income is added after each wait, so nothing is paid at the moment the show starts.
			yield return new WaitForSeconds(economyUpdateSpeed);
		
			float currentMultiplier = CalculateRatingsMultiplier(currentRatings);
	
			// The product is truncated. For example, a baseBudget of 100 with a multiplier of 0.5
			// adds 50.
			int tempBudgetGain = (int) (baseBudget * currentMultiplier);	
			currentBudget += tempBudgetGain;
			
			s_gen_saveData.LogEvent("Economy : Budget = " + currentBudget.ToString() + " Ratings = " + currentRatings.ToString());
		}
	}
	
	/// <summary>
	/// Stores the last ratings, budget and remaining whole seconds into static save data and logs
	/// them.
	/// </summary>
	private void OnDisable() {
		s_gen_saveData.ratings = currentRatings;
		s_gen_saveData.income = currentBudget;
		s_gen_saveData.timeRemaining = currentTime;
		
		s_gen_saveData.LogEvent("Final Economy : Budget = " + currentBudget.ToString() + " Ratings = " + currentRatings.ToString());
	}
	
	/// <summary>
	/// This is a logistic curve, ceiling / (1 + mathCon^-x), with x = ratings × 0.12 − 6. At 50
	/// ratings x is 0, which gives half the ceiling. With a mathCon of 2, 100 ratings gives x = 6
	/// and about 0.985 × ceiling.
	/// </summary>
	private float CalculateRatingsMultiplier(float ratings) {
		
		float ratingsNormal = (ratings / 100.0f);
		float ratingsNormalTimes12 = (ratingsNormal * 12.0f);
		float ratingsReadyForEquation = (ratingsNormalTimes12 - 6.0f);
		float mathPow = (Mathf.Pow(mathCon, -ratingsReadyForEquation));
		float mathPowPlus1 = (mathPow + 1.0f);
		float tempMul = (1.0f / mathPowPlus1);
		float finalMul = (tempMul * multiplierCeiling);		
		
		return finalMul;
	}	
	
	/// <summary>
	/// The flag lets on-camera gains happen at most once per second, and regular and billboard
	/// calls share that same flag.
	/// </summary>
	public void ContOnCam() {
		if (!isContestantOnCam) {			
			isContestantOnCam = true;
			StartCoroutine(ContestantOnCam());
		}	
	}
	
	public void ContOnCamBB() {
		if (!isContestantOnCam) {			
			isContestantOnCam = true;
			StartCoroutine(ContestantOnCamBillboard());
		}
	}
	
	IEnumerator ContestantOnCam() {
		currentRatings += contOnCamGain;
		yield return new WaitForSeconds(1.0f);
		isContestantOnCam = false;
	}
	
	/// <summary>
	/// The boosted amount is broadcast to this object and its children so listeners can show the
	/// billboard's contribution.
	/// </summary>
	IEnumerator ContestantOnCamBillboard() {
		currentRatings += contOnCamGain * billboardMultiplier;		
		BroadcastMessage("BillboardGainedRattings", contOnCamGain * billboardMultiplier, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(1.0f);
		isContestantOnCam = false;
	}
	
	public void ZomKillCont() {	
		currentRatings += zomKillContGain;
	} 
	
	public void ZomKillContBB() {	
		currentRatings += zomKillContGain * billboardMultiplier;
		
		BroadcastMessage("BillboardGainedRattings", zomKillContGain * billboardMultiplier, SendMessageOptions.DontRequireReceiver);
	} 
	
	public void SafehouseKillCont() { 
		currentRatings += SafehouseKillContGain;
	} 
	
	public void SafehouseKillContBB() { 
		currentRatings += SafehouseKillContGain * billboardMultiplier;
		
		BroadcastMessage("BillboardGainedRattings", SafehouseKillContGain * billboardMultiplier, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Besides the ratings gain, a wound also broadcasts ContInjured to this object and its
	/// children.
	/// </summary>
	public void ContWounded() {
		currentRatings += contWoundGain;
		
		BroadcastMessage("ContInjured", SendMessageOptions.DontRequireReceiver );
	}
	
	public void ContWoundedBB() {
		currentRatings += contWoundGain * billboardMultiplier;
		
		BroadcastMessage("ContInjured", SendMessageOptions.DontRequireReceiver );
		BroadcastMessage("BillboardGainedRattings", contWoundGain * billboardMultiplier, SendMessageOptions.DontRequireReceiver);
	}	
	
	public void ContInSafehouse() {
		currentRatings += contSafehouseGain;
	}
	
	public void ContInSafehouseBB() {
		currentRatings += contSafehouseGain * billboardMultiplier;
		
		BroadcastMessage("BillboardGainedRattings", contSafehouseGain * billboardMultiplier, SendMessageOptions.DontRequireReceiver);
	}	
	
	public void ContPickup() {
		currentRatings += contPickupGain;
	}
	
	public void ContPickupBB() {
		currentRatings += contPickupGain * billboardMultiplier;
		
		BroadcastMessage("BillboardGainedRattings", contPickupGain * billboardMultiplier, SendMessageOptions.DontRequireReceiver);
	}
	
	public void ContKillZombie() {
		currentRatings += contKillZomGain;
	}
	
	public void ContKillZombieBB() {
		currentRatings += contKillZomGain * billboardMultiplier;
		
		BroadcastMessage("BillboardGainedRattings", contKillZomGain * billboardMultiplier, SendMessageOptions.DontRequireReceiver);	
	}
}
