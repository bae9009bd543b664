/*
 * Runs a scripted in-episode tutorial as a numbered stage machine: each call to Proceed adds one
 * to tuteStage, and UpdateTutorial then sets Dave's dialogue, the tap and blocking layers and the
 * buttons for that stage. A stage moves on through a public Proceed call, a delayed Invoke when
 * showtime begins, a timed coroutine, or a coroutine that polls the scene for the weapon kit clone
 * appearing and then disappearing. Update also pins the camera to the contestants during a pan.
 * Once the gate reports the contestant dead, Update starts ZoomTo, which pans, zooms and waits for
 * a click before EndEpisode fades to black. TimeUp runs a similar ending at reduced time scale.
 * EndEpisode loads the Game level with this object kept alive so that it can switch the menu to
 * episode select and then destroy itself.
 */
using UnityEngine;
using System.Collections;

public class s_ep6_tuteManager : MonoBehaviour {
	
	public s_gen_daveManager dave;
	
	public GameObject tapToProceedLayer; // this is used so the player can proceed step by step
	public GameObject blockingLayer; // this is used so the player can only choose which button i want them to
	public GameObject fadeToBlackLayer;  // we need this for end zoom.
	
	public bool isRunTute;	// if this was true then RUN TUTE sensitive objects would run
	
	/// <summary>
	/// Starts at 0, which is the text InitialiseTutorial shows. UpdateTutorial acts only on values
	/// 1 to 16, so any other value changes nothing on screen.
	/// </summary>
	private int tuteStage;
	
	public s_Button medkitButton;
	public s_Button firearmsButton;
	public s_Button undoButton;
	
	/// <summary>
	/// Makes sure the delayed Proceed is scheduled once, although isShowtime stays true on every
	/// later frame.
	/// </summary>
	private bool isShowtimeStarted; // used to start the tute when showtime starts

	private bool isFocusContestants; //this is used for a showtime pan
		public Transform gameCamera;
		public Transform contestants;

	private bool firearmsPlaced;
		public GameObject placedFirearms;
		
	public GameObject firearmsFlash;  // used your fancy little animation
	public GameObject staticFlash;
	
	public AudioSource audioSource;
	public AudioClip staticAudio;
	public AudioClip firearmsAudio;
	
	public s_AStar_ZombieGate gate;
	
	private s_AStar_Mob_Control mobControl;
	private s_gen_managerButton buttonManager;
	/// <summary>
	/// Set only at the end of ZoomTo, so only that ending writes the tutorial-complete save flag in
	/// EndEpisode.
	/// </summary>
	private bool isTutePassed;
		public s_gen_managerEconomy economy;
		public s_AStar_Input inputManger;

	/// <summary>
	/// Keeps ZoomTo from starting again on later frames, since isContestantDead stays true.
	/// </summary>
	private bool isEndStarted = false;
		
	public s_AStar_Mob_Control contestantMob;
		
	// Use this for initialization
	void Start () {

		// Both scene objects must exist under these exact names when Start runs. The button
		// manager component is read from the object named for the economy manager.
		mobControl = GameObject.Find("p_Mob_Contestants").GetComponent<s_AStar_Mob_Control>();
		buttonManager = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerButton>();
		if(isRunTute == true) {
			InitialiseTutorial();
		}
	}
	
	/// <summary>
	/// The only place tuteStage changes. Each call moves one stage, so two calls in the same frame
	/// skip the content of the stage in between.
	/// </summary>
	public void  Proceed(){
		tuteStage += 1;
		UpdateTutorial();
	}
	
	/// <summary>
	/// Sets up stage 0. Dave stands at his left-on point facing left with the large bubble and all
	/// three lines visible, and only the tap layer is active.
	/// </summary>
	void InitialiseTutorial() {
		blockingLayer.SetActiveRecursively(false);
		tapToProceedLayer.SetActiveRecursively(true);
		
		dave.transform.position = dave.leftOn.position;
		dave.SetDaveFacing(false);
		
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.speechBubbleSml.SetActiveRecursively(false);
		
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine3.gameObject.SetActiveRecursively(true);
	
		dave.dialogueLine1.text =("You've really proven yourself over ");
		dave.dialogueLine2.text = ("the last few episodes. It's about");
		dave.dialogueLine3.text = ("time we broke out the big guns.");
	}
	
