/*
 * Runs the title menu as a state machine keyed on the static menuState. ChangeMenu stops every
 * coroutine on this component, hides all screen groups, then starts the routine or shows the
 * panels for the current state. The intro plays static, standby and static, then moves to
 * MainMenu; a click can skip straight there. LoadMainMenu reveals the title and buttons, starts
 * the spotlight sway and has CheckMainMenu choose the continue or new-game button from save flags.
 * The public Start methods are button entry points whose transitions hide screen swaps behind a
 * timed static overlay.
 */
using UnityEngine;
using System.Collections;


public class s_menu_introManager : MonoBehaviour {
		
	// Store State
	
	public static MenuState menuState = MenuState.Intro;
	
	// Scene Objects
	
	public GameObject introGroup;
	public GameObject staticScreen;
	public GameObject standbyScreen;
	public GameObject blackBackdropScreen;
	public GameObject mainMenuObjects;
	public GameObject textThe;
	public GameObject textShow;
	public GameObject textLate;
	public s_Button continueButton;
	public s_Button newGameButton;
	
	// Image Refs
	
	public GameObject count1;
	public GameObject count2;
	public GameObject count3;
	public GameObject count4;
	public GameObject count5;
	public GameObject count6;
	public GameObject count7;
	public GameObject count8;
	
	// Spotlights
	
	public Transform spotlight1;
	public Transform spotlight2;
	public Transform spotlight3;
	/// <summary>
	/// Spotlight sway settings: frequency multiplies Time.time inside a sine, and amplitude scales
	/// its output in world units on x and z.
	/// </summary>
	public float xFrequency;
	public float xAmplitude;
	public float zFrequency;
	public float zAmplitude;
	
	// Dave Peek Anims
	
	public Transform davePeekObject;
	public GameObject withDaveTextObject;
	public Transform davePeekInPosition;
	public Transform davePeekOutPosition;
	
	// Player Select Objects
	
	public GameObject episodeSelectObjects;
	public GameObject episodeSelectButton;
	public GameObject settingsButton;
	public GameObject settingsObjects;
	public GameObject lvlPreShowObjects;
	public GameObject lvl01;
	public GameObject lvl02;
	public GameObject lvl03;
	public GameObject lvl04;
	public GameObject lvl05;
	public GameObject lvl06;
	public GameObject lvl07;
	public GameObject lvl08;
	public GameObject credits;
	
	// Tute Cells
	
	public s_Button tute01;
	public s_Button tute02;
	public s_Button tute03;
	public s_Button tute04;
	public s_Button tute05;
	public s_Button tute06;
	public s_Button tute07;
	public s_Button tute08;
	
	// Tute Goal Objs
	
	public GameObject tute01Goal;
	public GameObject tute02Goal;
	public GameObject tute03Goal;
	public GameObject tute04Goal;
	public GameObject tute05Goal;
	public GameObject tute06Goal;
	public GameObject tute07Goal;
	public GameObject tute08Goal;
	
	
	// Audio
	
	public AudioClip staticAudio;
	public AudioClip standbyAudio;
	public AudioClip fullIntroAudio;
	public AudioClip introMusicAudio;
	public AudioClip backstageAudio;
	
	public AudioClip titleThudLowAudio;
	public AudioClip titleScreamAudio;
	
	public AudioSource guiSource;
	public AudioSource musicSource;
	
	// Intro Vars
	
	public float firstStaticLength;
	/// <summary>
	/// Seconds for each phase of the intro; menuChangeStaticLength is the static overlay used
	/// during later screen changes.
	/// </summary>
	public float standbyLength;
	public float secondStaticLength;
	public float menuChangeStaticLength;
	public float theLateShowDelay;
	public float buttonsDelay;
	
	// Hide
	
	private Vector3 continueButtonOriginScale;
	/// <summary>
	/// Both origin scales are taken before any pulse runs, so MenuFeedback can restore the true
	/// size after a pulse was cut off mid-swing.
	/// </summary>
	private Vector3 newGameButtonOriginScale;
	
