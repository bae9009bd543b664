/*
 * Runs a scripted, stage-by-stage tutorial for episode three. An integer stage, advanced by
 * Proceed, picks which host dialogue is shown and which buttons, input or camera behaviour are
 * unlocked. Update polls shared game state every frame: it re-hides locked buttons, schedules an
 * automatic Proceed once showtime begins, and starts the ending zoom when the gate reports the
 * contestant dead. The ending (ZoomTo) and the time-out (TimeUpRoutine) both pan and zoom the
 * camera, wait for a click, then hand over to EndEpisode. EndEpisode fades to black, saves
 * completion only after a pass, and reloads the game level, where this object redirects the menu
 * to episode select and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Public fields are serialized by Unity and assigned in the inspector; the private manager
/// references are looked up by object name in Start.
/// </summary>
public class s_ep3_tuteManager : MonoBehaviour {
	
	/// <summary>
	/// Host character used at every stage: its positions, facing, speech bubbles and three dialogue
	/// text lines.
	/// </summary>
	public s_gen_daveManager		dave;
	
	/// <summary>
	/// Shown while a dialogue waits for a tap, and hidden at stages 8, 14, 21 and 25, where the
	/// player acts instead.
	/// </summary>
	public GameObject				tapToProceedLayer;
	/// <summary>
	/// Its material alpha is ramped from 0 to 1 by EndEpisode.
	/// </summary>
	public GameObject				fadeToBlackLayer;
	/// <summary>
	/// Read only in Start. When it is false the tutorial UI is never set up, but Update still polls
	/// and hides buttons.
	/// </summary>
	public bool						isRunTute;
	/// <summary>
	/// Starts at the int default of 0, so the first Proceed shows stage 1. Values above 25 match no
	/// branch in UpdateTutorial, so later Proceed calls change nothing.
	/// </summary>
	public int 						tuteStage;
	
	public s_Button 				keyCamButton;
	public s_Button 				showtimeButton;
	public s_Button 				roadblockButton;
	public s_Button					undoButton;
	
	public s_AStar_ZombieGate		gate;
	/// <summary>
	/// Latch that lets Update schedule the delayed Proceed only once, even though the showtime flag
	/// stays true.
	/// </summary>
	private bool					isShowtimeStarted;
	
	public s_AStar_Mob_Control		zombieMob;
	/// <summary>
	/// Found by name in Start; TimeUpRoutine pans to the first member of its mob list when the list
	/// is not empty.
	/// </summary>
	private s_AStar_Mob_Control		mobControl;
	private s_gen_managerButton		buttonManager;
	
	/// <summary>
	/// Set only after the click that ends ZoomTo. The time-out path leaves it false, so EndEpisode
	/// then skips saving completion.
	/// </summary>
	private bool					isTutePassed;
	public s_gen_managerEconomy		economy;
	/// <summary>
	/// Latch so ZoomTo starts once, although the gate's dead flag keeps reading true on later
	/// frames.
	/// </summary>
	private bool					isEndStarted;
	
	public s_AStar_Input			inputManger;
	/// <summary>
	/// Shared with FollowContestant, whose inner loop runs only while this is true. Stage 15 sets
	/// it and RegisterOnCam clears it.
	/// </summary>
	private bool					isFollowCont;
	public Transform				mainCamera;
	
	/// <summary>
	/// Camera target for the follow and the stage coroutines, framed from 12 units back on z at the
	/// camera's current height.
	/// </summary>
	public s_AStar_Unit				contestant;
	public GameObject				blockingLayer;
	/// <summary>
	/// Supplies lastContestantDeathPosition, which is the pan target for both ending routines.
	/// </summary>
	public s_AStar_Mob_Control		contestants;
	public Transform				gameCamera;
	
	/// <summary>
	/// While true, Update hides the undo button every frame. Stage 6 clears it; the roadblock flag
	/// below is cleared at stage 8.
	/// </summary>
	public bool						isUndoDisabled 		= true;
	public bool						isRoadblockDisabled	= true;
	
	// -------------------------------
	void Start() {
		// Both lookups use fixed object names. If either object is absent, GetComponent is called
		// on null and Start throws.
		mobControl								= GameObject.Find("p_Mob_Contestants").GetComponent<s_AStar_Mob_Control>();
		buttonManager							= GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerButton>();
		// The tutorial UI is only set up when the inspector flag is on.
		if (isRunTute == true) {
			InitialiseTutorial();
		}
	}
	
	// -------------------------------
	public void Proceed() {
		// Incrementing before UpdateTutorial means stage 0 is the greeting from InitialiseTutorial
		// and each call shows the next stage.
		tuteStage++;
		UpdateTutorial();
	}
	
	// -------------------------------
	void InitialiseTutorial() {
		// Locks showtime and the key cam until stages 14 and 10 give them their working types.
		showtimeButton.buttonType				= ButtonType.PreLocked;
		keyCamButton.buttonType					= ButtonType.PreLocked;
		// Hidden here, and kept hidden by Update until their disabled flags are cleared.
		roadblockButton.gameObject.SetActiveRecursively(false);
		undoButton.gameObject.SetActiveRecursively(false);
		
		tapToProceedLayer.SetActiveRecursively(true);
		
		// Dave is placed at the left mark at once, not animated in, so he is on screen when the
		// scene starts.
		dave.transform.position					= dave.leftOn.position;
		dave.SetDaveFacing(false);
		
		dave.speechBubbleLrg.SetActiveRecursively(false);
		dave.speechBubbleSml.SetActiveRecursively(true);
		
		dave.dialogueLine1.gameObject.SetActiveRecursively(false);
		dave.dialogueLine2.gameObject.SetActiveRecursively(false);
		dave.dialogueLine3.gameObject.SetActiveRecursively(true);
		// The greeting uses only the third line inside the small bubble; stage 1 swaps to the
		// large bubble and the first two lines.
		dave.dialogueLine3.text					= "Gooood Evening!!!";
		
		Invoke("HideGUI", 0.01f);
		
	}
	
	void Update() {
		// The null check lets scenes without a gate skip the ending trigger.
		if (gate != null && gate.isContestantDead == true && !isEndStarted) {
			isEndStarted = true;
			StartCoroutine(ZoomTo());
		}
		
		// Highlights the showtime button once, outside showtime, both cam and roadblock counts are
		// at or below zero. Nothing here resets the highlight.
		if (s_gen_managerGame.isShowtime == false && economy.episodeKeyCams <= 0 && economy.episodeRoadblocks <= 0) {
			showtimeButton.isFeedback = true;
		}
		
		// Re-hiding on every frame overrides any other code that re-enables these buttons while
		// the flags are set.
		if (isRoadblockDisabled == true) {
			roadblockButton.gameObject.SetActiveRecursively(false);
		}
		if (isUndoDisabled == true) {
			undoButton.gameObject.SetActiveRecursively(false);
		}
		
		// Example: showtime is only unlocked at stage 14, so if it starts there, Proceed runs 3.35
		// seconds later (Invoke uses scaled time) and stage 15 begins following the contestant.
		if (s_gen_managerGame.isShowtime == true && !isShowtimeStarted) {
			isShowtimeStarted = true;
			Invoke("Proceed", 3.35f);
		}
	}
	
	// -------------------------------
	void HideGUI() {
	}
	
	// -------------------------------
	void UpdateTutorial() {
		// Each branch sets the visibility of the three text lines as well as their text, and
		// relies on earlier stages having already shown the large bubble.
		if (tuteStage == 1) {
			dave.speechBubbleSml.SetActiveRecursively(false);
			dave.speechBubbleLrg.SetActiveRecursively(true);
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
			dave.dialogueLine1.text						= "Thanks to a great show last night";
			dave.dialogueLine2.text						= "we now have more budget.";
		}
		else if (tuteStage == 2) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
			dave.dialogueLine1.text						= "So once again we have sent in";
			dave.dialogueLine2.text						= "the crew to expand the set.";
		}
		else if (tuteStage == 3) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);

			dave.dialogueLine1.text						= "We lost a few guys in the";
			dave.dialogueLine2.text						= "process, but thats alright.";
		}
		else if (tuteStage == 4) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "The new set is a lot bigger than";
			dave.dialogueLine2.text						= "it used to be so it's gonna be";
			dave.dialogueLine3.text						= "harder to find those contestants.";
		}
		else if (tuteStage == 5) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "Lucky for you, we can get the crew";
			dave.dialogueLine2.text						= "to place some roadblocks. That way";
			dave.dialogueLine3.text						= "you can cut off parts of the city.";
		}
		else if (tuteStage == 6) {
			// The flag is cleared before the button is shown; otherwise Update would hide it again
			// on the next frame.
			isUndoDisabled								= false;
			undoButton.gameObject.SetActiveRecursively(true);
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "If you make a mistake you can";
			dave.dialogueLine2.text						= "UNDO your placements with the";
			dave.dialogueLine3.text						= "button in the bottom right.";
		}
		else if (tuteStage == 7) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
			dave.dialogueLine1.text						= "Place some roadblocks now.";
			
			// Stage 7 gives the player camera movement for placing roadblocks; later stages keep
			// setting it true until stage 15 turns it off.
			inputManger.isMovementAllowed				= true;
		}
		
		else if (tuteStage == 8) {
			// Cleared first for the same reason as the undo flag; the player then places
			// roadblocks with Dave off screen and the tap layer hidden.
			isRoadblockDisabled							= false;
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			dave.speechBubbleLrg.SetActiveRecursively(false);
			dave.MoveDaveOffLeft(1.0f);
			tapToProceedLayer.SetActiveRecursively(false);
			roadblockButton.gameObject.SetActiveRecursively(true);
			// Sets the placement type together with feedback so the newly shown roadblock button
			// is highlighted.
			roadblockButton.buttonType					= ButtonType.PreRoadblockPlacement;
			roadblockButton.isFeedback					= true;
			
			inputManger.isMovementAllowed				= true;
		}
		else if (tuteStage == 9) {
			// Brings Dave and the tap layer back after the roadblock phase hid them at stage 8.
			inputManger.isMovementAllowed = true;
			dave.SetDaveFacing(false);
			dave.MoveDaveOnLeft(1.0f);
			dave.speechBubbleLrg.SetActiveRecursively(true);
			tapToProceedLayer.SetActiveRecursively(true);
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "That should be a bit more";
			dave.dialogueLine2.text						= "managable. Now go ahead and";
			dave.dialogueLine3.text						= "drop down some cameras.";
		}
		else if (tuteStage == 10) {
			inputManger.isMovementAllowed				= true;
			
			undoButton.isFeedback						= false;
			
			// Unlocks the key cam button by moving it from PreLocked to PreCam.
			keyCamButton.buttonType						= ButtonType.PreCam;
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "Speaking of which, those cams";
			dave.dialogueLine2.text						= "you are sending the crew to place";
			dave.dialogueLine3.text						= "during showtime: they cost money!";
		}
		else if (tuteStage == 11) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "Every cam placed during showtime";
			dave.dialogueLine2.text						= "is subtracted from your budget";
			dave.dialogueLine3.text						= "at the end of the show.";
		}
		else if (tuteStage == 12) {
			// Changes text only and relies on stage 11 having left all three lines visible.
			dave.dialogueLine1.text						= "The more budget you have at the";
			dave.dialogueLine2.text						= "end of an episode the higher";
			dave.dialogueLine3.text						= "your score.";
		}
		else if (tuteStage == 13) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "Alright! Its almost sundown.";
			dave.dialogueLine2.text						= "When you're ready let me know";
			dave.dialogueLine3.text						= "and we'll go live!";
		}
		else if (tuteStage == 14) {
			dave.MoveDaveOffLeft(1.0f);
			dave.speechBubbleLrg.SetActiveRecursively(false);
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
			// Makes the showtime button usable and hides the tap layer; starting showtime is what
			// lets Update schedule stage 15.
			showtimeButton.buttonType							= ButtonType.Showtime;
			
			tapToProceedLayer.SetActiveRecursively(false);
		}
		
		else if (tuteStage == 15) {
			// The flag is set before the coroutine starts so its inner loop follows from the first
			// frame; camera input is turned off while it runs.
			isFollowCont								= true;
			inputManger.isMovementAllowed				= false;
			
			StartCoroutine(FollowContestant());
		}
		
		else if (tuteStage == 16) {
			// RegisterOnCam stops the follow, centres on the contestant, pauses input and shows
			// the next dialogue.
			StartCoroutine(RegisterOnCam());
		}
		
		else if (tuteStage == 17) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "That means its capturing events";
			dave.dialogueLine2.text						= "live on camera!";
			dave.dialogueLine3.text						= string.Empty;
		}
		
		else if (tuteStage == 18) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "If you can't see those contestants";
			dave.dialogueLine2.text						= "on camera you will start loosing";
			dave.dialogueLine3.text						= "ratings.";
		}
		
		else if (tuteStage == 19) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "You always want to get those";
			dave.dialogueLine2.text						= "ratings up by keeping the";
			dave.dialogueLine3.text						= "contestants on camera.";
		}
		
		else if (tuteStage == 20) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "Attack them with some zombies and";
			dave.dialogueLine2.text						= "lets get those ratings coming in.";
			dave.dialogueLine3.text						= "Remember, make sure its on camera!";
			
			inputManger.isMovementAllowed				= true;
		}
		
		else if (tuteStage == 21) {
			// Undoes the pause set by RegisterOnCam and hides the tap layer so the player can send
			// zombies.
			s_AStar_Input.isPause						= false;
			tapToProceedLayer.SetActiveRecursively(false);
			
			dave.MoveDaveOffLeft(1.0f);
			dave.speechBubbleLrg.SetActiveRecursively(false);
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		}
		
		else if (tuteStage == 22) {
			// RegisterFight frames the contestant again and pauses until stage 25.
			StartCoroutine(RegisterFight());
		}
		
		else if (tuteStage == 23) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
			dave.dialogueLine1.text						= "More ratings means more";
			dave.dialogueLine2.text						= "budget from our sponsors!";
			dave.dialogueLine3.text						= string.Empty;
		}
		
		else if (tuteStage == 24) {
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			
			dave.dialogueLine1.text						= "Now send in a few more zombies";
			dave.dialogueLine2.text						= "to keep those ratings climbing";
			dave.dialogueLine3.text						= "and finally kill them at the end!";
		}
		
		else if (tuteStage == 25) {
			// Last stage. It clears the pause set by RegisterFight and returns control; Dave
			// leaves to the right because RegisterFight brought him on from the right.
			s_AStar_Input.isPause						= false;
			inputManger.isMovementAllowed				= true;
			tapToProceedLayer.SetActiveRecursively(false);
			
			dave.MoveDaveOffRight(1.0f);
			dave.speechBubbleLrg.SetActiveRecursively(false);
			
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		}
	}
	
	// -------------------------------
	IEnumerator FollowContestant() {
		// The outer loop never ends, so the coroutine lives until the object stops its coroutines
		// or is destroyed. While the flag is false it waits one frame at a time and resumes
		// following if the flag is set again.
		while (true) {
			while (isFollowCont == true) {
				// Using Time.deltaTime as the lerp fraction moves the camera part of the remaining
				// gap each frame. At 60 fps that is about 1/60 of the gap, an eased chase that
				// never quite arrives.
				mainCamera.transform.position 		= Vector3.Lerp(mainCamera.transform.position, new Vector3(contestant.transform.position.x, mainCamera.transform.position.y, contestant.transform.position.z-12), Time.deltaTime);
				yield return null;
			}
			yield return null;
		}
	}
	
	// -------------------------------
	IEnumerator RegisterOnCam() {
		dave.MoveDaveOnLeft(1.0f);
		// Stopping the follow first keeps FollowContestant from pulling the camera against this
		// pan.
		isFollowCont									= false;
		float t											= 0;
		
		// t grows by s_gen_time.delta each frame until it reaches 1. As the lerp fraction rises,
		// the camera converges, and the next step snaps it exactly onto the target.
		while (t < 1) {
			t += s_gen_time.delta;
			
			mainCamera.transform.position 				= Vector3.Lerp(mainCamera.transform.position, new Vector3(contestant.transform.position.x, mainCamera.transform.position.y, contestant.transform.position.z-12), t);
			yield return null;
		}
		
		mainCamera.transform.position					= new Vector3(contestant.transform.position.x, mainCamera.transform.position.y, contestant.transform.position.z-12);
		// Input stays paused until stage 21 clears the flag.
		s_AStar_Input.isPause							= true;
		dave.speechBubbleLrg.SetActiveRecursively(true);
		tapToProceedLayer.SetActiveRecursively(true);
		
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		
		dave.dialogueLine1.text							= "Alright, notice how the capture";
		dave.dialogueLine2.text							= "area of the camera just turned on?";
		dave.dialogueLine3.text							= string.Empty;
	}
	
	// -------------------------------
	IEnumerator RegisterFight() {
		// Same pan-then-pause pattern as RegisterOnCam, with Dave entering from the right and both
		// he and his bubble turned to face the other way.
		inputManger.isMovementAllowed					= false;
		
		dave.MoveDaveOnRight(1.0f);
		dave.SetSpeechFacing(true);
		dave.SetDaveFacing(true);
		
		float t											= 0;
		
		while (t < 1) {
			t += s_gen_time.delta;
			
			mainCamera.transform.position 				= Vector3.Lerp(mainCamera.transform.position, new Vector3(contestant.transform.position.x, mainCamera.transform.position.y, contestant.transform.position.z-12), t);
			yield return null;
		}
		
		mainCamera.transform.position					= new Vector3(contestant.transform.position.x, mainCamera.transform.position.y, contestant.transform.position.z-12);
		
		// Input stays paused until stage 25 clears the flag.
		s_AStar_Input.isPause							= true;
		dave.speechBubbleLrg.SetActiveRecursively(true);
		tapToProceedLayer.SetActiveRecursively(true);
		
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine3.gameObject.SetActiveRecursively(true);
		
		dave.dialogueLine1.text							= "Toasty!";
		dave.dialogueLine2.text							= "The crowd loves a blood bath!";
		dave.dialogueLine3.text							= "Ratings are through the roof!.";
	}
	
	// -------------------------------
	IEnumerator ZoomTo() {
		// Hides all three button groups so no input can reach the show UI during the ending.
		buttonManager.preShow.SetActiveRecursively(false);
		buttonManager.showTime.SetActiveRecursively(false);
		buttonManager.showPlacement.SetActiveRecursively(false);
		
		inputManger.isMovementAllowed					= false;
		economy.isEconomyRunning						= false;
		float t											= 0f;
		// With t growing by delta times 0.4, reaching 1 takes 1 / 0.4 = 2.5 units of summed delta.
		float panSpeed									= 0.4f;
		
		// Aims at where the last contestant died, keeping the camera height and standing 12 units
		// back on z, as the other framing code does.
		float targetX										= contestants.lastContestantDeathPosition.x;
		float targetY										= gameCamera.transform.position.y;
		float targetZ										= contestants.lastContestantDeathPosition.z-12;
		
		Vector3 targetPos									= new Vector3(targetX, targetY, targetZ);
		Vector3 camStart								= gameCamera.transform.position;
		
		while (t < 1) {
			t += s_gen_time.delta * panSpeed;
			
			Vector3 newPos							= Vector3.Lerp(camStart, targetPos, t);
			// newPos moves along the straight line from the start, and the camera is then lerped
			// toward it by the same t. That double lerp eases the motion, and the assignment after
			// the loop snaps it exactly onto the target.
			gameCamera.transform.position			= Vector3.Lerp(gameCamera.transform.position, newPos, t);
			
			yield return null;
		}
		
		gameCamera.transform.position					= targetPos;
		
		// If the contestant died
		// Zoom in on them
		// Show the dialogue
		// Block Input
		// Click To Continue
		
		dave.gameObject.SetActiveRecursively(true);
		
		dave.SetDaveFacing(false);
		dave.SetSpeechFacing(false);
		dave.MoveDaveOnLeft(1.0f);
		
		t = 0;
		float zoomSpeed									= 1.4f;
		
		Camera cam										= gameCamera.GetComponent<Camera>();
		// Records the starting field of view so the zoom eases from it to 30 degrees; with a speed
		// of 1.4 it finishes after about 1 / 1.4 ≈ 0.71 summed delta.
		float maxZoom									= cam.fieldOfView;
		
		while (t < 1) {
			t += s_gen_time.delta * zoomSpeed;
			
			float currentZoom							= Mathf.Lerp(maxZoom, 30, t);
			cam.fieldOfView								= Mathf.Lerp(cam.fieldOfView, currentZoom, t);
			yield return null;
		}
		
		cam.fieldOfView									= 30;
		
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(false);
		dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		
		dave.dialogueLine1.text							= "Hah-HA! That's a wrap everyone!";
		
		// WaitForSeconds counts scaled time.
		yield return new WaitForSeconds(0.5f);
		
		blockingLayer.SetActiveRecursively(true);
		
		bool clickToContiue								= false;
		while (clickToContiue == false) {
			// Polls once per frame for the left mouse button going down, so one click ends the
			// wait.
			if(Input.GetKeyDown(KeyCode.Mouse0)) {
				clickToContiue							= true;
			}
			yield return null;
		}
		
		// The only place that marks the tutorial passed, before the shared fade-out.
		isTutePassed									= true;
		StartCoroutine(EndEpisode());
	}
	
	// -------------------------------
	IEnumerator EndEpisode() {
		// TimeUpRoutine leaves timeScale at 0, so it is restored before the fade and the scene
		// load.
		Time.timeScale									= 1f;
		fadeToBlackLayer.active 						= true;
		// Color is a struct, so this is a copy; each frame writes it back to the material to apply
		// the new alpha.
		Color materialColor 							= fadeToBlackLayer.gameObject.renderer.material.color;
		float t											= 0f;
		float fadeSpeed									= 1.0f;

		while (t < 1) {
			t += s_gen_time.delta * fadeSpeed;			
			// Alpha rises from 0 to 1 as t runs from 0 to 1 at fadeSpeed.
			materialColor.a 							= Mathf.Lerp(0f, 1f, t);
			fadeToBlackLayer.gameObject.renderer.material.color = materialColor;
			fadeToBlackLayer.active 					= true;
			
			yield return null;
		}
		
		if (isTutePassed == true) {
			s_gen_saveData.lvl_03_TuteComplete			= true;
		}
		
		// Loads the next scene only after the fade has reached full alpha.
		LoadEpSelect();
	}
	
	// -------------------------------
	public void TimeUp() {
		// Public entry point for the time-out ending.
		StartCoroutine(TimeUpRoutine());
	}
	
	// -------------------------------
	public IEnumerator TimeUpRoutine()
	{
		// ------Visual Stuff
		buttonManager.preShow.SetActiveRecursively(false);
		buttonManager.showTime.SetActiveRecursively(false);
		buttonManager.showPlacement.SetActiveRecursively(false);
		
		// ------Logic Stuff
		economy.isEconomyRunning						= false;
		blockingLayer.active							= true;
		s_AStar_Input.isPause							= true;
		
		// The camera pan runs with the scene at half speed, and the scene is then frozen at 0
		// before Dave and the zoom.
		Time.timeScale									= 0.5f;
		
		buttonManager.preShow.SetActiveRecursively(false);
		buttonManager.showTime.SetActiveRecursively(false);
		buttonManager.showPlacement.SetActiveRecursively(false);
		
		// Sets the static game-ended flag before any camera movement.
		s_gen_saveData.isGameEnded						= true;
		inputManger.isMovementAllowed					= false;
		float t											= 0;
		float panSpeed									= 0.4f;
		
		float targetX										= contestants.lastContestantDeathPosition.x;
		float targetY										= gameCamera.transform.position.y;
		float targetZ										= contestants.lastContestantDeathPosition.z-12;
		
		// When the mob list has members, the first one replaces the death position as the pan
		// target; otherwise the last death position is used.
		if (mobControl.mob.Count > 0) {
			targetX										= mobControl.mob[0].transform.position.x;
			targetZ										= mobControl.mob[0].transform.position.z-12;
		}
		
		Vector3 targetPos									= new Vector3(targetX, targetY, targetZ);
		Vector3 camStart								= gameCamera.transform.position;
		
		while (t < 1) {
			t += s_gen_time.delta * panSpeed;
			
			Vector3 newPos								= Vector3.Lerp(camStart, targetPos, t);
			gameCamera.transform.position				= Vector3.Lerp(gameCamera.transform.position, newPos, t);
			
			yield return null;
		}
		
		gameCamera.transform.position					= targetPos;
		
		// Freezes scaled time for the zoom, the dialogue and the click wait; EndEpisode sets it
		// back to 1.
		Time.timeScale									= 0;
		
		dave.gameObject.SetActiveRecursively(true);
		
		dave.SetDaveFacing(false);
		dave.SetSpeechFacing(false);
		dave.MoveDaveOnLeft(1.0f);
		t												= 0;
		float zoomSpeed									= 1.4f;
		
		Camera cam										= gameCamera.GetComponent<Camera>();
		float maxZoom									= cam.fieldOfView;
		
		while (t < 1) {
			t += s_gen_time.delta * zoomSpeed;
			
			float currentZoom							= Mathf.Lerp(maxZoom, 30, t);
			cam.fieldOfView                      		= Mathf.Lerp(cam.fieldOfView, currentZoom, t);

			yield return null;
		}
		
		cam.fieldOfView									= 30;
		
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine3.gameObject.SetActiveRecursively(true);
		
		dave.dialogueLine1.text							= "Hmph, let's try that again.";
		dave.dialogueLine2.text							= "You don't want to end up like";
		dave.dialogueLine3.text							= "Bob now do you?";
		
		bool clickToContiue								= false;
		while (clickToContiue == false) {
			if(Input.GetKeyDown(KeyCode.Mouse0)) {
				clickToContiue							= true;
			}
			yield return null;
		}
		
		// The retry path fades out without setting isTutePassed, so completion is not saved.
		StartCoroutine(EndEpisode());
	}

	// -------------------------------
	void LoadEpSelect() {
		// Keeps this object alive across the load so OnLevelWasLoaded and LookForMenuManager can
		// still run in the new scene.
		DontDestroyOnLoad(this);
		Application.LoadLevel((int)LevelOrder.Game);
	}

	// -------------------------------
	void OnLevelWasLoaded(int lvl) {
		// Unity passes the index of the loaded level; only the game level starts the menu search.
		if (lvl == (int)LevelOrder.Game) {
			StartCoroutine(LookForMenuManager());
		}
	}

	// -------------------------------
	IEnumerator LookForMenuManager() {
		s_menu_introManager manager						= null;
		bool isManagerFound								= false;
		
		while (isManagerFound == false) {
			// Polls once per frame until the component is found on the object named Camera.
			manager              						= GameObject.Find("Camera").GetComponent<s_menu_introManager>();
			if (manager != null) {
				isManagerFound							= true;
			}
			yield return null;
		}

		// Stops the manager's own coroutines before forcing the episode-select state and
		// rebuilding the menu.
		manager.StopAllCoroutines();
		s_menu_introManager.menuState					= MenuState.EpSelect;
		manager.ChangeMenu();

		s_menu_ScoreTallyScroll scroll					= GameObject.Find("Moving").GetComponent<s_menu_ScoreTallyScroll>();
		// Sets the scroll's index and its transform together, so both point at the third position.
		scroll.currentPos								= 3;
		scroll.transform.position						= scroll.pos3.position;

		// The object was only kept alive for this redirect, so it removes itself once the redirect
		// is done.
		Destroy(gameObject);
	}
	
}