	void Update() {
		// Polls the static showtime flag. On the first frame it is true, Proceed is scheduled 3.35
		// seconds later. After stage 5 switches the tap layer off, this delayed call is what moves
		// the tutorial on to stage 6.
		if(s_gen_managerGame.isShowtime == true) {
			if(isShowtimeStarted == false) {
				isShowtimeStarted = true;
				Invoke("Proceed", 3.35f);
			}
		}
		
		// Keeps the camera at its own height, 6 units behind the contestants on z. For example,
		// contestants at (10, 0, 20) and a camera height of 15 give a camera position of (10, 15,
		// 14).
		if(isFocusContestants == true) {
			float x = contestants.position.x;
			float y = gameCamera.position.y;
			float z = contestants.position.z - 6f;
			
			gameCamera.position = new Vector3(x, y, z);
		}
		
		// The end sequence is skipped entirely when no gate is assigned.
		if(gate != null) {
			if(gate.isContestantDead == true) {
				if(isEndStarted == false) {
					isEndStarted = true;
					StartCoroutine(ZoomTo());
				}
			}
		}
	}
	
	/// <summary>
	/// Started at stage 11. Each frame it looks for an instantiated weapon kit (Unity names copies
	/// of a prefab with "(Clone)"). On the first frame one exists, it advances to stage 12 and
	/// ends.
	/// </summary>
	IEnumerator CheckForFirearmsPlacement () {
		while(true == true) {
			placedFirearms = GameObject.Find("p_gen_weaponKit(Clone)");
			if(placedFirearms != null) {
				Proceed();
				break;
			}
			yield return null;
		}
	}
	
	
	