	/// <summary>
	/// False until the first full reveal in LoadMainMenu. After that, MainMenu takes the quick
	/// restore path, and Update no longer treats a click as an intro skip.
	/// </summary>
	private bool isMenuLoaded;
	
	// Dave
	
	public float aniLerpSpeed;	
	public float daveInPause;
	public float daveOutPause;

	void Start () {
		continueButtonOriginScale =  continueButton.transform.localScale;
		newGameButtonOriginScale =  newGameButton.transform.localScale;
		// Tutorial locks are refreshed from save data first; menuState is reset because, being
		// static, it keeps any earlier value.
		CheckTuteData();
		menuState = MenuState.Intro;
		ChangeMenu();
	}
	
	void Update () {
		// Skips only while the intro is still playing. StopAllCoroutines ends the intro before its
		// own timed switch, and guiSource.Stop cuts the static sound, which ChangeMenu leaves
		// playing.
		if(Input.GetMouseButtonDown(0) &&!isMenuLoaded && menuState == MenuState.Intro) {
			StopAllCoroutines();
			guiSource.Stop();
			menuState = MenuState.MainMenu;
			ChangeMenu();
		}
	}
	
	#region Main Menu
	
	/// <summary>
	/// Runs firstStaticLength + standbyLength + secondStaticLength in total, for example 1 + 2 + 1
	/// = 4 seconds, before switching to MainMenu; each phase swaps the visible screen and restarts
	/// guiSource with its clip.
	/// </summary>
	IEnumerator Intro(){
		blackBackdropScreen.SetActiveRecursively(true);
		staticScreen.SetActiveRecursively(true);
		standbyScreen.SetActiveRecursively(false);
		isMenuLoaded = false;
		
		guiSource.clip = staticAudio;
		guiSource.Play();
		yield return new WaitForSeconds(firstStaticLength);
		staticScreen.SetActiveRecursively(false);
		standbyScreen.SetActiveRecursively(true);
		guiSource.clip = standbyAudio;
		guiSource.Play();
		yield return new WaitForSeconds(standbyLength);
		staticScreen.SetActiveRecursively(true);
		standbyScreen.SetActiveRecursively(false);
		guiSource.clip = staticAudio;
		guiSource.Play();
		yield return new WaitForSeconds(secondStaticLength);
		guiSource.Stop();
		blackBackdropScreen.SetActiveRecursively(false);
		
		menuState = MenuState.MainMenu;
		ChangeMenu();
	}
	/// <summary>
	/// Pulses obj's scale until StopAllCoroutines. Both buttons are reset first, so the captured
	/// start scale is the true size. Since t depends only on Time.time, repeated pulses on one
	/// button write the same value each frame.
	/// </summary>
	IEnumerator MenuFeedback (GameObject obj) {
		continueButton.transform.localScale = continueButtonOriginScale;
		newGameButton.transform.localScale = newGameButtonOriginScale;
		GameObject objToLerp = obj;
		Vector3 objStartScale = objToLerp.transform.localScale;
	    Vector3 objTargetScale = objStartScale * 1.1f;
		
		while(true){
	        // t runs 0 to 1 as sin(3·time) runs -1 to 1, so the scale swings between 1.0 and 1.1
	        // times the start with a period of about 2.1 seconds.
	        float t = (Mathf.Sin(Time.time * 3) + 1) /2;
	        Vector3 objNewScale = Vector3.Lerp(objStartScale, objTargetScale, t);
	        objToLerp.transform.localScale = objNewScale;
	        yield return null;
	    }
	 
	}
	
