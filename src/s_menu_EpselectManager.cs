/*
 * Copies one level's saved progress from the static s_gen_saveData fields into this component's
 * flags and best-score string, then uses them to lock or unlock the level's s_Button and to show
 * or hide goal and achievement markers. The level is chosen by lvl. Start calls LoadSaveData,
 * which ends by calling LoadLevelData, so re-reading save data always redraws the entry.
 * LoadLevelData can also be called alone to redraw from the current flags. Which markers it turns
 * on depends on the shared static s_menu_introManager.menuState: the eight Lvl..Pre states use the
 * in-level markers, and EpSelect uses the menu markers.
 */
using UnityEngine;

public class s_menu_EpselectManager : MonoBehaviour {
	
	//---------------------------------------------------------
	//  V A R I A B L E S
	//---------------------------------------------------------
	
	public Lvl lvl;
	
	/// <summary>
	/// Set only in the Level_01 case, from the same Goal_01 flag as achievement01; for other levels
	/// it keeps its serialized value.
	/// </summary>
	public bool tuteComplete;
	public bool complete;
	public bool unlocked;
	public bool achievement01;
	public bool achievement02;
	public bool achievement03;
	/// <summary>
	/// Held as text because it is only ever appended to the best-score label.
	/// </summary>
	public string bestScore;
	
	/// <summary>
	/// Shown only when complete is true and menuState is one of the Lvl..Pre states.
	/// </summary>
	public GameObject mainGoalObj;
	
	/// <summary>
	/// These three are shown on the level-pre screens, while the menu* set below is shown in
	/// EpSelect.
	/// </summary>
	public GameObject achievement01Obj;
	public GameObject achievement02Obj;
	public GameObject achievement03Obj;
	
	public GameObject menuAchievement01Obj;
	public GameObject menuAchievement02Obj;
	public GameObject menuAchievement03Obj;
	
	public TextMesh bestScoreText;
	public s_Button button;
	
	//---------------------------------------------------------
	//  M E T H O D S
	//---------------------------------------------------------
	
	void Start () {
		LoadSaveData();
	}
	
	/// <summary>
	/// Picks the save-data fields that match lvl. A Lvl value with no case here changes no field,
	/// but LoadLevelData still runs and draws from the values already held. Example: with lvl =
	/// Level_03 and lvl_03_BestScore = 1500, bestScore becomes "1500".
	/// </summary>
	public void LoadSaveData () {
		// set values based on the state of that level in the save data
		
		switch (lvl) {
			case Lvl.Level_01:
				tuteComplete = s_gen_saveData.lvl_01_Goal_01;
				complete = s_gen_saveData.lvl_01_Complete;
				unlocked = s_gen_saveData.lvl_01_Unlocked;
				achievement01 = s_gen_saveData.lvl_01_Goal_01;
				achievement02 = s_gen_saveData.lvl_01_Goal_02;
				achievement03 = s_gen_saveData.lvl_01_Goal_03;
				bestScore = s_gen_saveData.lvl_01_BestScore.ToString();
				break;
			
			case Lvl.Level_02:
				complete = s_gen_saveData.lvl_02_Complete;
				unlocked = s_gen_saveData.lvl_02_Unlocked;
				achievement01 = s_gen_saveData.lvl_02_Goal_01;
				achievement02 = s_gen_saveData.lvl_02_Goal_02;
				achievement03 = s_gen_saveData.lvl_02_Goal_03;
				bestScore = s_gen_saveData.lvl_02_BestScore.ToString();
				break;
			
			case Lvl.Level_03:
				complete = s_gen_saveData.lvl_03_Complete;
				unlocked = s_gen_saveData.lvl_03_Unlocked;
				achievement01 = s_gen_saveData.lvl_03_Goal_01;
				achievement02 = s_gen_saveData.lvl_03_Goal_02;
				achievement03 = s_gen_saveData.lvl_03_Goal_03;
				bestScore = s_gen_saveData.lvl_03_BestScore.ToString();
				break;
			
			case Lvl.Level_04:
				complete = s_gen_saveData.lvl_04_Complete;
				unlocked = s_gen_saveData.lvl_04_Unlocked;
				achievement01 = s_gen_saveData.lvl_04_Goal_01;
				achievement02 = s_gen_saveData.lvl_04_Goal_02;
				achievement03 = s_gen_saveData.lvl_04_Goal_03;
				bestScore = s_gen_saveData.lvl_04_BestScore.ToString();
				break;
			
			case Lvl.Level_05:
				complete = s_gen_saveData.lvl_05_Complete;
				unlocked = s_gen_saveData.lvl_05_Unlocked;
				achievement01 = s_gen_saveData.lvl_05_Goal_01;
				achievement02 = s_gen_saveData.lvl_05_Goal_02;
				achievement03 = s_gen_saveData.lvl_05_Goal_03;
				bestScore = s_gen_saveData.lvl_05_BestScore.ToString();
				break;
			
			case Lvl.Level_06:
				complete = s_gen_saveData.lvl_06_Complete;
				unlocked = s_gen_saveData.lvl_06_Unlocked;
				achievement01 = s_gen_saveData.lvl_06_Goal_01;
				achievement02 = s_gen_saveData.lvl_06_Goal_02;
				achievement03 = s_gen_saveData.lvl_06_Goal_03;
				bestScore = s_gen_saveData.lvl_06_BestScore.ToString();
				break;
			
			case Lvl.Level_07:
				complete = s_gen_saveData.lvl_07_Complete;
				unlocked = s_gen_saveData.lvl_07_Unlocked;
				achievement01 = s_gen_saveData.lvl_07_Goal_01;
				achievement02 = s_gen_saveData.lvl_07_Goal_02;
				achievement03 = s_gen_saveData.lvl_07_Goal_03;
				bestScore = s_gen_saveData.lvl_07_BestScore.ToString();
				break;
			
			case Lvl.Level_08:
				complete = s_gen_saveData.lvl_08_Complete;
				unlocked = s_gen_saveData.lvl_08_Unlocked;
				achievement01 = s_gen_saveData.lvl_08_Goal_01;
				achievement02 = s_gen_saveData.lvl_08_Goal_02;
				achievement03 = s_gen_saveData.lvl_08_Goal_03;
				bestScore = s_gen_saveData.lvl_08_BestScore.ToString();
				break;
		}
		
		// Runs after every reload so the button and markers match the values just read.
		LoadLevelData();
	}
	