	/// <summary>
	/// Started at stage 12. It advances to stage 13 only on a frame when no object with that name
	/// exists, so any second kit clone in the scene holds the tutorial here.
	/// </summary>
	IEnumerator CheckForFirearmsCollection () {
		while(true == true) {
			placedFirearms = GameObject.Find("p_gen_weaponKit(Clone)");
			if(placedFirearms == null) {
				Proceed();
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Stage 1 is a separate if, and stages 2 to 16 form one else-if chain. Each call therefore
	/// applies at most one stage's changes.
	/// </summary>
	void UpdateTutorial () {
		
		if(tuteStage == 1 ) {
			
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			dave.dialogueLine1.text =("Let's give the audience a");
			dave.dialogueLine2.text =("little more bang for their buck. ");
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		}
		
		if(tuteStage == 2) {
			dave.dialogueLine1.text =("Tonight you will be able to");
			dave.dialogueLine2.text =("equip the contestants with firearms.");
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
		} else if (tuteStage == 3) {
			// Stage 3 hands control to the flash animation, which itself calls Proceed to reach
			// stage 4.
			StartCoroutine(FirearmsAniFlash());
		} else if (tuteStage == 4) {
			blockingLayer.SetActiveRecursively(false);
			tapToProceedLayer.SetActiveRecursively(true);
			
			dave.gameObject.SetActiveRecursively(true);
			dave.speechBubbleLrg.SetActiveRecursively(true);
			dave.speechBubbleSml.SetActiveRecursively(false);
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text =("Construct your set as usual ");
			dave.dialogueLine2.text =("and I'll explain how they work");
			dave.dialogueLine3.text =("once we hit showtime.");
			
		} else if (tuteStage == 5) {
			blockingLayer.SetActiveRecursively(false);
			// With both layers off, the player builds freely. Nothing here advances the stage,
			// which leaves that to the showtime Invoke in Update.
			tapToProceedLayer.SetActiveRecursively(false);
			dave.MoveDaveOffLeft(1.0f);
			
			dave.speechBubbleLrg.SetActiveRecursively(false);
			dave.speechBubbleSml.SetActiveRecursively(false);
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
		} else if (tuteStage == 6) {
			// ShowtimeDelay blocks input, follows the contestants and calls Proceed after 3
			// seconds to reach stage 7.
			StartCoroutine(ShowtimeDelay());
		} else if (tuteStage == 7) {
			// Pauses the game through the input manager's static flag while Dave talks. Stages 12
			// and 16 clear it again.
			s_AStar_Input.isPause = true;
			blockingLayer.SetActiveRecursively(false);
			tapToProceedLayer.SetActiveRecursively(true);
			
			dave.transform.position = dave.leftOn.position;
			
			dave.speechBubbleLrg.SetActiveRecursively(true);
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text =("From now on the contestants will");
			dave.dialogueLine2.text =("carry firearms. It will be up to you");
			dave.dialogueLine3.text =("to place ammunition for them to use.");
			
		} else if (tuteStage == 8) {

			
			dave.dialogueLine1.text =("Giving the contestants ammunition");
			dave.dialogueLine2.text =("will make them harder to kill, but");
			dave.dialogueLine3.text =("sometimes that is what you need.");
		} else if (tuteStage == 9) {
			
			dave.dialogueLine1.text =("Remember you want them to survive ");
			dave.dialogueLine2.text =("for as long as possible to give the");
			dave.dialogueLine3.text =("audience something to cheer about.");
			
		} else if (tuteStage == 10) {
			dave.dialogueLine1.text =("Sometimes, I swear the crowd are");
			dave.dialogueLine2.text =("worse than the zombies.");
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		} else if (tuteStage == 11) {
			// The polling coroutine starts here. Placing a kit is the only way past this stage,
			// because the tap layer is switched off below.
			StartCoroutine(CheckForFirearmsPlacement());
			firearmsButton.gameObject.SetActiveRecursively(true);
			firearmsButton.isFeedback = true;  // lets kick in the flash for this button
			
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);

			dave.dialogueLine1.text =("Click on the firearms button.");
			dave.dialogueLine2.text =("Then click near the contestants to");
			dave.dialogueLine3.text =("have the ammunition dropped there.");
			tapToProceedLayer.SetActiveRecursively(false);
			
		} else if (tuteStage == 12) {
			// Input is unpaused so the contestants can move and pick up the kit while the blocking
			// layer stops other button use.
			StartCoroutine(CheckForFirearmsCollection());
			blockingLayer.SetActiveRecursively(true);
			dave.MoveDaveOffLeft(1.0f);
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
			dave.speechBubbleLrg.SetActiveRecursively(false);
			
			s_AStar_Input.isPause = false;
		} else if (tuteStage == 13) {
			dave.transform.position = dave.leftOn.position;
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.speechBubbleLrg.SetActiveRecursively(true);

			dave.dialogueLine1.text =("That's it, locked and loaded!");
			dave.dialogueLine2.text =("Throw a few zombies at them to make");
			dave.dialogueLine3.text =("sure the guns are ok and get to work.");
			blockingLayer.SetActiveRecursively(false);
			tapToProceedLayer.SetActiveRecursively(true);
			// Pauses again so the next lines are read with the game frozen. The tap layer drives
			// stages 14 to 16.
			s_AStar_Input.isPause = true;
		} else if (tuteStage == 14) {

			dave.dialogueLine1.text =("Remember to keep the contestants");
			dave.dialogueLine2.text =("well stocked with ammunition if you");
			dave.dialogueLine3.text =("want them tough.  ");
		} else if (tuteStage == 15) {
			dave.dialogueLine1.text =("But make sure they run out with");
			dave.dialogueLine2.text =("enough time to kill them!");
			dave.dialogueLine3.text =("Let's bring the house down tonight!");
		} else if (tuteStage == 16) {
			blockingLayer.SetActiveRecursively(false);
			tapToProceedLayer.SetActiveRecursively(false);
			dave.MoveDaveOffLeft(1.0f);
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
			dave.speechBubbleLrg.SetActiveRecursively(false);
			// Last stage: it stops the camera follow, gives camera movement back to the player and
			// unpauses. Higher stage values do nothing.
			isFocusContestants = false;
			inputManger.isMovementAllowed = true;
			
			s_AStar_Input.isPause = false;
		} 
	}
	
	/// <summary>
	/// Sets isFocusContestants so Update moves the camera every frame. The 3-second wait uses
	/// Unity's scaled time.
	/// </summary>
	IEnumerator ShowtimeDelay () {
		blockingLayer.SetActiveRecursively(true);
		inputManger.isMovementAllowed = false;
		
		isFocusContestants = true;
		yield return new WaitForSeconds(3.0f);
		Proceed();
	}
	
	/// <summary>
	/// Hides Dave, the tap layer and the undo button, then plays static, the firearms flash and
	/// static again. The waits add up to 0.05 + 0.3 + 1.5 + 0.3 = 2.15 seconds of scaled time
	/// before the undo button returns and Proceed moves to stage 4.
	/// </summary>
	IEnumerator FirearmsAniFlash() {
		blockingLayer.SetActiveRecursively(true);
		tapToProceedLayer.SetActiveRecursively(false);
		dave.gameObject.SetActiveRecursively(false);
		dave.speechBubbleLrg.SetActiveRecursively(false);
		dave.speechBubbleSml.SetActiveRecursively(false);
		
		dave.dialogueLine1.gameObject.SetActiveRecursively(false);
		dave.dialogueLine2.gameObject.SetActiveRecursively(false);
		dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		
		undoButton.gameObject.SetActiveRecursively(false);
					
			yield return (new WaitForSeconds(0.05f));
		audioSource.clip = staticAudio;
		audioSource.Play();
		
		staticFlash.SetActiveRecursively(true);
		firearmsFlash.SetActiveRecursively(true);
		
		yield return (new WaitForSeconds(0.3f));
		audioSource.clip = firearmsAudio;
		audioSource.Play();
		
		staticFlash.SetActiveRecursively(false);
		yield return (new WaitForSeconds(1.5f));
		audioSource.clip = staticAudio;
		audioSource.Play();
		
		staticFlash.SetActiveRecursively(true);
		firearmsFlash.SetActiveRecursively(false);
		
		yield return (new WaitForSeconds(0.3f));
		audioSource.Stop();
		
		
		
		undoButton.gameObject.SetActiveRecursively(true);
		staticFlash.SetActiveRecursively(false);
		
		Proceed();
	}
	
	/// <summary>
	/// Freezes the economy and player camera movement, pans to where the last contestant died,
	/// brings Dave on, narrows the view and waits for a click before EndEpisode.
	/// </summary>
	IEnumerator ZoomTo() {
		
		buttonManager.preShow.SetActiveRecursively(false);
		buttonManager.showTime.SetActiveRecursively(false);
		buttonManager.showPlacement.SetActiveRecursively(false);
		economy.isEconomyRunning = false;
		inputManger.isMovementAllowed = false;
		
		float t = 0.0f;
		float panSpeed = 0.4f;
		
		float targetX = contestantMob.lastContestantDeathPosition.x;
		float targetY = gameCamera.position.y;
		// The target keeps the camera's height and sits 12 units behind the death point on z.
		float targetZ = contestantMob.lastContestantDeathPosition.z - 12;
		
		Vector3 targetPos = new Vector3(targetX, targetY, targetZ);
		Vector3 camStart = gameCamera.position;
		
		// t grows by s_gen_time.delta × 0.4 per frame, so the pan takes about 2.5 units of that
		// delta. Each frame moves the camera a fraction t toward a point that is itself t along
		// the path. At t = 0.5, for example, that point is halfway and the camera closes half its
		// gap to it.
		while(t < 1.0f) {
			t += s_gen_time.delta * panSpeed;
			Vector3 newPos = Vector3.Lerp(camStart, targetPos, t);
			gameCamera.position = Vector3.Lerp(gameCamera.position, newPos, t);
			yield return null;
		}
		
		// Pins the camera exactly on the target once t reaches 1.
		gameCamera.position = targetPos;
		
		dave.gameObject.SetActiveRecursively(true);
		dave.SetDaveFacing(false);
		dave.SetSpeechFacing(false);
		
		dave.MoveDaveOnLeft(1.0f);
		
		t = 0.0f;
		
		float zoomSpeed = 1.4f;
		Camera cam = gameCamera.GetComponent<Camera>();
		float maxZoom = cam.fieldOfView;
		
		// With a speed of 1.4, the zoom takes about 0.71 units of delta and eases the field of
		// view from its starting value toward 30, which is then set exactly.
		while(t < 1.0f) {
			t += s_gen_time.delta * zoomSpeed;
			float currentZoom = Mathf.Lerp(maxZoom, 30.0f, t);
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, currentZoom, t);
			yield return null;
		}
		
		cam.fieldOfView = 30.0f;
		
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine3.gameObject.SetActiveRecursively(true);
		
		dave.dialogueLine1.text =("I never get tired of hearing");
		dave.dialogueLine2.text =("those last shots before the");
		dave.dialogueLine3.text =("silence, nice work!");
		
		// Holds the final lines for half a second before the blocking layer goes on and clicks are
		// watched.
		yield return new WaitForSeconds(0.5f);
		
		blockingLayer.SetActiveRecursively(true);
		
		bool clickToContiue = false;
		
	    while(clickToContiue == false) {
				// Waits for a fresh left mouse press, checking once per frame.
				if(Input.GetKeyDown(KeyCode.Mouse0) == true) { clickToContiue = true; }
		yield return null;
	    }
		
	    isTutePassed = true;
		StartCoroutine(EndEpisode());
	}
	
	/// <summary>
	/// Sets time scale back to 1, because TimeUpRoutine leaves it at 0. The fade raises the layer's
	/// alpha from 0 to 1 over about 1 unit of s_gen_time.delta.
	/// </summary>
	IEnumerator EndEpisode () {
		Time.timeScale = 1.0f;
		
		fadeToBlackLayer.active = true;
		
		// Color is a struct, so the copy is changed and written back to the material every frame.
		Color materialColor = fadeToBlackLayer.gameObject.renderer.material.color;
		
		float t = 0.0f;
		float fadeSpeed = 1.0f;
		
		while(t < 1.0f) {
			t += s_gen_time.delta * fadeSpeed;
			
			materialColor.a = Mathf.Lerp(0.0f, 1.0f, t);
			fadeToBlackLayer.gameObject.renderer.material.color = materialColor;
			yield return null;
		}
		
		// Only the ZoomTo ending reaches here with isTutePassed true. A time-up ending leaves the
		// save flag untouched.
		if(isTutePassed == true) {
			s_gen_saveData.lvl_05_TuteComplete = true;
		}
		
		LoadEpSelect();
	}
	
	
	/// <summary>
	/// Public entry point for the time-up ending.
	/// </summary>
	public void TimeUp () {
			StartCoroutine(TimeUpRoutine());
	}
			
	public  IEnumerator TimeUpRoutine () {
		
		buttonManager.preShow.SetActiveRecursively(false);
		buttonManager.showTime.SetActiveRecursively(false);
		buttonManager.showPlacement.SetActiveRecursively(false);
		economy.isEconomyRunning = false;
		
		blockingLayer.active = true;
		s_AStar_Input.isPause = true;
		// The pan runs at half time scale. Time is then frozen once the camera arrives.
		Time.timeScale = 0.5f;
		
		buttonManager.preShow.SetActiveRecursively(false);
		buttonManager.showTime.SetActiveRecursively(false);
		buttonManager.showPlacement.SetActiveRecursively(false);
		
		s_gen_saveData.isGameEnded = true;
		inputManger.isMovementAllowed = false;
		
		float t = 0.0f;
		float panSpeed = 0.4f;
		
		float targetX = contestantMob.lastContestantDeathPosition.x;
		float targetY = gameCamera.position.y;
		float targetZ = contestantMob.lastContestantDeathPosition.z - 12;
		
		
		// When contestants are still alive, the camera targets the first one in the mob list
		// instead of the last death point, again 12 units behind on z.
		if(mobControl.mob.Count > 0) {
		 targetX = mobControl.mob[0].transform.position.x;
		 targetZ = mobControl.mob[0].transform.position.z - 12;
		}
		
		Vector3 targetPos = new Vector3(targetX, targetY, targetZ);
		Vector3 camStart = gameCamera.position;
		
		while(t < 1.0f) {
			t += s_gen_time.delta * panSpeed;
			Vector3 newPos = Vector3.Lerp(camStart, targetPos, t);
			gameCamera.position = Vector3.Lerp(gameCamera.position, newPos, t);
			yield return null;
		}
		
		gameCamera.position = targetPos;
		
		// Stops game time for the zoom and dialogue that follow.
		Time.timeScale = 0.0f;
		
		dave.gameObject.SetActiveRecursively(true);
		dave.SetDaveFacing(false);
		dave.SetSpeechFacing(false);
		
		dave.MoveDaveOnLeft(1.0f);
		
		t = 0.0f;
		
		float zoomSpeed = 1.4f;
		Camera cam = gameCamera.GetComponent<Camera>();
		float maxZoom = cam.fieldOfView;
		
		while(t < 1.0f) {
			t += s_gen_time.delta * zoomSpeed;
			float currentZoom = Mathf.Lerp(maxZoom, 30.0f, t);
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, currentZoom, t);
			yield return null;
		}
		
		cam.fieldOfView = 30.0f;
		
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine3.gameObject.SetActiveRecursively(true);
		
		dave.dialogueLine1.text =("This is not an action film!");
		dave.dialogueLine2.text =("Make sure those heroes die");
		dave.dialogueLine3.text =("next time!");
		
		bool clickToContiue = false;
		
		while(clickToContiue == false) {
				if(Input.GetKeyDown(KeyCode.Mouse0) == true) { clickToContiue = true; }
		yield return null;
	    }
		
		// isTutePassed is still false here, so EndEpisode loads the menu without marking the
		// tutorial complete.
		StartCoroutine(EndEpisode());
	  }
	