	/// <summary>
	/// Each completion check below overrides the button type set before it, so the last true flag
	/// wins. With tutorials 1 and 8 and levels 1 to 3 done, the button opens PreLevel4 and counters
	/// 1 to 3 show. A false flag leaves its counter unchanged.
	/// </summary>
	void CheckMainMenu () {
		newGameButton.gameObject.SetActiveRecursively(false);
		continueButton.gameObject.SetActiveRecursively(false);
		
		if(s_gen_saveData.lvl_01_TuteComplete){
			continueButton.gameObject.active = true;
			StartCoroutine(MenuFeedback(continueButton.gameObject));
			continueButton.buttonType = ButtonType.MenuTutorial;
			// Finishing tutorial 8 also sets the level 1 unlock flag in save data.
			if(s_gen_saveData.lvl_08_TuteComplete){
					continueButton.gameObject.active = true;
					continueButton.buttonType = ButtonType.PreLevel1;
					s_gen_saveData.lvl_01_Unlocked = true;
					StartCoroutine(MenuFeedback(continueButton.gameObject));
			}
			if(s_gen_saveData.lvl_01_Complete){
					continueButton.gameObject.active = true;
					continueButton.buttonType = ButtonType.PreLevel2;
					count1.SetActiveRecursively(true);
					StartCoroutine(MenuFeedback(continueButton.gameObject));
			}
			if(s_gen_saveData.lvl_02_Complete){
					continueButton.gameObject.active = true;
					continueButton.buttonType = ButtonType.PreLevel3;
					count2.SetActiveRecursively(true);
					StartCoroutine(MenuFeedback(continueButton.gameObject));
			}
			if(s_gen_saveData.lvl_03_Complete){
					continueButton.gameObject.active = true;
					continueButton.buttonType = ButtonType.PreLevel4;
					count3.SetActiveRecursively(true);
					StartCoroutine(MenuFeedback(continueButton.gameObject));
			}
			if(s_gen_saveData.lvl_04_Complete){
					continueButton.gameObject.active = true;
					continueButton.buttonType = ButtonType.PreLevel5;
					count4.SetActiveRecursively(true);
					StartCoroutine(MenuFeedback(continueButton.gameObject));
			}
			if(s_gen_saveData.lvl_05_Complete){
					continueButton.gameObject.active = true;
					continueButton.buttonType = ButtonType.PreLevel6;
					count5.SetActiveRecursively(true);
					StartCoroutine(MenuFeedback(continueButton.gameObject));
			}
			if(s_gen_saveData.lvl_06_Complete){
					continueButton.gameObject.active = true;
					continueButton.buttonType = ButtonType.PreLevel7;
					count6.SetActiveRecursively(true);
					StartCoroutine(MenuFeedback(continueButton.gameObject));
			}
			if(s_gen_saveData.lvl_07_Complete){
					continueButton.gameObject.active = true;
					continueButton.buttonType = ButtonType.PreLevel8;
					count7.SetActiveRecursively(true);
					StartCoroutine(MenuFeedback(continueButton.gameObject));
			}
			// Level 8 completion keeps PreLevel8, so with every level done the button still opens
			// level 8.
			if(s_gen_saveData.lvl_08_Complete){
					continueButton.gameObject.active = true;
					continueButton.buttonType = ButtonType.PreLevel8;
					count8.SetActiveRecursively(true);
					StartCoroutine(MenuFeedback(continueButton.gameObject));
			}

		}else{
			// Without tutorial 1 done, only the new-game button is shown and pulsed.
			newGameButton.gameObject.active = true;
			StartCoroutine(MenuFeedback(newGameButton.gameObject));
		}
		
		
	}
	
	/// <summary>
	/// After the first full reveal, returning here restores music, spotlights and buttons at once.
	/// The first time, the title text appears after theLateShowDelay and the menu buttons after a
	/// further buttonsDelay; for example, 2 and 1.5 bring the buttons up at 3.5 seconds.
	/// </summary>
	IEnumerator LoadMainMenu(){
		if(isMenuLoaded){
			//Quick Restore For Back
			musicSource.clip = introMusicAudio;
			musicSource.Play();
			StartCoroutine(RunSpotlights());
			newGameButton.gameObject.SetActiveRecursively(false);
			continueButton.gameObject.SetActiveRecursively(false);
			CheckMainMenu();
		}else{
			musicSource.clip = fullIntroAudio;
			musicSource.Play();
			isMenuLoaded = true;
			introGroup.SetActiveRecursively(false);
			staticScreen.SetActiveRecursively(false);
			standbyScreen.SetActiveRecursively(false);
			newGameButton.gameObject.SetActiveRecursively(false);
			continueButton.gameObject.SetActiveRecursively(false);
			yield return new WaitForSeconds(theLateShowDelay);
			textLate.SetActiveRecursively(true);
			yield return new WaitForSeconds(buttonsDelay);
			episodeSelectButton.SetActiveRecursively(true);
			settingsButton.SetActiveRecursively(true);
			StartCoroutine(RunSpotlights());
			CheckMainMenu();
		}
	}
	
