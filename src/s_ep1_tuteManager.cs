/*
 * Drives the episode-one tutorial as a numbered stage machine. Listener scripts and other callers
 * invoke Proceed, which raises tuteStage and lets UpdateTutorial set up that stage's dialogue,
 * buttons and overlay layers. Longer stages hand off to coroutines that pan or zoom the game
 * camera, wait for a click or a zombie mob, and then re-show tapToProceedLayer so play can move
 * on. At the last stage it fades to black, marks the tutorial complete, loads the Game level and
 * survives the load to switch the menu to episode select before destroying itself.
 */
using UnityEngine;
using System.Collections;

public class s_ep1_tuteManager : MonoBehaviour {

	public s_gen_daveManager dave;
	
	public GameObject tapToProceedLayer;
	public GameObject blockingLayer;
	public GameObject fadeToBlackLayer;
	
	/// <summary>
	/// When false, Start skips InitialiseTutorial, so none of the opening setup runs.
	/// </summary>
	public bool isRunTute;
	
	/// <summary>
	/// Stage 0 is the welcome set up by InitialiseTutorial; Proceed raises it by one per call, and
	/// values above 26 match no branch in UpdateTutorial, so they change nothing.
	/// </summary>
	private int tuteStage = 0;
	
	// Buttons
	public s_Button keyCamButton;
	public s_Button showtimeButton;
	public s_Button zombieGateButton;
	public s_Button medkitButton;
	public s_Button firearmsButton;
	
	/// <summary>
	/// Loop condition for FollowContestant; clearing it from another stage stops the camera
	/// tracking on that coroutine's next frame.
	/// </summary>
	private bool isFollowContestants = true;
	
	/// <summary>
	/// Latches the showtime check in Update so the delayed Proceed is scheduled only once.
	/// </summary>
	private bool isShowtimeStarted = false;
	
	// GUI and Minimap Cams
	public s_PlaceCam camToHide1;
	public s_PlaceCam camToHide2;
	public s_PlaceCam camToHide3;
	
	// GUI Text
	public TextMesh budgetText;
	public TextMesh ratingsText;
	public TextMesh timerText;
	
	// Map
	public s_AStar_Grid grid;
	
	// Mobs
	public s_AStar_Mob_Control contestant1;
	
	// Undo
	public GameObject undo;
	
	// Minimap Toggle
	public GameObject mapToggle;
	
	// Particle Effects
	public ParticleSystem tapParticle;
	
	// Input Manager
	public s_AStar_Input inputManager;
		
	// Zombie Mob
	public s_AStar_Mob_Control zombieMob;
	
	// Main Game Camera
	public Transform gameCamera;
	
		// Use this for initialization
	void Start () {
		if(isRunTute)
			InitialiseTutorial();
	}
	
	/// <summary>
	/// Each call advances exactly one stage and runs that stage's setup at once, so two callers
	/// firing in one frame run two stages back to back.
	/// </summary>
	public void Proceed()
	{
		tuteStage++;
		UpdateTutorial();
	}
	
	void InitialiseTutorial()
	{
		// Opens with input blocking off and the tap layer on, so the first lines are tapped
		// through.
		blockingLayer.SetActiveRecursively(false);
		tapToProceedLayer.SetActiveRecursively(true);
		
		// Puts dave at rightOn with the large bubble and two dialogue lines; dialogueLine3 is only
		// shown with the small bubble at stage 7.
		dave.transform.position = dave.rightOn.position;
		dave.SetDaveFacing(true);
		dave.SetSpeechFacing(true);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine3.gameObject.SetActiveRecursively(false); 
		
		dave.dialogueLine1.text = "Welcome to";
		dave.dialogueLine2.text = "'The Late Show'!";
		
		// Deferred by 0.5 s through Invoke, so the buttons and cameras stay visible for that first
		// half second.
		Invoke("HideGUICamsContestants", 0.5f);
		
		dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
		// These objects are destroyed, not hidden, so nothing later in this scene can bring them
		// back.
		Destroy(undo);
		Destroy(mapToggle);
		// Finds the economy manager by object name and sets this episode's KeyCam count to 3; if
		// no such object exists, Find returns null and the GetComponent call throws.
		GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerEconomy>().episodeKeyCams = 3;
	}
	