	/// <summary>
	/// Keeps this object alive through the level load so that OnLevelWasLoaded and
	/// LookForMenuManager can run in the new scene.
	/// </summary>
	void LoadEpSelect() {
		DontDestroyOnLoad(this);
		Application.LoadLevel((int)LevelOrder.Game);
	}
	
	//start ep select
	void OnLevelWasLoaded (int lvl) {
		// Acts only when the Game level index is loaded.
		if(lvl == (int)LevelOrder.Game) {
			StartCoroutine(LookForMenuManager());
		}
	}
	
	/// <summary>
	/// Polls each frame until the "Camera" object carries the intro manager. It then halts that
	/// manager's running coroutines, sets the static menu state to episode select, applies it, and
	/// places the score tally scroll at its third position.
	/// </summary>
	IEnumerator LookForMenuManager () {
		
		s_menu_introManager manager = null;
		bool isManagerFound = false;
		
		while(isManagerFound == false) {
			manager = GameObject.Find("Camera").GetComponent<s_menu_introManager>();
			if(manager != null) {
				isManagerFound = true;
			}
			yield return null;
		}
		
		manager.StopAllCoroutines();
		
		s_menu_introManager.menuState = MenuState.EpSelect;
		manager.ChangeMenu();
		
		s_menu_ScoreTallyScroll scroll = GameObject.Find("Moving").GetComponent<s_menu_ScoreTallyScroll>();
		scroll.currentPos = 3;
		
		scroll.transform.position = scroll.pos3.position;
		
		// Removes the object carried over by DontDestroyOnLoad, so this hand-off runs once.
		Destroy(gameObject);
	}
	
}