	/// <summary>
	/// Moves the spotlights every frame until stopped, keeping each y. Spotlight 2 mirrors
	/// spotlight 1, and spotlight 3 adds a slower wave to spotlight 1's offset. With xFrequency 1
	/// and xAmplitude 2 at Time.time π/2, x1 = 2, x2 = -2 and x3 ≈ -1.90 + 2 = 0.10.
	/// </summary>
	IEnumerator RunSpotlights(){
		spotlight1.gameObject.SetActiveRecursively(true);
		spotlight2.gameObject.SetActiveRecursively(true);
		spotlight3.gameObject.SetActiveRecursively(true);
		
		while(true){
			
			Vector3 newSpotPosition1 = spotlight1.position;
			Vector3 newSpotPosition2 = spotlight2.position;
			Vector3 newSpotPosition3 = spotlight3.position;
			
			float r = Mathf.Sin(Time.time * Random.Range(1f, 1.1f));				//common elements
			float x1 = Mathf.Sin(Time.time * xFrequency) * xAmplitude;
			float x2 = Mathf.Sin(Time.time * xFrequency) * -xAmplitude;
			float x3 = Mathf.Sin(Time.time * (xFrequency / 1.25f)) * -xAmplitude;
			float z1 = Mathf.Sin(Time.time * zFrequency) * zAmplitude;
			float z2 = Mathf.Sin(Time.time * zFrequency) * -zAmplitude;
			float z3 = Mathf.Sin(Time.time * (zFrequency / 1.5f)) * zAmplitude;
			newSpotPosition1.x = x1;
			newSpotPosition2.x = x2;
			newSpotPosition3.x = x3 + x1;
			newSpotPosition1.z = z1;
			newSpotPosition2.z = z2;
			newSpotPosition3.z = z3 + z1;
			spotlight1.position = newSpotPosition1;
			spotlight2.position = newSpotPosition2;
			spotlight3.position = newSpotPosition3;
			yield return null;
		}
	}
	
	/// <summary>
	/// Slides the peek object in over about 1/aniLerpSpeed seconds, shows the text for daveInPause,
	/// slides it out, waits daveOutPause and then restarts itself, so only StopAllCoroutines ends
	/// the loop. Vector3.Lerp clamps t, so the final step lands exactly on the target.
	/// </summary>
	IEnumerator DavePeek(){
		float t = 0;
		while(t < 1){
			t += Time.deltaTime * aniLerpSpeed;
			davePeekObject.position = Vector3.Lerp (davePeekOutPosition.position, davePeekInPosition.position, t);
			yield return null;
		}

		withDaveTextObject.SetActiveRecursively(true);
		yield return new WaitForSeconds (daveInPause);
		withDaveTextObject.SetActiveRecursively(false);
		
		t = 0;
		while(t < 1){
			t += Time.deltaTime * aniLerpSpeed;
			davePeekObject.position = Vector3.Lerp (davePeekInPosition.position, davePeekOutPosition.position, t);
			yield return null;
		}

		
		yield return new WaitForSeconds (daveOutPause);
		StartCoroutine(DavePeek());
	}
	
	#endregion
	
	#region Level Select 
	
	/// <summary>
	/// ChangeMenu stops all coroutines and the Loading case starts nothing, so LoadEpisodeSelect
	/// must be started after it or it would be cancelled at once.
	/// </summary>
	public void StartLoadEpisodeSelect(){
		menuState = MenuState.Loading;
		ChangeMenu();
		StartCoroutine(LoadEpisodeSelect());
	}
	
	/// <summary>
	/// Bypasses ChangeMenu, so spotlights and pulses keep running until LoadSettings stops them;
	/// StartReloadMainMenu likewise bypasses it.
	/// </summary>
	public void StartLoadSettings(){
		StartCoroutine(LoadSettings());
	}
	