	/// <summary>
	/// Once showtime starts, schedules Proceed 3.35 s later: s_ep1_goLiveListener moves stage 10 to
	/// 11 on showtime, and this delayed call then reaches stage 12 without a tap.
	/// </summary>
	void Update()
	{
		if(s_gen_managerGame.isShowtime && !isShowtimeStarted)
		{
			isShowtimeStarted = true;
			Invoke("Proceed", 3.35f);
		}
	}
	
	/// <summary>
	/// Hides the showtime and KeyCam buttons and the three cameras and removes the cameras'
	/// transforms from grid.camGhosts; the KeyCam button returns at stage 6 and the showtime button
	/// at stage 10.
	/// </summary>
	void HideGUICamsContestants()
	{
		showtimeButton.gameObject.SetActiveRecursively(false);
		keyCamButton.gameObject.SetActiveRecursively(false);
		
		camToHide1.gameObject.SetActiveRecursively(false);
		camToHide2.gameObject.SetActiveRecursively(false);
		camToHide3.gameObject.SetActiveRecursively(false);
		
		grid.camGhosts.Remove(camToHide1.transform);
		grid.camGhosts.Remove(camToHide2.transform);
		grid.camGhosts.Remove(camToHide3.transform);
	}
	
	/// <summary>
	/// Sets up only the stage just reached; stages that switch tapToProceedLayer off depend on a
	/// listener script or a coroutine to reach the next stage.
	/// </summary>
	void UpdateTutorial()
	{
		if(tuteStage == 1)
		{
			dave.dialogueLine1.text = "Tonight we are carrying out ";
			dave.dialogueLine2.text = "some tests for next season.";
		}
		
		else if(tuteStage == 2)
		{
			dave.dialogueLine1.text = "You will be replacing Bob,";
			dave.dialogueLine2.text = "our last director.";
		}
		
		else if(tuteStage == 3)
		{
			dave.dialogueLine1.text = "Let's hope he's more entertaining";
			dave.dialogueLine2.text = "in front of the cameras than behind.";
		}
		
		else if(tuteStage == 4)
		{
			dave.dialogueLine1.text = "Speaking of cameras,";
			dave.dialogueLine2.text = "let's start by placing one.";
		}
		
		else if(tuteStage == 5)
		{
			dave.dialogueLine1.text = "Without cameras, you won't be able";
			dave.dialogueLine2.text = "to see and record the contestants.";
		}
		
		else if(tuteStage == 6)
		{
			// Place the KeyCam
			tapToProceedLayer.SetActiveRecursively(false);
			// With the tap layer off, s_ep1_camPlaceListener advances from here: entering camera
			// placement gives stage 7 and placing the camera gives stage 8.
			keyCamButton.gameObject.SetActiveRecursively(true);
			keyCamButton.isFeedback = true;
			dave.dialogueLine1.text = "Go ahead and click on the KeyCam";
			dave.dialogueLine2.text = "Button.";
		}
		
		else if(tuteStage == 7)
		{
			// Switches to the small bubble with dialogueLine3 alone; Stage8Animation switches back
			// to the large bubble.
			dave.speechBubbleLrg.SetActiveRecursively(false);
			dave.speechBubbleSml.SetActiveRecursively(true);
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.text = "Now place the camera into the set.";
		}
		
		else if(tuteStage == 8)
		{
			// Stage8Animation hides all speech for 2 s, then praises the placement and turns the
			// tap layer back on, which has been off since stage 6.
			StartCoroutine(Stage8Animation());
		}
		
		else if(tuteStage == 9)
		{
			dave.dialogueLine1.text = "Now we would normally go live,";
			dave.dialogueLine2.text = "but for now we'll just run a test.";
		}
		
		else if(tuteStage == 10)
		{
			// The tap layer goes off again, so the showtime press itself, through
			// s_ep1_goLiveListener, is what reaches stage 11.
			showtimeButton.gameObject.SetActiveRecursively(true);
			tapToProceedLayer.SetActiveRecursively(false);
			showtimeButton.isFeedback = true;
			dave.dialogueLine1.text = "Hit the Showtime button";
			dave.dialogueLine2.text = "when you're ready to transmit.";
		}
		
		// Time skip until timer moves on 
		else if(tuteStage == 11)
		{
			// Blocks input and hides dave entirely while the show runs until the delayed Proceed
			// from Update.
			blockingLayer.SetActiveRecursively(true);
			dave.gameObject.SetActiveRecursively(false);
			dave.speechBubbleSml.SetActiveRecursively(false);
			dave.speechBubbleLrg.SetActiveRecursively(false);
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
		}
				
		else if(tuteStage == 12)
		{
			// Pauses through the static isPause flag, which stage 13 clears; the gate button
			// hidden here returns only in Stage17Animation.
			s_AStar_Input.isPause = true;
			zombieGateButton.gameObject.SetActiveRecursively(false);

			tapToProceedLayer.SetActiveRecursively(true);
			blockingLayer.SetActiveRecursively(true);
			// Moves dave to leftOn with both facing flags false, the mirror of the setup in
			// InitialiseTutorial.
			dave.transform.position = dave.leftOn.position;
			dave.SetDaveFacing(false);
			dave.SetSpeechFacing(false);
			dave.gameObject.SetActiveRecursively(true);
			dave.speechBubbleLrg.SetActiveRecursively(true);
			dave.dialogueLine1.text = "Signal seems to be going out fine.";
			dave.dialogueLine2.text = "Now let's get onto the main event.";
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		}
		
		else if(tuteStage == 13)
		{
			s_AStar_Input.isPause = false;

			dave.dialogueLine1.text = "We're sending a...";
			dave.dialogueLine2.text = "TEST contestant into the set.";
			// The contestant is activated before the broadcast, because Unity does not deliver
			// BroadcastMessage to inactive objects; the camera follow then starts.
			contestant1.gameObject.SetActiveRecursively(true);
			contestant1.BroadcastMessage("GatherMuzzleFlashObjects");
			StartCoroutine(FollowContestant());
		}
		
		else if(tuteStage == 14)
		{
			dave.dialogueLine1.text = "Don't worry, we've made";
			dave.dialogueLine2.text = "sure he won't get far.";			
		}
	
		else if(tuteStage == 15)
		{
			// Clearing the flag ends FollowContestant on its next frame, so it no longer moves the
			// camera while MoveCamToGate pans.
			isFollowContestants = false;
			tapToProceedLayer.SetActiveRecursively(false);
			StartCoroutine(MoveCamToGate());
		}
		
		else if(tuteStage == 16)
		{
			dave.dialogueLine1.text = "Gates release our lovable flesh";
			dave.dialogueLine2.text = "eating corpses onto the set.";
		}
		
		else if(tuteStage == 17)
		{
			// Stage17Animation shows the flashing gate button with the tap layer off, so
			// s_ep1_gateListener's gate-opened check is what reaches stage 18.
			StartCoroutine(Stage17Animation());
		}
		
		else if(tuteStage == 18)
		{
			// Stage18Animation waits until zombieMob has been filled by s_ep1_ZombieListener, then
			// pans to the mob.
			blockingLayer.SetActiveRecursively(true);
			StartCoroutine(Stage18Animation());
		}
		
		else if(tuteStage == 19)
		{
			dave.dialogueLine1.text = "Unless they can see a Contestant,";
			dave.dialogueLine2.text = "Zombies will just stand around.";
		}
		
		else if(tuteStage == 20)
		{
			dave.dialogueLine1.text = "Tap on the set to make some";
			dave.dialogueLine2.text = "noise to attract them.";
			// blockingLayer goes off only for this stage; stage 21 turns it back on and waits for
			// a click.
			blockingLayer.SetActiveRecursively(false);
		}
		
		else if(tuteStage == 21)
		{
			blockingLayer.SetActiveRecursively(true);
			// The tap layer stays off from here, and of the listeners shown only
			// s_ep1_gateListener's contestant-death latch is still unfired, so it is what reaches
			// stage 22.
			StartCoroutine(Stage21Animation());
		}
		
		else if(tuteStage == 22)
		{
			blockingLayer.SetActiveRecursively(true);
			// ZoomTo reads contestant1.lastContestantDeathPosition, so that position needs to be
			// set by the time this stage begins.
			StartCoroutine(ZoomTo());
		}
		
		else if(tuteStage == 23)
		{
			dave.dialogueLine1.text = "'Show 'em guts and they'll";
			dave.dialogueLine2.text = "go nuts,' as marketing says.";
		}
		
		else if(tuteStage == 24)
		{
			dave.dialogueLine1.text = "Well that about wraps up";
			dave.dialogueLine2.text = "this broadcast test.";
		}
		
		else if(tuteStage == 25)
		{
			dave.dialogueLine1.text = "Get a good nights sleep Director,";
			dave.dialogueLine2.text = "tomorrow night we go live!";
		}
		
		else if(tuteStage == 26)
		{
			// dave slides off over 1 s while EndEpisode fades to black at the same time.
			dave.MoveDaveOffLeft(1f);
			dave.speechBubbleSml.SetActiveRecursively(false);
			dave.speechBubbleLrg.SetActiveRecursively(false);
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);	
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			
			StartCoroutine(EndEpisode());
		}
	}
	
	IEnumerator Stage8Animation()
	{
		dave.speechBubbleLrg.SetActiveRecursively(false);
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.dialogueLine1.gameObject.SetActiveRecursively(false);
		dave.dialogueLine2.gameObject.SetActiveRecursively(false);
		dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		
		yield return new WaitForSeconds(2f);
		
		tapToProceedLayer.SetActiveRecursively(true);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		// The KeyCam button is hidden again now that its camera has been placed.
		keyCamButton.gameObject.SetActiveRecursively(false);
		dave.dialogueLine1.text = "Great, you're already an";
		dave.dialogueLine2.text = "improvement from Bob.";
	}

	IEnumerator Stage17Animation()
	{
		// Everything runs before the first yield, so the stage is fully set up on the frame
		// StartCoroutine is called.
		tapToProceedLayer.SetActiveRecursively(false);
		blockingLayer.SetActiveRecursively(true);
		zombieGateButton.isFeedback = true;
		dave.dialogueLine1.text = "When you're ready hit the flashing";
		dave.dialogueLine2.text = "button on the right.";
		zombieGateButton.gameObject.SetActiveRecursively(true);
		blockingLayer.SetActiveRecursively(true);
		yield return null;
	}
	
	/// <summary>
	/// Eases in with a rising lerp factor, then keeps chasing mob[0] with a factor of
	/// Time.deltaTime until isFollowContestants is cleared; at 60 fps, i grows by about 0.0083 a
	/// frame and reaches 1 after about 120 frames, or 2 s.
	/// </summary>
	IEnumerator FollowContestant()
	{
		float i = 0f;
		// Set true at the start, so the first loop runs even if an earlier stage cleared the flag.
		isFollowContestants = true;
		
		while(i < 1f && isFollowContestants)
		{
			i += Time.deltaTime * 0.5f;
			
			// The target keeps the camera's height and sits 10 units behind mob[0] on the z axis.
			gameCamera.transform.position = Vector3.Lerp(gameCamera.transform.position, 
			new Vector3( contestant1.mob[0].transform.position.x, gameCamera.transform.position.y, contestant1.mob[0].transform.position.z - 10f),
			i);
			
			yield return null;
		}
		
		while(isFollowContestants)
		{			
			gameCamera.transform.position = Vector3.Lerp(gameCamera.transform.position, 
			new Vector3( contestant1.mob[0].transform.position.x, gameCamera.transform.position.y, contestant1.mob[0].transform.position.z - 10f),
			Time.deltaTime);

			yield return null;
		}
	}
	
	/// <summary>
	/// Waits 1 s, then eases the camera toward the fixed point (5, current height, -70) for about 2
	/// s, since i rises by half of Time.deltaTime each frame, before re-enabling the tap layer.
	/// </summary>
	IEnumerator MoveCamToGate()
	{
		isFollowContestants = false;
		
		dave.dialogueLine1.text = "Let's check the Zombie Gates,";
		dave.dialogueLine2.text = "shall we?";
		
		yield return new WaitForSeconds(1f);
		
		float i = 0f;
		
		while(i < 1f)
		{
			i += Time.deltaTime * 0.5f;
			
			gameCamera.transform.position = Vector3.Lerp(gameCamera.transform.position, 
			new Vector3( 5f, gameCamera.transform.position.y, -70f),
			i);
			
			yield return null;
		}
		tapToProceedLayer.SetActiveRecursively(true);
		isFollowContestants = false;
	}

	/// <summary>
	/// Polls each frame until zombieMob is set; if it never is, this coroutine keeps waiting and
	/// the tap layer is never turned back on.
	/// </summary>
	IEnumerator Stage18Animation()
	{
		bool isMobFilled = false;
		
		while(!isMobFilled)
		{
			if(zombieMob != null)
				isMobFilled = true;
				
			yield return null;
		}
		
		float i = 0f;
		
		// Runs for 2.5 s, but Vector3.Lerp clamps its factor to 1, so once i passes 1 the camera
		// snaps to the moving mob each frame.
		while(i < 2.5f)
		{
			i += Time.deltaTime;
			gameCamera.transform.position = Vector3.Lerp(gameCamera.transform.position, 
			new Vector3( zombieMob.mob[0].transform.position.x, gameCamera.transform.position.y, zombieMob.mob[0].transform.position.z - 10f),
			i);
			yield return null;
		}
		
		dave.gameObject.SetActiveRecursively(true);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine1.text = "Hrm, loveable yes.";
		dave.dialogueLine2.text = "Intelligent... no.";
		yield return new WaitForSeconds(0.5f);
		tapToProceedLayer.SetActiveRecursively(true);		
	}
	
	/// <summary>
	/// Waits 0.5 s before polling, so only a mouse press made after the new text appears counts as
	/// the click.
	/// </summary>
	IEnumerator Stage21Animation()
	{
		tapToProceedLayer.SetActiveRecursively(false);
		isFollowContestants = false;
		
		dave.dialogueLine1.text = "Bring the zombies to the";
		dave.dialogueLine2.text = "contestant and enjoy the show.";
		yield return new WaitForSeconds(0.5f);
		
		bool isClick = false;
		
		while(!isClick)
		{
			if(Input.GetKeyDown(KeyCode.Mouse0))
				isClick = true;

			yield return null;
		}
		
		// After the click, camera movement and zoom are unlocked, the tap particle plays, and dave
		// is hidden entirely.
		inputManager.isMovementAllowed = true;
		inputManager.isZoomAllowed = true;
		
		tapParticle.Play();
		blockingLayer.SetActiveRecursively(false);
		
		dave.speechBubbleLrg.SetActiveRecursively(false);
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.dialogueLine1.gameObject.SetActiveRecursively(false);
		dave.dialogueLine2.gameObject.SetActiveRecursively(false);
		dave.gameObject.SetActiveRecursively(false);
	}

	IEnumerator Stage22Animation()
	{
		yield return new WaitForSeconds(2.5f);
		
		dave.gameObject.SetActiveRecursively(true);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine1.text = "Hah-HA! That's what the";
		dave.dialogueLine2.text = "audience likes to see!";
		yield return new WaitForSeconds(0.5f);
		
		isFollowContestants = false;
		blockingLayer.SetActiveRecursively(false);
		tapToProceedLayer.SetActiveRecursively(true);	
		
	}
	/// <summary>
	/// Pans to 12 units behind the contestant's death position at the camera's height, then narrows
	/// the field of view to 30; with the speeds 0.4 and 1.4, t reaches 1 after 2.5 and about 0.71
	/// units of accumulated s_gen_time.delta.
	/// </summary>
	IEnumerator ZoomTo()
	{
		float t 		= 0;
		float panSpeed 	= 0.4f;

		float targetX 	= contestant1.lastContestantDeathPosition.x;
		float targetY 	= gameCamera.position.y;
		float targetZ 	= contestant1.lastContestantDeathPosition.z - 12;
		
		Vector3 targetPos 	= new Vector3(targetX, targetY, targetZ);
		
		Vector3 camStart = gameCamera.position;
		
		while(t < 1)
		{
			t+= s_gen_time.delta * panSpeed;
			Vector3 newPos = Vector3.Lerp(camStart, targetPos, t);
			// Lerping the current position toward an already interpolated point with the same t
			// compounds the easing, and with t at 1 both lerps land exactly on targetPos.
			gameCamera.position = Vector3.Lerp(gameCamera.position, newPos, t);
			
			yield return null;
		}
		
		gameCamera.position = targetPos;
		
		dave.gameObject.SetActiveRecursively(true);
		dave.MoveDaveOnLeft(1f);
		
		t = 0;
		float zoomSpeed = 1.4f;
		Camera cam = gameCamera.GetComponent<Camera>();
		// Taken from the camera's current field of view, so the zoom starts from wherever the
		// player left it after zooming was allowed at stage 21.
		float maxZoom = cam.fieldOfView;
		
		while(t < 1)
		{
			t+= s_gen_time.delta * zoomSpeed;
			float currentZoom = Mathf.Lerp(maxZoom, 30f, t);
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, currentZoom,  t);
			yield return null;
		}	
		
		cam.fieldOfView = 30f;
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		
		dave.dialogueLine1.text = "Hah-HA! That's what the";
		dave.dialogueLine2.text = "audience likes to see!";
		yield return new WaitForSeconds(0.5f);
		blockingLayer.SetActiveRecursively(false);
		
		tapToProceedLayer.SetActiveRecursively(true);			
	}
	/// <summary>
	/// Fades the overlay alpha from 0 to 1 as t gains s_gen_time.delta each frame, re-activating
	/// the layer every frame, then records completion and loads the episode select after a further
	/// 0.5 s.
	/// </summary>
	IEnumerator EndEpisode()
	{
		fadeToBlackLayer.active = true;
		// Color is a struct, so this copy is changed and written back to the material on each
		// frame of the fade.
		Color materialColor = fadeToBlackLayer.gameObject.renderer.material.color;
		
		float t = 0f;
		float fadeSpeed = 1f;
		
		while(t < 1f)
		{
			t += s_gen_time.delta * fadeSpeed;
			materialColor.a = Mathf.Lerp(0f, 1f, t);
			fadeToBlackLayer.gameObject.renderer.material.color = materialColor;
			fadeToBlackLayer.active = true;
			yield return null;
		}
		
		// The flag is set only after the fade completes, so leaving the scene during the fade
		// leaves it false.
		s_gen_saveData.lvl_01_TuteComplete = true;
		
		yield return new WaitForSeconds(0.5f);
		
		LoadEpSelect();
	}
	
	void LoadEpSelect()
	{
		// Do all this to go to the episode select screen as if we were in the game.
		DontDestroyOnLoad(this);
		// OnLevelWasLoaded compares the loaded index with this same LevelOrder.Game value to know
		// when to take over the menu.
		Application.LoadLevel((int)LevelOrder.Game);
	}
	
	void OnLevelWasLoaded(int lvl)
	{
		// Any other level being loaded leaves this object alive with nothing further started.
		if(lvl == (int)LevelOrder.Game)
			StartCoroutine(LookForMenuManager());
	}
	
	/// <summary>
	/// Polls each frame until the object named Camera carries an s_menu_introManager; if no object
	/// with that name exists, Find returns null and the GetComponent call throws, ending the
	/// coroutine.
	/// </summary>
	IEnumerator LookForMenuManager()
	{
		s_menu_introManager manager = null;
		bool isManagerFound = false;
		
		while(!isManagerFound)
		{
			manager = GameObject.Find("Camera").GetComponent<s_menu_introManager>();
			
			if(manager != null)
				isManagerFound = true;
			
			yield return null;
		}
		// Stops whatever the intro manager had running before the static menuState is overwritten
		// and ChangeMenu applies it.
		manager.StopAllCoroutines();
		
		s_menu_introManager.menuState = MenuState.EpSelect;
		
		manager.ChangeMenu();
		
		s_menu_ScoreTallyScroll scroll = GameObject.Find("Moving").GetComponent<s_menu_ScoreTallyScroll>();
		
		// The index and the transform are set together, so the scroll's currentPos matches the
		// pos3 position it is shown at.
		scroll.currentPos = 3;
		scroll.transform.position = scroll.pos3.position;
		
		// Removes the carried-over tutorial object once the menu has been switched.
		Destroy(this.gameObject);
	}	
}