	/// <summary>
	/// A true flag turns markers on only when menuState falls into a matching group; otherwise it
	/// leaves their active state as it was, and only a false flag hides them. Example: with
	/// achievement01 true and menuState EpSelect, menuAchievement01Obj is shown and
	/// achievement01Obj is left untouched.
	/// </summary>
	public void LoadLevelData () {
		
		//--- L O C K E D   S T A T E
		if (unlocked) {
			// isLocked is always the inverse of unlocked.
			button.isLocked = false;
		} else {
			button.isLocked = true;
		}
		
		//--- M A I N   G O A L
		if (complete) {
			
			// mainGoalObj has no menu counterpart, so outside the Lvl..Pre states a completed
			// level leaves it in its previous state.
			if (s_menu_introManager.menuState == MenuState.Lvl01Pre||
				s_menu_introManager.menuState == MenuState.Lvl02Pre||
				s_menu_introManager.menuState == MenuState.Lvl03Pre||
				s_menu_introManager.menuState == MenuState.Lvl04Pre||
				s_menu_introManager.menuState == MenuState.Lvl05Pre||
				s_menu_introManager.menuState == MenuState.Lvl06Pre||
				s_menu_introManager.menuState == MenuState.Lvl07Pre||
				s_menu_introManager.menuState == MenuState.Lvl08Pre
				) {
				mainGoalObj.SetActiveRecursively(true);
			}
		} else {
			// Hides the marker whatever the menu state is.
			mainGoalObj.SetActiveRecursively(false);
		}
			
		//--- A C H I E V E M E N T   1
		if (achievement01) {
			if (s_menu_introManager.menuState == MenuState.Lvl01Pre||
				s_menu_introManager.menuState == MenuState.Lvl02Pre||
				s_menu_introManager.menuState == MenuState.Lvl03Pre||
				s_menu_introManager.menuState == MenuState.Lvl04Pre||
				s_menu_introManager.menuState == MenuState.Lvl05Pre||
				s_menu_introManager.menuState == MenuState.Lvl06Pre||
				s_menu_introManager.menuState == MenuState.Lvl07Pre||
				s_menu_introManager.menuState == MenuState.Lvl08Pre
				) {
				achievement01Obj.SetActiveRecursively(true);
			}
			// Checked separately from the level-pre test, because EpSelect is not one of the
			// Lvl..Pre states.
			if (s_menu_introManager.menuState == MenuState.EpSelect) {
				menuAchievement01Obj.SetActiveRecursively(true);
			}
		} else {
			// Both variants are hidden so that a cleared flag removes the marker from both
			// screens.
			achievement01Obj.SetActiveRecursively(false);
			menuAchievement01Obj.SetActiveRecursively(false);
		}
		
		//--- A C H I E V E M E N T   2
		if (achievement02) {
			if (s_menu_introManager.menuState == MenuState.Lvl01Pre||
				s_menu_introManager.menuState == MenuState.Lvl02Pre||
				s_menu_introManager.menuState == MenuState.Lvl03Pre||
				s_menu_introManager.menuState == MenuState.Lvl04Pre||
				s_menu_introManager.menuState == MenuState.Lvl05Pre||
				s_menu_introManager.menuState == MenuState.Lvl06Pre||
				s_menu_introManager.menuState == MenuState.Lvl07Pre||
				s_menu_introManager.menuState == MenuState.Lvl08Pre
				) { 
				achievement02Obj.SetActiveRecursively(true);
			}
			if (s_menu_introManager.menuState == MenuState.EpSelect) {
				menuAchievement02Obj.SetActiveRecursively(true);
			}
		} else {
			achievement02Obj.SetActiveRecursively(false);
			menuAchievement02Obj.SetActiveRecursively(false);
		}
		
		//--- A C H I E V E M E N T   3
		if (achievement03) {
			if (s_menu_introManager.menuState == MenuState.Lvl01Pre||
				s_menu_introManager.menuState == MenuState.Lvl02Pre||
				s_menu_introManager.menuState == MenuState.Lvl03Pre||
				s_menu_introManager.menuState == MenuState.Lvl04Pre||
				s_menu_introManager.menuState == MenuState.Lvl05Pre||
				s_menu_introManager.menuState == MenuState.Lvl06Pre||
				s_menu_introManager.menuState == MenuState.Lvl07Pre||
				s_menu_introManager.menuState == MenuState.Lvl08Pre
				) {
				achievement03Obj.SetActiveRecursively(true);
			}
			if (s_menu_introManager.menuState == MenuState.EpSelect) {
				menuAchievement03Obj.SetActiveRecursively(true);
			}
		} else {
			achievement03Obj.SetActiveRecursively(false);
			menuAchievement03Obj.SetActiveRecursively(false);
		}
		
		//--- B E S T   S C O R E
		bestScoreText.text = "Best Score : $" + bestScore;
	}
}
