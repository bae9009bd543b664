/*
 * Drives the end-of-level score screen. Start reads the level just played and the stored progress
 * from s_gen_saveData, then blanks every text and marker. It fills in the level's title, goal
 * wording, saved best score and button targets, and then starts the TallyScore coroutine.
 * TallyScore counts each part up frame by frame into its own TextMesh while keeping a running sum
 * in totalScore: income, ratings and time remaining add, and surviving contestants and fill
 * cameras subtract. Only if the main goal flag is set does it write completion, unlocks, a new
 * best score and this run's goals back into s_gen_saveData, then unlock the next-level button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class s_menu_ScoreTally : MonoBehaviour 
{
	/// <summary>
	/// Displayed income during the count-up. It starts at 0 and climbs to s_gen_saveData.income,
	/// which is also the value that ends its loop.
	/// </summary>
	private int income;
	/// <summary>
	/// Whole-number rating percentage shown during the count-up. It is kept in a float but is only
	/// ever assigned an int-truncated value.
	/// </summary>
	private float ratings;
	/// <summary>
	/// Seconds of remaining time shown during the count-up, ending at s_gen_saveData.timeRemaining.
	/// </summary>
	private float time;
	private float camsUsed;
	/// <summary>
	/// Sum of the penalties already charged for surviving contestants, shown with a leading minus
	/// sign. It grows by contValue for each survivor.
	/// </summary>
	private int contScore;
	/// <summary>
	/// Running total that changes only when a section finishes. During a count-up, the displays add
	/// or subtract the partial value on top of it without storing it. Its final value is compared
	/// with the stored best score and, for Level_06, with 80000.
	/// </summary>
	private int totalScore;
	
	public int contestantsAlive = 4;
	/// <summary>
	/// Penalty for each surviving contestant. With the default 10000, two survivors take $20000 off
	/// the total. A value of 0 or less skips the count-up but is still added to contScore.
	/// </summary>
	public int contValue = 10000;
	
	
	/// <summary>
	/// Set per level in Start and read after the tally. When true, the second line object is
	/// revealed along with the first.
	/// </summary>
	public bool	isMainGoal_TwoLines;
	public TextMesh mainGoal_Line1_Text;
	public GameObject mainGoal_Line1;
	public TextMesh mainGoal_Line2_Text;
	public GameObject mainGoal_Line2;
	/// <summary>
	/// Marks a main goal already met in an earlier run. Start shows it from the saved completion
	/// flag, not from this run's result.
	/// </summary>
	public GameObject mainGoal_Hand;
	
	/// <summary>
	/// Shown, with bestScoreObj hidden, only when this run meets the main goal and also beats the
	/// stored best score.
	/// </summary>
	public GameObject	newRecord;
	public GameObject	bestScoreObj;
	public TextMesh	bestScoreText;
	
	/// <summary>
	/// The achievement groups follow the main goal layout. Their line objects are revealed when the
	/// matching goal flag is earned this run, and the hand marks a goal saved from an earlier run.
	/// </summary>
	public bool	isAchievement_01_TwoLines;
	public TextMesh achievement_01_Line1_Text;
	public GameObject achievement_01_Line1;
	public TextMesh achievement_01_Line2_Text;
	public GameObject achievement_01_Line2;
	public GameObject achievement_01_Hand;
	
	public bool	isAchievement_02_TwoLines;
	public TextMesh achievement_02_Line1_Text;
	public GameObject achievement_02_Line1;
	public TextMesh achievement_02_Line2_Text;
	public GameObject achievement_02_Line2;
	public GameObject achievement_02_Hand;
	
	public bool	isAchievement_03_TwoLines;
	public TextMesh achievement_03_Line1_Text;
	public GameObject achievement_03_Line1;
	public TextMesh achievement_03_Line2_Text;
	public GameObject achievement_03_Line2;
	public GameObject achievement_03_Hand;
	
	
	/// <summary>
	/// Start places it at pos3 and sets currentPos to 3 so the two agree. TallyScore later sets
	/// currentPos to 2 and then 1, each time together with isLerping.
	/// </summary>
	public s_menu_ScoreTallyScroll scoreScroll;
	
	
	public TextMesh incomeText;
	public TextMesh	ratingsText;
	public TextMesh ratingsTallyText;
	public TextMesh	timeText;
	public TextMesh timeTallyText;
	public TextMesh contTallyText;
	/// <summary>
	/// One icon per contestant slot. It must hold at least s_gen_saveData.lvlContestantCount
	/// entries, because TallyScore indexes it up to that count without checking the array length.
	/// </summary>
	public GameObject[] contestantsIcons;
	public TextMesh	camText;
	public TextMesh	camTallyText;
	public TextMesh totalScoreText;

	
	/// <summary>
	/// Start hides all of these and re-enables only the one matching levelPlayed.
	/// </summary>
	public GameObject	title_lvl01;
	public GameObject	title_lvl02;
	public GameObject	title_lvl03;
	public GameObject	title_lvl04;
	public GameObject	title_lvl05;
	public GameObject	title_lvl06;
	public GameObject	title_lvl07;
	public GameObject	title_lvl08;
	
	
	/// <summary>
	/// Start assigns both button types per level. nextLevel begins locked and is unlocked either by
	/// the saved completion flag or after a met main goal.
	/// </summary>
	public s_Button replay;
	public s_Button nextLevel;
	
	/// <summary>
	/// One source is shared by every sound, so each Play call cuts off whichever clip was playing
	/// before it.
	/// </summary>
	public AudioSource audioSource;
	public AudioClip tallyDing;
	public AudioClip bloodSplat1;
	public AudioClip cameraInstall;
	public AudioClip slashSplat;
	public AudioClip scrollWhoosh;
	public AudioClip applauseBurst;
	
	
	/// <summary>
	/// Puts the screen into a blank state, then fills in the level-specific parts before the tally
	/// runs. Every level-dependent choice comes from s_gen_saveData.levelPlayed. A value matching
	/// no case leaves every title hidden, the goal texts and both buttons as the scene set them,
	/// and the tally still runs.
	/// </summary>
	private void Start ()
	{	
		// Snaps the scroll straight to its third stop so that its position and currentPos match
		// from the first frame.
		scoreScroll.currentPos = 3;
		scoreScroll.transform.position = scoreScroll.pos3.position;
		
		
		newRecord.SetActiveRecursively(false);
		
		// SetActiveRecursively(false) hides each icon and all its children. Then only the root of
		// each of the first lvlContestantCount icons is turned back on through active, which
		// leaves its children hidden. For a count of 3 with four icons, icons 0 to 2 show their
		// root and icon 3 stays fully hidden. TallyScore later turns the children on for
		// contestants who died.
		for(int i=0; i<contestantsIcons.Length; i++)
		{
			contestantsIcons[i].SetActiveRecursively(false);	
			
			if(i < s_gen_saveData.lvlContestantCount)
			{
				contestantsIcons[i].active = true;
			}
		}
		
		// Blanks every tally field so nothing appears until the coroutine reaches that section.
		incomeText.text = string.Empty;
		ratingsText.text = string.Empty;
		ratingsTallyText.text = string.Empty;
		timeText.text = string.Empty;
		timeTallyText.text = string.Empty;
		totalScoreText.text = string.Empty;
		contTallyText.text = string.Empty;
		camText.text = string.Empty;
		camTallyText.text = string.Empty;
		
		// All goal lines and hand markers start hidden. The switch below re-shows hands for goals
		// saved as met, and TallyScore reveals the lines earned this run.
		mainGoal_Line1.SetActiveRecursively(false);
		mainGoal_Line2.SetActiveRecursively(false);
		mainGoal_Hand.SetActiveRecursively(false);
		
		achievement_01_Line1.SetActiveRecursively(false);
		achievement_01_Line2.SetActiveRecursively(false);
		achievement_01_Hand.SetActiveRecursively(false);
		
		achievement_02_Line1.SetActiveRecursively(false);
		achievement_02_Line2.SetActiveRecursively(false);
		achievement_02_Hand.SetActiveRecursively(false);
		
		achievement_03_Line1.SetActiveRecursively(false);
		achievement_03_Line2.SetActiveRecursively(false);
		achievement_03_Hand.SetActiveRecursively(false);
		
		title_lvl01.SetActiveRecursively(false);
		title_lvl02.SetActiveRecursively(false);
		title_lvl03.SetActiveRecursively(false);
		title_lvl04.SetActiveRecursively(false);
		title_lvl05.SetActiveRecursively(false);
		title_lvl06.SetActiveRecursively(false);
		title_lvl07.SetActiveRecursively(false);
		title_lvl08.SetActiveRecursively(false);
		
		
		// Every case follows the same pattern. It shows the level's title, points replay at this
		// level and nextLevel at the following one, and locks nextLevel. It then writes the goal
		// wording and two-line flags, shows the saved best score, and shows hands for the saved
		// completion and goals. A saved completion also unlocks nextLevel at once, so a level that
		// was passed before keeps its way forward even if this run fails.
		switch(s_gen_saveData.levelPlayed)
		{
			case Lvl.Level_01:
				title_lvl01.SetActiveRecursively(true);
				
				replay.buttonType = ButtonType.LoadLevel1;
				nextLevel.buttonType = ButtonType.ReloadPreLevel2;
				nextLevel.isLocked = true;
				
				//-----main goal
				isMainGoal_TwoLines = false;
				mainGoal_Line1_Text.text = "Kill the contestant before dawn";
				mainGoal_Line2_Text.text = string.Empty;
				
				//-----achievement 01
				isAchievement_01_TwoLines = true;
				// Achievement text that does not fit on one line is split across the two TextMesh
				// lines and flagged as two-line. The split point is fixed in these strings.
				achievement_01_Line1_Text.text = "1 - Kill the contestant in the";
				achievement_01_Line2_Text.text = "LAST 10 seconds of the show";
				
				//-----achievement 02
				isAchievement_02_TwoLines = false;
				achievement_02_Line1_Text.text = "2 - Only place One key camera";
				achievement_02_Line2_Text.text = string.Empty;
			
				//-----achievement 03
				isAchievement_03_TwoLines = true;
				achievement_03_Line1_Text.text = "3 - Allow the contestant";
				achievement_03_Line2_Text.text = "to kill 10 zombies";
				
				
				
				//-----best score
				bestScoreText.text = s_gen_saveData.lvl_01_BestScore.ToString();
				
				//-----achievements
				if(s_gen_saveData.lvl_01_Complete == true)
				{
					mainGoal_Hand.SetActiveRecursively(true);
					nextLevel.isLocked = false;
				}
				if(s_gen_saveData.lvl_01_Goal_01 == true)
				{
					achievement_01_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_01_Goal_02 == true)
				{
					achievement_02_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_01_Goal_03 == true)
				{
					achievement_03_Hand.SetActiveRecursively(true);
				}
			
			
			
				break;
			
			// Level 2 setup, following the Level_01 pattern, with achievement 03 on a single line.
			case Lvl.Level_02:
				title_lvl02.SetActiveRecursively(true);
				
				replay.buttonType = ButtonType.LoadLevel2;
				nextLevel.buttonType = ButtonType.ReloadPreLevel3;
				nextLevel.isLocked = true;
				
				//-----main goal
				isMainGoal_TwoLines = false;
				mainGoal_Line1_Text.text = "Kill the contestants before dawn";
				mainGoal_Line2_Text.text = string.Empty;
				
				//-----achievement 01
				isAchievement_01_TwoLines = true;
				achievement_01_Line1_Text.text = "1 - Kill a contestant within 35";
				achievement_01_Line2_Text.text = "seconds of starting the show";
				
				//-----achievement 02
				isAchievement_02_TwoLines = true;
				achievement_02_Line1_Text.text = "2 - Finish the show with more";
				achievement_02_Line2_Text.text = "than 60% rattings";
			
				//-----achievement 03
				isAchievement_03_TwoLines = false;
				achievement_03_Line1_Text.text = "3 - Kill a contestant OFF camera";
				achievement_03_Line2_Text.text = string.Empty;
				
				
				
				//-----best score
				bestScoreText.text = s_gen_saveData.lvl_02_BestScore.ToString();
				
				//-----achievements
				if(s_gen_saveData.lvl_02_Complete == true)
				{
					mainGoal_Hand.SetActiveRecursively(true);
					nextLevel.isLocked = false;
				}
				if(s_gen_saveData.lvl_02_Goal_01 == true)
				{
					achievement_01_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_02_Goal_02 == true)
				{
					achievement_02_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_02_Goal_03 == true)
				{
					achievement_03_Hand.SetActiveRecursively(true);
				}
			
			
			
				break;
			
			
			
			// Level 3's main goal is a ratings target, but this screen does not evaluate it.
			// TallyScore acts on s_gen_saveData.mainGoal as it finds it.
			case Lvl.Level_03:
				title_lvl03.SetActiveRecursively(true);
				
				replay.buttonType = ButtonType.LoadLevel3;
				nextLevel.buttonType = ButtonType.ReloadPreLevel4;
				nextLevel.isLocked = true;
				
				//-----main goal
				isMainGoal_TwoLines = false;
				mainGoal_Line1_Text.text = "Reach 50% ratings during the show";
				mainGoal_Line2_Text.text = string.Empty;
				
				//-----achievement 01
				isAchievement_01_TwoLines = true;
				achievement_01_Line1_Text.text = "1 - Contestants must use 30";
				achievement_01_Line2_Text.text = "rounds of ammunition";
				
				//-----achievement 02
				isAchievement_02_TwoLines = false;
				achievement_02_Line1_Text.text = "2 - Don't use any medkits";
				achievement_02_Line2_Text.text = string.Empty;
			
				//-----achievement 03
				isAchievement_03_TwoLines = false;
				achievement_03_Line1_Text.text = "3 - Don't use any FILL Cameras";
				achievement_03_Line2_Text.text = string.Empty;
				
				
				
				//-----best score
				bestScoreText.text = s_gen_saveData.lvl_03_BestScore.ToString();
				
				//-----achievements
				if(s_gen_saveData.lvl_03_Complete == true)
				{
					mainGoal_Hand.SetActiveRecursively(true);
					nextLevel.isLocked = false;
				}
				if(s_gen_saveData.lvl_03_Goal_01 == true)
				{
					achievement_01_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_03_Goal_02 == true)
				{
					achievement_02_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_03_Goal_03 == true)
				{
					achievement_03_Hand.SetActiveRecursively(true);
				}
			
			
			
				break;
			
			
			
			// Level 4 setup. As with level 3, the money target in the main goal text is not
			// checked here.
			case Lvl.Level_04:
				title_lvl04.SetActiveRecursively(true);
				
				replay.buttonType = ButtonType.LoadLevel4;
				nextLevel.buttonType = ButtonType.ReloadPreLevel5;
				nextLevel.isLocked = true;
				
				//-----main goal
				isMainGoal_TwoLines = false;
				mainGoal_Line1_Text.text = "Make $20,000 during the show";
				mainGoal_Line2_Text.text = string.Empty;
				
				//-----achievement 01
				isAchievement_01_TwoLines = true;
				achievement_01_Line1_Text.text = "1 - Kill all contestants within";
				achievement_01_Line2_Text.text = "10 seconds of each other";
				
				//-----achievement 02
				isAchievement_02_TwoLines = true;
				achievement_02_Line1_Text.text = "2 - Kill a contestant in THE";
				achievement_02_Line2_Text.text = "MARKET";
			
				//-----achievement 03
				isAchievement_03_TwoLines = true;
				achievement_03_Line1_Text.text = "3 - Hit the contestans";
				achievement_03_Line2_Text.text = "30 times with zombies";
				
				
				
				//-----best score
				bestScoreText.text = s_gen_saveData.lvl_04_BestScore.ToString();
				
				//-----achievements
				if(s_gen_saveData.lvl_04_Complete == true)
				{
					mainGoal_Hand.SetActiveRecursively(true);
					nextLevel.isLocked = false;
				}
				if(s_gen_saveData.lvl_04_Goal_01 == true)
				{
					achievement_01_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_04_Goal_02 == true)
				{
					achievement_02_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_04_Goal_03 == true)
				{
					achievement_03_Hand.SetActiveRecursively(true);
				}
			
			
			
				break;
			
			
			
			// Level 5 setup. All three achievements use two lines.
			case Lvl.Level_05:
				title_lvl05.SetActiveRecursively(true);
				
				replay.buttonType = ButtonType.LoadLevel5;
				nextLevel.buttonType = ButtonType.ReloadPreLevel6;
				nextLevel.isLocked = true;
				
				//-----main goal
				isMainGoal_TwoLines = false;
				mainGoal_Line1_Text.text = "Run the show all the way to DAWN";
				mainGoal_Line2_Text.text = string.Empty;
				
				//-----achievement 01
				isAchievement_01_TwoLines = true;
				achievement_01_Line1_Text.text = "1 - End the show with more";
				achievement_01_Line2_Text.text = "than 10 zombies alive";
				
				//-----achievement 02
				isAchievement_02_TwoLines = true;
				achievement_02_Line1_Text.text = "2 - Keep the contestants on";
				achievement_02_Line2_Text.text = "camera for 60 seconds";
			
				//-----achievement 03
				isAchievement_03_TwoLines = true;
				achievement_03_Line1_Text.text = "3 - Kill more than 30 zombies";
				achievement_03_Line2_Text.text = "with bats";

				
				
				
				//-----best score
				bestScoreText.text = s_gen_saveData.lvl_05_BestScore.ToString();
				
				//-----achievements
				if(s_gen_saveData.lvl_05_Complete == true)
				{
					mainGoal_Hand.SetActiveRecursively(true);
					nextLevel.isLocked = false;
				}
				if(s_gen_saveData.lvl_05_Goal_01 == true)
				{
					achievement_01_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_05_Goal_02 == true)
				{
					achievement_02_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_05_Goal_03 == true)
				{
					achievement_03_Hand.SetActiveRecursively(true);
				}
			
			
			
				break;
			
			
			
			// Level 6's main goal is the only one this code judges. TallyScore checks the final
			// totalScore against the same 80000 threshold and requires it to be strictly above
			// that value.
			case Lvl.Level_06:
				title_lvl06.SetActiveRecursively(true);
				
				replay.buttonType = ButtonType.LoadLevel6;
				nextLevel.buttonType = ButtonType.ReloadPreLevel7;
				nextLevel.isLocked = true;
				
				//-----main goal
				isMainGoal_TwoLines = false;
				mainGoal_Line1_Text.text = "Reach a total score of over $80,000";
				mainGoal_Line2_Text.text = string.Empty;
				
				//-----achievement 01
				isAchievement_01_TwoLines = true;
				achievement_01_Line1_Text.text = "1 - Kill a contesant in";
				achievement_01_Line2_Text.text = "THE PLAZA";
				
				//-----achievement 02
				isAchievement_02_TwoLines = true;
				achievement_02_Line1_Text.text = "2 - Don't give the contestants";
				achievement_02_Line2_Text.text = "any ammo";
			
				//-----achievement 03
				isAchievement_03_TwoLines = false;
				achievement_03_Line1_Text.text = "3 - Don't use any ROADBLOCKS";
				achievement_03_Line2_Text.text = string.Empty;

				//-----best score
				bestScoreText.text = s_gen_saveData.lvl_06_BestScore.ToString();
				
				//-----achievements
				if(s_gen_saveData.lvl_06_Complete == true)
				{
					mainGoal_Hand.SetActiveRecursively(true);
					nextLevel.isLocked = false;
				}
				if(s_gen_saveData.lvl_06_Goal_01 == true)
				{
					achievement_01_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_06_Goal_02 == true)
				{
					achievement_02_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_06_Goal_03 == true)
				{
					achievement_03_Hand.SetActiveRecursively(true);
				}
			
			
			
				break;
			
			
			
			case Lvl.Level_07:
				title_lvl07.SetActiveRecursively(true);
				
				replay.buttonType = ButtonType.LoadLevel7;
				nextLevel.buttonType = ButtonType.ReloadPreLevel8;
				nextLevel.isLocked = true;
				
				//-----main goal
				isMainGoal_TwoLines = false;
				mainGoal_Line1_Text.text = "Kill all the contestants before Dawn";
				mainGoal_Line2_Text.text = string.Empty;
				
				//-----achievement 01
				isAchievement_01_TwoLines = true;
				achievement_01_Line1_Text.text = "1 - Bring the contestants";
				achievement_01_Line2_Text.text = "health below 50% five times";
				
				//-----achievement 02
				isAchievement_02_TwoLines = true;
				achievement_02_Line1_Text.text = "2 - Don't release any more";
				achievement_02_Line2_Text.text = "than 40 zombies";
			
				//-----achievement 03
				isAchievement_03_TwoLines = true;
				achievement_03_Line1_Text.text = "3 - Kill 15 Zombies off";
				achievement_03_Line2_Text.text = "Camera";

				
				
				//-----best score
				bestScoreText.text = s_gen_saveData.lvl_07_BestScore.ToString();
				
				//-----achievements
				if(s_gen_saveData.lvl_07_Complete == true)
				{
					mainGoal_Hand.SetActiveRecursively(true);
					nextLevel.isLocked = false;
				}
				if(s_gen_saveData.lvl_07_Goal_01 == true)
				{
					achievement_01_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_07_Goal_02 == true)
				{
					achievement_02_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_07_Goal_03 == true)
				{
					achievement_03_Hand.SetActiveRecursively(true);
				}
			
			
			
				break;
			
			
			
			// Final level. nextLevel is sent to ButtonType.Credits instead of another level, and
			// the main goal is the only one that uses both lines.
			case Lvl.Level_08:
				title_lvl08.SetActiveRecursively(true);
				
				replay.buttonType = ButtonType.LoadLevel8;
				nextLevel.buttonType = ButtonType.Credits;
				nextLevel.isLocked = true;
				
				//-----main goal
				isMainGoal_TwoLines = true;
				mainGoal_Line1_Text.text = "SEASON FINALE! Put on a good show.";
				// The leading spaces indent the second line under the first.
				mainGoal_Line2_Text.text = "    Get rating up to 90%";
				
				//-----achievement 01
				isAchievement_01_TwoLines = true;
				achievement_01_Line1_Text.text = "1 - Gain 40% ratings";
				achievement_01_Line2_Text.text = "from billboards";
				
				//-----achievement 02
				isAchievement_02_TwoLines = true;
				achievement_02_Line1_Text.text = "2 - Keep a contestant alive with less";
				achievement_02_Line2_Text.text = "than 50% health for 45 seconds";
			
							//-----achievement 03
				isAchievement_03_TwoLines = true;
				achievement_03_Line1_Text.text = "3 - Let one contestant";
				achievement_03_Line2_Text.text = "survive the show";			
				
				//-----best score
				bestScoreText.text = s_gen_saveData.lvl_08_BestScore.ToString();
				
				//-----achievements
				if(s_gen_saveData.lvl_08_Complete == true)
				{
					mainGoal_Hand.SetActiveRecursively(true);
					nextLevel.isLocked = false;
				}
				if(s_gen_saveData.lvl_08_Goal_01 == true)
				{
					achievement_01_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_08_Goal_02 == true)
				{
					achievement_02_Hand.SetActiveRecursively(true);
				}
				if(s_gen_saveData.lvl_08_Goal_03 == true)
				{
					achievement_03_Hand.SetActiveRecursively(true);
				}
			
			
				break;
		}
		
		
		// Starts the tally only after the flags and texts above are set, because the coroutine
		// reads the two-line flags and writes into these objects.
		StartCoroutine(TallyScore());
	}
	
	/// <summary>
	/// Runs the screen's whole timeline over many frames: five count-up sections separated by short
	/// pauses, a scroll to the second stop, and then results and save-data writes. Each count-up
	/// advances progress by three times the frame time, so at normal time scale a section finishes
	/// in about a third of a second. For example, at 60 fps progress gains 0.05 per frame and
	/// reaches 1 after 20 frames.
	/// </summary>
	private IEnumerator TallyScore()
	{
		// Lets the screen appear before any counting starts.
		yield return new WaitForSeconds(1f);
			
		float progress = 0;
		
		
		// Mathf.Lerp clamps progress to 1, so once progress passes 1, income equals
		// s_gen_saveData.income exactly and the loop exits. If the saved income is 0 or negative,
		// the loop never runs and only the final lines below apply.
		while(income < s_gen_saveData.income)
		{
			progress += Time.deltaTime *3;
			// Truncated to int. For an income of 15000 at progress 0.05, this shows 750.
			income = (int)Mathf.Lerp(0, s_gen_saveData.income, progress);
			
			incomeText.text = "$" + income.ToString();
			// totalScore is still 0 at this point. The partial amount is only displayed, and it is
			// committed once the loop ends.
			totalScoreText.text = "$" + (totalScore + income).ToString();
			
			// Setting the clip and calling Play every frame restarts the ding each frame, giving
			// one tick per displayed step.
			audioSource.clip = tallyDing;
			audioSource.Play();
			
			yield return null;
		}
		
		// Writes the exact final value and commits it to totalScore once.
		incomeText.text = "$" + s_gen_saveData.income.ToString();
		totalScore += s_gen_saveData.income;
		totalScoreText.text = "$" + totalScore.ToString();
		
		
		yield return new WaitForSeconds(0.75f);
		progress = 0;
		
		
		// Unlike the income loop, this one runs on progress alone, so it takes the same time even
		// when the rating is 0.
		while(progress < 1)
		{
			progress += Time.deltaTime *3;
			// The rating is cut to a whole percent, so a saved 62.7 ends up showing 62%.
			ratings = (int)Mathf.Lerp(0, s_gen_saveData.ratings, progress);
			
			// The cast applies before the multiply, so each whole percent is worth $1000, for
			// example 62 gives $62000.
			ratingsTallyText.text = "$" + ((int)ratings*1000).ToString();
			ratingsText.text = ((int)ratings).ToString() + "%";
			totalScoreText.text = "$" + (totalScore + (int)ratings*1000).ToString();
			
			audioSource.clip = tallyDing;
			audioSource.Play();
			
			yield return null;
		}
		
		// The final texts are taken from the saved rating, so they match the amount committed
		// next.
		ratingsTallyText.text = "$" + ((int)s_gen_saveData.ratings*1000).ToString();
		ratingsText.text = ((int)s_gen_saveData.ratings).ToString() + "%";
		// Commits the bonus from the saved value. A rating of 62.7 adds 62000.
		totalScore += ((int)s_gen_saveData.ratings*1000);
		totalScoreText.text = "$" + totalScore.ToString();
		
		
		yield return new WaitForSeconds(0.75f);
		progress = 0;
		
		// Like the income loop, this one stops when the displayed time reaches
		// s_gen_saveData.timeRemaining. A value of 0 or less skips straight to the final lines and
		// leaves timeText blank.
		while(time < s_gen_saveData.timeRemaining)
		{
			progress += Time.deltaTime *3;
			time = Mathf.Lerp(0, s_gen_saveData.timeRemaining, progress);
			
			// Splits the seconds into m:ss. For 125.4 seconds, minutes is 2 and seconds is 5, and
			// the branch below pads the seconds to give 2:05.
			int minutes = (int)Mathf.Floor(time/60);
			int seconds = (int)(time)%60;
					
			if(seconds < 10)
			{	
				timeText.text = minutes.ToString() + ":0" + seconds.ToString();
			}
			else
			{
				timeText.text = minutes.ToString() + ":" + seconds.ToString();
			}
					
			// Each whole second remaining is worth 100, so 125.4 seconds counts as 12500. During
			// the count this text has no dollar sign, and the final line adds one.
			timeTallyText.text = ((int)time*100).ToString();
			totalScoreText.text = "$" + (totalScore + (int)time*100).ToString();
			
			audioSource.clip = tallyDing;
			audioSource.Play();
			
			yield return null;
		}
		
		// timeText is not rewritten here. The loop's last pass already showed the full value,
		// because Lerp returns exactly timeRemaining once progress reaches 1.
		timeTallyText.text = "$" + ((int)s_gen_saveData.timeRemaining*100).ToString();
		totalScore += ((int)s_gen_saveData.timeRemaining*100);
		totalScoreText.text = "$" + totalScore.ToString();
		
		
		yield return new WaitForSeconds(0.75f);
		
		// Walks every contestant slot of the level, splitting slots by position. The first
		// lvlContestantCount minus numOfContestantsAlive slots count as dead and the rest as
		// alive. With 4 contestants and 1 alive, slots 0 to 2 give 4, 3 and 2, all above 1, so
		// they are marked dead. Slot 3 gives 1, which is not above 1, so it is charged.
		for(int i=0; i < s_gen_saveData.lvlContestantCount; i++)
		{
			if((s_gen_saveData.lvlContestantCount - i) > s_gen_saveData.numOfContestantsAlive)
			{
				audioSource.clip = bloodSplat1;
				audioSource.Play();
				// Turns on the icon's children, which Start left hidden. A dead contestant costs
				// nothing.
				contestantsIcons[i].SetActiveRecursively(true);
			}
			else
			{
				// A surviving contestant costs contValue, counted up from 0 on top of the
				// penalties already charged.
				progress = 0;
				float cont = 0;
				while(cont < contValue)
				{
					progress += Time.deltaTime *3;
					// cont is a float and is truncated only for display, so the penalty committed
					// below is exactly contValue.
					cont = Mathf.Lerp(0, contValue, progress);
					
					// Shows the penalty so far including this contestant, and the total with the
					// partial amount removed.
					contTallyText.text = "-$" + (contScore + (int)cont).ToString();
					totalScoreText.text = "$" + (totalScore - (int)cont).ToString();
					
					yield return null;
				}
				
				// Commits the penalty. totalScore can drop below zero here, and the later
				// best-score check compares the signed value.
				contScore += contValue;
				contTallyText.text = "-$" + contScore.ToString();
				totalScore -= contValue;
			}
			
			// Refreshes both texts for either branch. For a dead slot they simply repeat the
			// current values.
			contTallyText.text = "-$" + contScore.ToString();
			totalScoreText.text = "$" + totalScore.ToString();
			// A one-second pause follows every slot, dead or alive, to pace the reveal.
			yield return new WaitForSeconds(1);
		}
		
		
		
		progress = 0;
		// Each fill camera costs 2000. With 3 cameras used, camText shows x3 and the penalty
		// counts up to $6000. With none used, the loop is skipped and $0 is charged.
		int camScore = 0;
		camText.text = "x" + s_gen_saveData.fillCamsUsed.ToString();
		while(camScore < (s_gen_saveData.fillCamsUsed*2000))
		{
			progress += Time.deltaTime *3;
			camScore = (int)Mathf.Lerp(0, (s_gen_saveData.fillCamsUsed*2000), progress);
			
			camTallyText.text = "-$" + camScore.ToString();
			totalScoreText.text = "$" + (totalScore - camScore).ToString();
			
			yield return null;
		}
		
		camTallyText.text = "-$" + (s_gen_saveData.fillCamsUsed*2000).ToString();
		// Commits the penalty straight from the saved count, at 2000 per camera, regardless of the
		// last displayed step.
		totalScore -= (s_gen_saveData.fillCamsUsed*2000);
		totalScoreText.text = "$" + totalScore.ToString();
		// The camera sound plays once after the count, rather than every frame like the dings.
		audioSource.clip = cameraInstall;
		audioSource.Play();
		
		
		yield return new WaitForSeconds(1);
		
		audioSource.clip = scrollWhoosh;
		audioSource.Play();
		// Sends the scroll to its second stop by setting the target index and raising isLerping.
		scoreScroll.currentPos = 2;
		scoreScroll.isLerping = true;
		
		// Pauses at the second stop before the results.
		yield return new WaitForSeconds(2);
	
		
		
		
		//check main goal
		
		//---trigger achievements
		if(s_gen_saveData.levelPlayed == Lvl.Level_06)
		{
			if(totalScore > 80000)
			{
				s_gen_saveData.mainGoal = true;
			}
		}
		
		// Everything below, including best-score records and achievements, happens only when the
		// main goal is met. Otherwise the coroutine ends with the scroll at its second stop and
		// nextLevel as Start left it.
		if(s_gen_saveData.mainGoal == true)
		{
			switch(s_gen_saveData.levelPlayed)
			{
				// Level 1 results, shown in this order: main goal, unlocks, an optional new
				// record, the scroll to the last stop, then each earned achievement one second
				// apart.
				case Lvl.Level_01:
					
					audioSource.clip = slashSplat;
					audioSource.Play();
					mainGoal_Line1.SetActiveRecursively(true);
					if(isMainGoal_TwoLines)
					{		
						mainGoal_Line2.SetActiveRecursively(true);
					}
					
					// Saved so that Start shows the hand and unlocks nextLevel at once on the next
					// visit to this screen.
					s_gen_saveData.lvl_01_Complete = true;
					
					//---unlock next level
					s_gen_saveData.lvl_02_Unlocked = true;
					// Only ever raises currentLvl. A player already at level 5 who replays level 1
					// stays at 5.
					if(s_gen_saveData.currentLvl < 2)
					{
						s_gen_saveData.currentLvl = 2;
					}
					
			
					
					// The comparison is strictly greater, so equalling the stored best is not a
					// new record. This check is reached only after the main goal is met, so a high
					// score on a failed run is never stored.
					if(totalScore > s_gen_saveData.lvl_01_BestScore)
					{
						// An extra one-second pause before the record fanfare, which happens only
						// when a record is set.
						yield return new WaitForSeconds(1);
						
						s_gen_saveData.lvl_01_BestScore = totalScore;
						audioSource.clip = applauseBurst;
						audioSource.Play();
						newRecord.SetActiveRecursively(true);
						bestScoreObj.SetActiveRecursively(false);
						bestScoreText.text = "$" + totalScore.ToString();
						bestScoreText.renderer.material.color = Color.green;
					}
	
			
					// Holds the record stage for two seconds before moving on.
					yield return new WaitForSeconds(2);
					
					audioSource.clip = scrollWhoosh;
					audioSource.Play();
					// The third and last scroll stop, reached only on the success path.
					scoreScroll.currentPos = 1;
					scoreScroll.isLerping = true;
					
					yield return new WaitForSeconds(1);
					
					
					
					//check goal 1
					if(s_gen_saveData.goal_01)
					{
						// Each earned goal waits one second first, so three earned goals add three
						// seconds to the sequence.
						yield return new WaitForSeconds(1);
						achievement_01_Line1.SetActiveRecursively(true);
						if(isAchievement_01_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_01_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_01_Goal_01 = true;
					}
					//check goal 2
					if(s_gen_saveData.goal_02)
					{
						yield return new WaitForSeconds(1);
						achievement_02_Line1.SetActiveRecursively(true);
						if(isAchievement_02_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_02_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_01_Goal_02 = true;
					}
					//check goal 3
					if(s_gen_saveData.goal_03)
					{
						yield return new WaitForSeconds(1);
						achievement_03_Line1.SetActiveRecursively(true);
						if(isAchievement_03_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_03_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_01_Goal_03 = true;
					}
					
					// Cleared last, after every earned achievement has been shown.
					nextLevel.isLocked = false;
					
					break;
					
				// Level 2 results, following the Level 1 sequence but writing the level-2 slots
				// and unlocking level 3.
				case Lvl.Level_02:
					
					audioSource.clip = slashSplat;
					audioSource.Play();
					mainGoal_Line1.SetActiveRecursively(true);
					if(isMainGoal_TwoLines)
					{		
						mainGoal_Line2.SetActiveRecursively(true);
					}
					
					s_gen_saveData.lvl_02_Complete = true;
					
					//---unlock next level
					s_gen_saveData.lvl_03_Unlocked = true;
					if(s_gen_saveData.currentLvl < 3)
					{
						s_gen_saveData.currentLvl = 3;
					}
					
			
					
					if(totalScore > s_gen_saveData.lvl_02_BestScore)
					{
						yield return new WaitForSeconds(1);
						
						s_gen_saveData.lvl_02_BestScore = totalScore;
						audioSource.clip = applauseBurst;
						audioSource.Play();
						newRecord.SetActiveRecursively(true);
						bestScoreObj.SetActiveRecursively(false);
						bestScoreText.text = "$" + totalScore.ToString();
						bestScoreText.renderer.material.color = Color.green;
					}
	
			
					yield return new WaitForSeconds(2);
					
					audioSource.clip = scrollWhoosh;
					audioSource.Play();
					scoreScroll.currentPos = 1;
					scoreScroll.isLerping = true;
					
					yield return new WaitForSeconds(1);
					
					
					
					//check goal 1
					if(s_gen_saveData.goal_01)
					{
						yield return new WaitForSeconds(1);
						achievement_01_Line1.SetActiveRecursively(true);
						if(isAchievement_01_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_01_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_02_Goal_01 = true;
					}
					//check goal 2
					if(s_gen_saveData.goal_02)
					{
						yield return new WaitForSeconds(1);
						achievement_02_Line1.SetActiveRecursively(true);
						if(isAchievement_02_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_02_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_02_Goal_02 = true;
					}
					//check goal 3
					if(s_gen_saveData.goal_03)
					{
						yield return new WaitForSeconds(1);
						achievement_03_Line1.SetActiveRecursively(true);
						if(isAchievement_03_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_03_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_02_Goal_03 = true;
					}
					
					nextLevel.isLocked = false;
					
					break;
					
				// Level 3 results. Unlike Levels 1, 2 and 5, this case replays the slash sound for
				// a two-line main goal, although Start sets isMainGoal_TwoLines to false for every
				// level before 8.
				case Lvl.Level_03:
					
					audioSource.clip = slashSplat;
					audioSource.Play();
					mainGoal_Line1.SetActiveRecursively(true);
					if(isMainGoal_TwoLines)
					{		
						audioSource.clip = slashSplat;
						audioSource.Play();
						mainGoal_Line2.SetActiveRecursively(true);
					}
					
					s_gen_saveData.lvl_03_Complete = true;
					
					//---unlock next level
					s_gen_saveData.lvl_04_Unlocked = true;
					if(s_gen_saveData.currentLvl < 4)
					{
						s_gen_saveData.currentLvl = 4;
					}
					
			
					
					if(totalScore > s_gen_saveData.lvl_03_BestScore)
					{
						yield return new WaitForSeconds(1);
						
						s_gen_saveData.lvl_03_BestScore = totalScore;
						audioSource.clip = applauseBurst;
						audioSource.Play();
						newRecord.SetActiveRecursively(true);
						bestScoreObj.SetActiveRecursively(false);
						bestScoreText.text = "$" + totalScore.ToString();
						bestScoreText.renderer.material.color = Color.green;
					}
	
			
					yield return new WaitForSeconds(2);
					
					audioSource.clip = scrollWhoosh;
					audioSource.Play();
					scoreScroll.currentPos = 1;
					scoreScroll.isLerping = true;
					
					yield return new WaitForSeconds(1);
					
					
					
					//check goal 1
					if(s_gen_saveData.goal_01)
					{
						yield return new WaitForSeconds(1);
						achievement_01_Line1.SetActiveRecursively(true);
						if(isAchievement_01_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_01_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_03_Goal_01 = true;
					}
					//check goal 2
					if(s_gen_saveData.goal_02)
					{
						yield return new WaitForSeconds(1);
						achievement_02_Line1.SetActiveRecursively(true);
						if(isAchievement_02_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_02_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_03_Goal_02 = true;
					}
					//check goal 3
					if(s_gen_saveData.goal_03)
					{
						yield return new WaitForSeconds(1);
						achievement_03_Line1.SetActiveRecursively(true);
						if(isAchievement_03_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_03_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_03_Goal_03 = true;
					}
					
					nextLevel.isLocked = false;
					
					break;
					
					
					
				// Level 4 results, writing the level-4 slots and raising currentLvl to at least 5.
				case Lvl.Level_04:
					
					audioSource.clip = slashSplat;
					audioSource.Play();
					mainGoal_Line1.SetActiveRecursively(true);
					if(isMainGoal_TwoLines)
					{		
						audioSource.clip = slashSplat;
						audioSource.Play();
						mainGoal_Line2.SetActiveRecursively(true);
					}
					
					s_gen_saveData.lvl_04_Complete = true;
					
					//---unlock next level
					s_gen_saveData.lvl_05_Unlocked = true;
					if(s_gen_saveData.currentLvl < 5)
					{
						s_gen_saveData.currentLvl = 5;
					}
					
			
					
					if(totalScore > s_gen_saveData.lvl_04_BestScore)
					{
						yield return new WaitForSeconds(1);
						
						s_gen_saveData.lvl_04_BestScore = totalScore;
						audioSource.clip = applauseBurst;
						audioSource.Play();
						newRecord.SetActiveRecursively(true);
						bestScoreObj.SetActiveRecursively(false);
						bestScoreText.text = "$" + totalScore.ToString();
						bestScoreText.renderer.material.color = Color.green;
					}
	
			
					yield return new WaitForSeconds(2);
					
					audioSource.clip = scrollWhoosh;
					audioSource.Play();
					scoreScroll.currentPos = 1;
					scoreScroll.isLerping = true;
					
					yield return new WaitForSeconds(1);
					
					
					
					//check goal 1
					if(s_gen_saveData.goal_01)
					{
						yield return new WaitForSeconds(1);
						achievement_01_Line1.SetActiveRecursively(true);
						if(isAchievement_01_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_01_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_04_Goal_01 = true;
					}
					//check goal 2
					if(s_gen_saveData.goal_02)
					{
						yield return new WaitForSeconds(1);
						achievement_02_Line1.SetActiveRecursively(true);
						if(isAchievement_02_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_02_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_04_Goal_02 = true;
					}
					//check goal 3
					if(s_gen_saveData.goal_03)
					{
						yield return new WaitForSeconds(1);
						achievement_03_Line1.SetActiveRecursively(true);
						if(isAchievement_03_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_03_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_04_Goal_03 = true;
					}
					
					nextLevel.isLocked = false;
					
					break;
					
				// Level 5 results, unlocking level 6.
				case Lvl.Level_05:
					
					audioSource.clip = slashSplat;
					audioSource.Play();
					mainGoal_Line1.SetActiveRecursively(true);
					if(isMainGoal_TwoLines)
					{		
						mainGoal_Line2.SetActiveRecursively(true);
					}
					
					s_gen_saveData.lvl_05_Complete = true;
					
					//---unlock next level
					s_gen_saveData.lvl_06_Unlocked = true;
					if(s_gen_saveData.currentLvl < 6)
					{
						s_gen_saveData.currentLvl = 6;
					}
					
			
					
					if(totalScore > s_gen_saveData.lvl_05_BestScore)
					{
						yield return new WaitForSeconds(1);
						
						s_gen_saveData.lvl_05_BestScore = totalScore;
						audioSource.clip = applauseBurst;
						audioSource.Play();
						newRecord.SetActiveRecursively(true);
						bestScoreObj.SetActiveRecursively(false);
						bestScoreText.text = "$" + totalScore.ToString();
						bestScoreText.renderer.material.color = Color.green;
					}
	
			
					yield return new WaitForSeconds(2);
					
					audioSource.clip = scrollWhoosh;
					audioSource.Play();
					scoreScroll.currentPos = 1;
					scoreScroll.isLerping = true;
					
					yield return new WaitForSeconds(1);
					
					
					
					//check goal 1
					if(s_gen_saveData.goal_01)
					{
						yield return new WaitForSeconds(1);
						achievement_01_Line1.SetActiveRecursively(true);
						if(isAchievement_01_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_01_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_05_Goal_01 = true;
					}
					//check goal 2
					if(s_gen_saveData.goal_02)
					{
						yield return new WaitForSeconds(1);
						achievement_02_Line1.SetActiveRecursively(true);
						if(isAchievement_02_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_02_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_05_Goal_02 = true;
					}
					//check goal 3
					if(s_gen_saveData.goal_03)
					{
						yield return new WaitForSeconds(1);
						achievement_03_Line1.SetActiveRecursively(true);
						if(isAchievement_03_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_03_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_05_Goal_03 = true;
					}
					
					nextLevel.isLocked = false;
					
					break;
					
				// Level 6 results. This case runs when the total above 80000 set mainGoal earlier
				// in this coroutine, or when the saved flag was already true.
				case Lvl.Level_06:
					
					audioSource.clip = slashSplat;
					audioSource.Play();
					mainGoal_Line1.SetActiveRecursively(true);
					if(isMainGoal_TwoLines)
					{		
						audioSource.clip = slashSplat;
						audioSource.Play();
						mainGoal_Line2.SetActiveRecursively(true);
					}
					
					s_gen_saveData.lvl_06_Complete = true;
					
					//---unlock next level
					s_gen_saveData.lvl_07_Unlocked = true;
					if(s_gen_saveData.currentLvl < 7)
					{
						s_gen_saveData.currentLvl = 7;
					}
					
			
					
					if(totalScore > s_gen_saveData.lvl_06_BestScore)
					{
						yield return new WaitForSeconds(1);
						
						s_gen_saveData.lvl_06_BestScore = totalScore;
						audioSource.clip = applauseBurst;
						audioSource.Play();
						newRecord.SetActiveRecursively(true);
						bestScoreObj.SetActiveRecursively(false);
						bestScoreText.text = "$" + totalScore.ToString();
						bestScoreText.renderer.material.color = Color.green;
					}
	
			
					yield return new WaitForSeconds(2);
					
					audioSource.clip = scrollWhoosh;
					audioSource.Play();
					scoreScroll.currentPos = 1;
					scoreScroll.isLerping = true;
					
					yield return new WaitForSeconds(1);
					
					
					
					//check goal 1
					if(s_gen_saveData.goal_01)
					{
						yield return new WaitForSeconds(1);
						achievement_01_Line1.SetActiveRecursively(true);
						if(isAchievement_01_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_01_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_06_Goal_01 = true;
					}
					//check goal 2
					if(s_gen_saveData.goal_02)
					{
						yield return new WaitForSeconds(1);
						achievement_02_Line1.SetActiveRecursively(true);
						if(isAchievement_02_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_02_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_06_Goal_02 = true;
					}
					//check goal 3
					if(s_gen_saveData.goal_03)
					{
						yield return new WaitForSeconds(1);
						achievement_03_Line1.SetActiveRecursively(true);
						if(isAchievement_03_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_03_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_06_Goal_03 = true;
					}
					
					nextLevel.isLocked = false;
					
					break;
					
					
				// Level 7 results, unlocking level 8, the last level handled here.
				case Lvl.Level_07:
					
					audioSource.clip = slashSplat;
					audioSource.Play();
					mainGoal_Line1.SetActiveRecursively(true);
					if(isMainGoal_TwoLines)
					{		
						audioSource.clip = slashSplat;
						audioSource.Play();
						mainGoal_Line2.SetActiveRecursively(true);
					}
					
					s_gen_saveData.lvl_07_Complete = true;
					
					//---unlock next level
					s_gen_saveData.lvl_08_Unlocked = true;
					if(s_gen_saveData.currentLvl < 8)
					{
						s_gen_saveData.currentLvl = 8;
					}
					
			
					
					if(totalScore > s_gen_saveData.lvl_07_BestScore)
					{
						yield return new WaitForSeconds(1);
						
						s_gen_saveData.lvl_07_BestScore = totalScore;
						audioSource.clip = applauseBurst;
						audioSource.Play();
						newRecord.SetActiveRecursively(true);
						bestScoreObj.SetActiveRecursively(false);
						bestScoreText.text = "$" + totalScore.ToString();
						bestScoreText.renderer.material.color = Color.green;
					}
	
			
					yield return new WaitForSeconds(2);
					
					audioSource.clip = scrollWhoosh;
					audioSource.Play();
					scoreScroll.currentPos = 1;
					scoreScroll.isLerping = true;
					
					yield return new WaitForSeconds(1);
					
					
					
					//check goal 1
					if(s_gen_saveData.goal_01)
					{
						yield return new WaitForSeconds(1);
						achievement_01_Line1.SetActiveRecursively(true);
						if(isAchievement_01_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_01_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_07_Goal_01 = true;
					}
					//check goal 2
					if(s_gen_saveData.goal_02)
					{
						yield return new WaitForSeconds(1);
						achievement_02_Line1.SetActiveRecursively(true);
						if(isAchievement_02_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_02_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_07_Goal_02 = true;
					}
					//check goal 3
					if(s_gen_saveData.goal_03)
					{
						yield return new WaitForSeconds(1);
						achievement_03_Line1.SetActiveRecursively(true);
						if(isAchievement_03_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_03_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_07_Goal_03 = true;
					}
					
					nextLevel.isLocked = false;
					
					break;
					
					
				// Final level. It marks the level complete and checks for a record, but unlocks no
				// further level and leaves currentLvl unchanged. nextLevel already points at
				// ButtonType.Credits from Start.
				case Lvl.Level_08:
					
					audioSource.clip = slashSplat;
					audioSource.Play();
					mainGoal_Line1.SetActiveRecursively(true);
					if(isMainGoal_TwoLines)
					{		
						audioSource.clip = slashSplat;
						audioSource.Play();
						mainGoal_Line2.SetActiveRecursively(true);
					}
					
					s_gen_saveData.lvl_08_Complete = true;
			
					
					if(totalScore > s_gen_saveData.lvl_08_BestScore)
					{
						yield return new WaitForSeconds(1);
						
						s_gen_saveData.lvl_08_BestScore = totalScore;
						audioSource.clip = applauseBurst;
						audioSource.Play();
						newRecord.SetActiveRecursively(true);
						bestScoreObj.SetActiveRecursively(false);
						bestScoreText.text = "$" + totalScore.ToString();
						bestScoreText.renderer.material.color = Color.green;
					}
	
			
					yield return new WaitForSeconds(2);
					
					audioSource.clip = scrollWhoosh;
					audioSource.Play();
					scoreScroll.currentPos = 1;
					scoreScroll.isLerping = true;
					
					yield return new WaitForSeconds(1);
					
					
					
					//check goal 1
					if(s_gen_saveData.goal_01)
					{
						yield return new WaitForSeconds(1);
						achievement_01_Line1.SetActiveRecursively(true);
						if(isAchievement_01_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_01_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_08_Goal_01 = true;
					}
					//check goal 2
					if(s_gen_saveData.goal_02)
					{
						yield return new WaitForSeconds(1);
						achievement_02_Line1.SetActiveRecursively(true);
						if(isAchievement_02_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_02_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_08_Goal_02 = true;
					}
					//check goal 3
					if(s_gen_saveData.goal_03)
					{
						yield return new WaitForSeconds(1);
						achievement_03_Line1.SetActiveRecursively(true);
						if(isAchievement_03_TwoLines)
						{
							audioSource.clip = slashSplat;
							audioSource.Play();
							achievement_03_Line2.SetActiveRecursively(true);
						}
						s_gen_saveData.lvl_08_Goal_03 = true;
					}
					
					// Frees the credits button once the achievements have played.
					nextLevel.isLocked = false;
					
					break;
					
					
					
			}
		}		
	}
}