	public void StartReloadMainMenu(){
		StartCoroutine(ReloadMainMenu());
	}
	
	/// <summary>
	/// Each finished tutorial shows its goal marker and unlocks the next cell, and an unfinished
	/// one hides its marker and locks the next. Tutorial 8 instead writes the level 1 unlock flag,
	/// true or false, into save data, so this can also relock level 1.
	/// </summary>
	public void CheckTuteData(){
		if(s_gen_saveData.lvl_01_TuteComplete){
			tute01Goal.active = true;
			tute02.isLocked = false;
		}else{
			tute01Goal.active = false;
			tute02.isLocked = true;
		}
		if(s_gen_saveData.lvl_02_TuteComplete){
			tute02Goal.active = true;
			tute03.isLocked = false;
		}else{
			tute02Goal.active = false;
			tute03.isLocked = true;
		}
		if(s_gen_saveData.lvl_03_TuteComplete){
			tute03Goal.active = true;
			tute04.isLocked = false;
		}else{
			tute03Goal.active = false;
			tute04.isLocked = true;
		}
		if(s_gen_saveData.lvl_04_TuteComplete){
			tute04Goal.active = true;
			tute05.isLocked = false;
		}else{
			tute04Goal.active = false;
			tute05.isLocked = true;
		}
		if(s_gen_saveData.lvl_05_TuteComplete){
			tute05Goal.active = true;
			tute06.isLocked = false;
		}else{
			tute05Goal.active = false;
			tute06.isLocked = true;
		}
		if(s_gen_saveData.lvl_06_TuteComplete){
			tute06Goal.active = true;
			tute07.isLocked = false;
		}else{
			tute06Goal.active = false;
			tute07.isLocked = true;
		}
		if(s_gen_saveData.lvl_07_TuteComplete){
			tute07Goal.active = true;
			tute08.isLocked = false;
		}else{
			tute07Goal.active = false;
			tute08.isLocked = true;
		}
		if(s_gen_saveData.lvl_08_TuteComplete){
			tute08Goal.active = true;
			s_gen_saveData.lvl_01_Unlocked = true;
		}else{
			tute08Goal.active = false;
			s_gen_saveData.lvl_01_Unlocked = false;
		}
	}
	
	/// <summary>
	/// ChangeMenu(EpSelect) starts LoadingStatic, which turns static back on; the lines after it
	/// turn it off at once. The final StopAllCoroutines then ends that routine along with the
	/// spotlight and pulse loops.
	/// </summary>
	IEnumerator LoadEpisodeSelect(){
		staticScreen.SetActiveRecursively(true);
		guiSource.clip = staticAudio;
		guiSource.Play();
		mainMenuObjects.SetActiveRecursively(false);
		yield return new WaitForSeconds(menuChangeStaticLength);
		menuState = MenuState.EpSelect;
		ChangeMenu();

		staticScreen.SetActiveRecursively(false);
		guiSource.Stop();
		
		musicSource.Stop();
		musicSource.clip = backstageAudio;
		musicSource.Play();
		spotlight1.gameObject.SetActiveRecursively(false);
		spotlight2.gameObject.SetActiveRecursively(false);
		spotlight3.gameObject.SetActiveRecursively(false);
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Same transition as LoadEpisodeSelect, but it shows settingsObjects directly and leaves
	/// menuState unchanged.
	/// </summary>
	IEnumerator LoadSettings(){
		staticScreen.SetActiveRecursively(true);
		guiSource.clip = staticAudio;
		guiSource.Play();
		mainMenuObjects.SetActiveRecursively(false);
		yield return new WaitForSeconds(menuChangeStaticLength);
		settingsObjects.SetActiveRecursively(true);
		staticScreen.SetActiveRecursively(false);
		guiSource.Stop();
		
		musicSource.Stop();
		musicSource.clip = backstageAudio;
		musicSource.Play();
		spotlight1.gameObject.SetActiveRecursively(false);
		spotlight2.gameObject.SetActiveRecursively(false);
		spotlight3.gameObject.SetActiveRecursively(false);
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Other screens are hidden before the wait so the swap happens under static; afterwards the
	/// title, menu buttons and the continue or new-game choice are restored.
	/// </summary>
	IEnumerator ReloadMainMenu(){
		staticScreen.SetActiveRecursively(true);
		guiSource.clip = staticAudio;
		guiSource.Play();
		withDaveTextObject.SetActiveRecursively(false);
		episodeSelectObjects.SetActiveRecursively(false);
		settingsObjects.SetActiveRecursively(false);
		credits.SetActiveRecursively(false);
		
		yield return new WaitForSeconds(menuChangeStaticLength);
				
		newGameButton.gameObject.SetActiveRecursively(false);
		continueButton.gameObject.SetActiveRecursively(false);
		
		textThe.SetActiveRecursively(true);
		episodeSelectButton.SetActiveRecursively(true);
		settingsButton.SetActiveRecursively(true);
		CheckMainMenu();
		
		staticScreen.SetActiveRecursively(false);
		musicSource.clip = introMusicAudio;
		// Pitch is set back to normal so any earlier change does not carry into the title music.
		musicSource.pitch = 1f;
		musicSource.Play();
		guiSource.Stop();
		StartCoroutine(RunSpotlights());
		
	}
	
	/// <summary>
	/// Static overlay with sound for menuChangeStaticLength seconds, covering panel swaps that
	/// ChangeMenu makes immediately.
	/// </summary>
	IEnumerator LoadingStatic(){
		staticScreen.SetActiveRecursively(true);
		guiSource.clip = staticAudio;
		guiSource.Play();
		yield return new WaitForSeconds(menuChangeStaticLength);
		staticScreen.SetActiveRecursively(false);
		guiSource.Stop();
	}
	
	#endregion
	
	#region State Machine 
	
	/// <summary>
	/// Every routine on this component ends here, including the calling coroutine, which still
	/// finishes its current step. Each state then starts from a blank screen and shows only its own
	/// objects.
	/// </summary>
	public void ChangeMenu(){
		StopAllCoroutines();
		introGroup.SetActiveRecursively(false);
		mainMenuObjects.SetActiveRecursively(false);
		episodeSelectObjects.SetActiveRecursively(false);
		lvlPreShowObjects.SetActiveRecursively(false);
		settingsObjects.SetActiveRecursively(false);
		credits.SetActiveRecursively(false);
		
		switch(menuState){
		
		case MenuState.Intro:
			StartCoroutine(Intro());
			break;
		
		case MenuState.Loading:
			break;
		
		case MenuState.MainMenu:
			StartCoroutine(LoadMainMenu());
			break;
		
		// Every episode panel reloads its save data, and tutorial locks are refreshed.
		case MenuState.EpSelect:
			StartCoroutine(LoadingStatic());
			musicSource.clip = backstageAudio;
			musicSource.Play();
			spotlight1.gameObject.SetActiveRecursively(false);
			spotlight2.gameObject.SetActiveRecursively(false);
			spotlight3.gameObject.SetActiveRecursively(false);
			episodeSelectObjects.SetActiveRecursively(true);
			lvl01.GetComponent<s_menu_EpselectManager>().LoadSaveData();
			lvl02.GetComponent<s_menu_EpselectManager>().LoadSaveData();
			lvl03.GetComponent<s_menu_EpselectManager>().LoadSaveData();
			lvl04.GetComponent<s_menu_EpselectManager>().LoadSaveData();
			lvl05.GetComponent<s_menu_EpselectManager>().LoadSaveData();
			lvl06.GetComponent<s_menu_EpselectManager>().LoadSaveData();
			lvl07.GetComponent<s_menu_EpselectManager>().LoadSaveData();
			lvl08.GetComponent<s_menu_EpselectManager>().LoadSaveData();
			CheckTuteData();
			break;
		
		// Each preview state shows its level panel under static and has it load its level data.
		case MenuState.Lvl01Pre:
			StartCoroutine(LoadingStatic());
			lvl01.SetActiveRecursively(true);
			lvl01.GetComponent<s_menu_EpselectManager>().LoadLevelData();
			break;
		
		case MenuState.Lvl02Pre:
			StartCoroutine(LoadingStatic());
			lvl02.SetActiveRecursively(true);
			lvl02.GetComponent<s_menu_EpselectManager>().LoadLevelData();
			break;
		
		case MenuState.Lvl03Pre:
			StartCoroutine(LoadingStatic());
			lvl03.SetActiveRecursively(true);
			lvl03.GetComponent<s_menu_EpselectManager>().LoadLevelData();
			break;
		
		case MenuState.Lvl04Pre:
			StartCoroutine(LoadingStatic());
			lvl04.SetActiveRecursively(true);
			lvl04.GetComponent<s_menu_EpselectManager>().LoadLevelData();
			break;
		
		case MenuState.Lvl05Pre:
			StartCoroutine(LoadingStatic());
			lvl05.SetActiveRecursively(true);
			lvl05.GetComponent<s_menu_EpselectManager>().LoadLevelData();
			break;
		
		case MenuState.Lvl06Pre:
			StartCoroutine(LoadingStatic());
			lvl06.SetActiveRecursively(true);
			lvl06.GetComponent<s_menu_EpselectManager>().LoadLevelData();
			break;
		
		case MenuState.Lvl07Pre:
			StartCoroutine(LoadingStatic());
			lvl07.SetActiveRecursively(true);
			lvl07.GetComponent<s_menu_EpselectManager>().LoadLevelData();
			break;
		
		case MenuState.Lvl08Pre:
			StartCoroutine(LoadingStatic());
			lvl08.SetActiveRecursively(true);
			lvl08.GetComponent<s_menu_EpselectManager>().LoadLevelData();
			break;
		
		// DontRequireReceiver lets the message pass silently if nothing on credits handles
		// RollCredits.
		case MenuState.Credits:
			StartCoroutine(LoadingStatic());
			credits.SetActiveRecursively(true);
			credits.SendMessage("RollCredits", SendMessageOptions.DontRequireReceiver);
			break;
		
		case MenuState.ReloadMainMenu:
			StartCoroutine(ReloadMainMenu());
			break;
		
		}
		
	}
	
	/// <summary>
	/// Shows the panel for 1 to 8 without hiding others or changing state; any other value does
	/// nothing.
	/// </summary>
	public void PreShow(int lvl){
		if(lvl == 1){
			lvl01.SetActiveRecursively(true);
		}
		if(lvl == 2){
			lvl02.SetActiveRecursively(true);
		}
		if(lvl == 3){
			lvl03.SetActiveRecursively(true);
		}
		if(lvl == 4){
			lvl04.SetActiveRecursively(true);
		}
		if(lvl == 5){
			lvl05.SetActiveRecursively(true);
		}
		if(lvl == 6){
			lvl06.SetActiveRecursively(true);
		}
		if(lvl == 7){
			lvl07.SetActiveRecursively(true);
		}
		if(lvl == 8){
			lvl08.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Shows the level 1 panel after static hides the episode list; the closing StopAllCoroutines
	/// also ends any spotlight or pulse loop. PreLevel02 does the same for level 2.
	/// </summary>
	IEnumerator PreLevel01(){
		staticScreen.SetActiveRecursively(true);
		guiSource.clip = staticAudio;
		guiSource.Play();
		episodeSelectObjects.SetActiveRecursively(false);
		yield return new WaitForSeconds(menuChangeStaticLength);
		lvl01.SetActiveRecursively(true);
		staticScreen.SetActiveRecursively(false);
		guiSource.Stop();
		StopAllCoroutines();
	}
	
	IEnumerator PreLevel02(){
		staticScreen.SetActiveRecursively(true);
		guiSource.clip = staticAudio;
		guiSource.Play();
		episodeSelectObjects.SetActiveRecursively(false);
		yield return new WaitForSeconds(menuChangeStaticLength);
		lvl02.SetActiveRecursively(true);
		staticScreen.SetActiveRecursively(false);
		guiSource.Stop();
		StopAllCoroutines();
	}
	
	#endregion
	
}
