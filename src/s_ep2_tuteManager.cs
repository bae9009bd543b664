/*
 * Runs the episode-two tutorial as a numbered sequence of stages. Each call to Proceed adds one to
 * tuteStage, and UpdateTutorial then applies that stage's dialogue, layers, buttons and pause
 * state. Proceed is called from outside and also by this class's own Invoke timers: one when
 * showtime begins, and one at stage 13. Update moves the camera along with the contestants while
 * isFocusContestants is set. The last stage fades to black, sets the save flag and loads the Game
 * level. This object survives the load so it can switch the menu to episode select, and then it
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class s_ep2_tuteManager : MonoBehaviour
{
	// public
	public s_gen_daveManager dave;
	public GameObject tapToProceedLayer;
	public GameObject blockingLayer;
	public GameObject fadeToBlackLayer;
	/// <summary>
	/// The tutorial only starts from Start when this is true. Proceed still moves through the
	/// stages if something else calls it.
	/// </summary>
	public bool isRunTute;
	
	// private
	private int tuteStage;
	
	// Button & Visual References
	public s_AStar_Input inputManager;
	public s_Button keyCamButton;
	public s_Button showtimeButton;
	public s_Button fillCamButton;
	public s_Button miniMapButton;
	public s_Button mapToggleButton;
	public s_Button undoButton;
	#region button disabling for tutorial
		public s_Button zombieGateButton;
		public s_Button medkitButton;
		public s_Button firearmsButton;
	#endregion
	
	// Cameras
	private bool isShowtimeStarted;	
	public s_PlaceCam camToHide1;
	
	// UI
	public TextMesh budgetText;
	public TextMesh ratingsText;
	public TextMesh timerText;
	
	// Mobs
	public Transform gameCamera;
	public Transform contestants;
	public s_AStar_Mob_Control contestantsMob;
	public GameObject contestantsVisuals1, contestantsVisuals2;
	/// <summary>
	/// Set at stage 12 and cleared at stage 14. While it is true, Update overwrites the camera
	/// position every frame.
	/// </summary>
	private bool isFocusContestants;

    
    // Event Handling
    #region Event Handling
    private void Start()
    {
		if(isRunTute) InitialiseTutorial();
    }
	
	public void Proceed()
	{
		// The increment comes before the update, so the first Proceed reaches the stage-1 branch
		// rather than replaying stage 0.
		tuteStage++;
		UpdateTutorial();
	}
	
	void InitialiseTutorial()
	{
		inputManager.isMovementAllowed = false;
		blockingLayer.SetActiveRecursively(false);
		tapToProceedLayer.SetActiveRecursively(true);
		dave.transform.position = dave.leftOn.position;
		dave.SetDaveFacing(false);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		dave.dialogueLine1.text = "Welcome back";
		dave.dialogueLine2.text = "to the set.";
		
		// GUI Undo button is accidentally enabled if you've tut'd before
		// Showtimebutton is too
		Invoke("HideGUICamsContestants", 0.01f);
	}
    #endregion

    
    // Tutorial Logic
    void Update()
	{
		// Reads a static flag from the game manager and reacts only to its first true frame. The
		// Proceed runs 3.35 s after showtime starts.
		if (s_gen_managerGame.isShowtime && !isShowtimeStarted)
		{
			isShowtimeStarted = true;
			Invoke("Proceed", 3.35f);
		}
		
		if (isFocusContestants)
		{
			// The camera keeps its own height and sits 6 units behind the contestants on z. For
			// example, contestants at (10, 0, 20) with the camera at y 15 put the camera at (10,
			// 15, 14).
			float x = contestants.position.x;
			float y = gameCamera.position.y;
			float z = contestants.position.z - 6;
			
			gameCamera.position = new Vector3(x, y, z);
		}
	}
	
	void HideGUICamsContestants()
	{
		showtimeButton.gameObject.SetActiveRecursively(false);
		keyCamButton.gameObject.SetActiveRecursively(false);
		undoButton.gameObject.SetActiveRecursively(false);
		camToHide1.gameObject.SetActiveRecursively(false);
	}
	
	void UpdateTutorial()
	{	
		// Each stage is entered once, in order, by a single Proceed. State set in one stage, such
		// as which dialogue lines are active, carries into the next stages unless they change it.
		if(tuteStage == 1)
		{
			// REINTRO - 2 lines
			
			tapToProceedLayer.SetActiveRecursively(true);
			dave.transform.position = dave.leftOn.position;
			dave.SetDaveFacing(false);
			dave.speechBubbleLrg.SetActiveRecursively(true);
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			dave.dialogueLine1.text = "Right. We've had good feedback";
			dave.dialogueLine2.text = "from the suits upstairs.";
		}
		else if(tuteStage == 2)
		{
			// REINTRO - 3 lines
			
			dave.dialogueLine1.text = "So today we start the first episode";
			dave.dialogueLine2.text = "of the greatest show left on Earth!";
			
		}
		else if(tuteStage == 3)
		{
			// LARGER SET INTRO - 4 lines
			
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			dave.dialogueLine1.text = "Our crew cleaned up more of";
			dave.dialogueLine2.text = "that neighborhood so we have a"; 
			dave.dialogueLine3.text = "larger set now!";
		}
		else if(tuteStage == 4)
		{
			// CAMS INTRO
			
			dave.dialogueLine3.gameObject.SetActiveRecursively(false);
			dave.dialogueLine1.text = "That means we need to place more";
			dave.dialogueLine2.text = "cameras to record those contestants!";
		}
		else if(tuteStage == 5)
		{
			dave.dialogueLine1.text = "You have 3 Key Cameras. These";
			dave.dialogueLine2.text = "are big cameras with a large range.";
		}
		else if(tuteStage == 6)
		{
			dave.dialogueLine1.text = "Place them now to cover as";
			dave.dialogueLine2.text = "much ground as possible.";
		}
		else if(tuteStage == 7)
		{
			// Stage 7 hides Dave and the tap layer, so the player can no longer tap forward. The
			// next stage has to come from a Proceed call made after the Key Camera is used.
			dave.MoveDaveOffLeft(1.0f);
			tapToProceedLayer.SetActiveRecursively(false);
			dave.speechBubbleLrg.SetActiveRecursively(false);
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			keyCamButton.gameObject.SetActiveRecursively(true);
			keyCamButton.isFeedback = true;
		}
		else if(tuteStage == 8)
		{
			// cam placement detected
			
			StartCoroutine(ReadyForShowtime());
		}
		else if(tuteStage == 9)
		{
			// just did cams
			
			blockingLayer.SetActiveRecursively(true);
			dave.gameObject.SetActiveRecursively(false);
			dave.speechBubbleSml.SetActiveRecursively(false);
			dave.speechBubbleLrg.SetActiveRecursively(false);
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
		}
		else if(tuteStage == 10)
		{
			zombieGateButton.gameObject.SetActiveRecursively(false);
			medkitButton.gameObject.SetActiveRecursively(false);
			firearmsButton.gameObject.SetActiveRecursively(false);
			// isPause is static on s_AStar_Input, so it pauses input for every user of that class,
			// not only this tutorial. Stage 13 clears it.
			s_AStar_Input.isPause = true;
			blockingLayer.SetActiveRecursively(false);
			tapToProceedLayer.SetActiveRecursively(true);
			dave.gameObject.SetActiveRecursively(true);
			dave.transform.position = dave.leftOn.position;
			dave.speechBubbleSml.SetActiveRecursively(true);
			dave.SetSpeechFacing(false);
			dave.SetDaveFacing(false);
			miniMapButton.gameObject.SetActiveRecursively(false);
			contestantsVisuals1.gameObject.SetActiveRecursively(true);
			contestantsVisuals2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine3.text = "IT'S SHOWTIME!!!";
			dave.dialogueLine3.gameObject.SetActiveRecursively(true);
			mapToggleButton.gameObject.SetActiveRecursively(false);
		}
		else if(tuteStage == 11)
		{
			// showtime started
			dave.dialogueLine2.gameObject.active = true;
			dave.dialogueLine3.gameObject.active = false;
			dave.speechBubbleSml.SetActiveRecursively(false);
			dave.speechBubbleLrg.SetActiveRecursively(true);
			dave.dialogueLine1.text = "Welcome to the first";
			dave.dialogueLine2.text = "Episode of the season!";
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			// contestants visible
		}
		else if(tuteStage == 12)
		{
			dave.dialogueLine1.text = "Let's see what tonights";
			dave.dialogueLine2.text = "contestants are up to!";
			isFocusContestants = true;
		}
		else if(tuteStage == 13)
		{
			blockingLayer.SetActiveRecursively(true);
			tapToProceedLayer.SetActiveRecursively(false);
			s_AStar_Input.isPause = false;
			dave.gameObject.SetActiveRecursively(false);
			dave.speechBubbleSml.SetActiveRecursively(false);
			dave.speechBubbleLrg.SetActiveRecursively(false);
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			// The tutorial moves on to stage 14 by itself 8 s after the blocking layer goes up.
			Invoke("Proceed", 8.0f);
		}
		else if(tuteStage == 14)
		{
			// contestants attacked
			
			blockingLayer.SetActiveRecursively(false);
			tapToProceedLayer.SetActiveRecursively(true);
			isFocusContestants = false;
			s_AStar_Input.isPause = true;
			dave.gameObject.SetActiveRecursively(true);
			dave.speechBubbleSml.SetActiveRecursively(false);
			dave.speechBubbleLrg.SetActiveRecursively(true);
			dave.dialogueLine1.gameObject.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine1.text = "Notice how you can't cover";
			dave.dialogueLine2.text = "the whole neighbourhood?";
		}
		else if(tuteStage == 15)
		{
			dave.dialogueLine1.text = "This is why efficient placement";
			dave.dialogueLine2.text = "is important pre-show.";
		}
		else if(tuteStage == 16)
		{
			dave.dialogueLine1.text = "Placing Fill Cameras during";
			dave.dialogueLine2.text = "showtime can help.";
		}
		else if(tuteStage == 17)
		{
			dave.dialogueLine1.text = "They are smaller cameras that don't";
			dave.dialogueLine2.text = "see as much as Key Cameras.";
		}
		else if(tuteStage == 18)
		{
			dave.dialogueLine1.text = "But they can be invaluable in";
			dave.dialogueLine2.text = "filling small coverage gaps.";
		}
		else if(tuteStage == 19)
		{
			tapToProceedLayer.SetActiveRecursively(false);
			mapToggleButton.gameObject.SetActiveRecursively(true);
			mapToggleButton.isFeedback = true;
			dave.dialogueLine1.text = "Open up the overhead camera now.";
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
		}
		else if(tuteStage == 20)
		{
			// open overhead detected
			
			inputManager.isMovementAllowed = true;
			mapToggleButton.gameObject.SetActiveRecursively(false);
			tapToProceedLayer.SetActiveRecursively(true);
			dave.dialogueLine2.gameObject.SetActiveRecursively(true);
			dave.dialogueLine1.text = "From this screen you can place";
			dave.dialogueLine2.text = "Fill Cams during the show.";
		}
		else if(tuteStage == 21)
		{
			dave.dialogueLine1.text = "But each one you place costs money";
			dave.dialogueLine2.text = "and will detract from your budget.";
		}
		else if(tuteStage == 22)
		{
			dave.dialogueLine1.text = "As the Director it is your job to";
			dave.dialogueLine2.text = "decide how many is too many.";
		}
		else if(tuteStage == 23)
		{
			StartCoroutine(FillCamPlacement()); // cam placed detected
		}
		else if(tuteStage == 24)
		{
			StartCoroutine(FillCamPlaced());
		}
		else if(tuteStage == 25)
		{
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
			dave.dialogueLine1.text = "KILL THEM!";

			// The contestants' mob is sent down the path named "_AlphaPath".
			contestantsMob.ReassignPath("_AlphaPath");
		}
		else if(tuteStage == 26)
		{
			// zombies at contestants explaining scorer/deaths
			tapToProceedLayer.SetActiveRecursively(false);
			dave.gameObject.SetActiveRecursively(false);
			dave.speechBubbleSml.SetActiveRecursively(false);
			dave.speechBubbleLrg.SetActiveRecursively(false);
			dave.dialogueLine1.gameObject.SetActiveRecursively(false);
			dave.dialogueLine2.gameObject.SetActiveRecursively(false);
		}
		else if(tuteStage == 27)
		{
			// contestant death happens, add ratings and death data
			
			StartCoroutine(ContestantsDead());
		}
		else if(tuteStage == 28)
		{
			dave.dialogueLine1.text = "Let's hope it wasn't beginners luck.";
			dave.dialogueLine2.text = "See you tomorrow night Director.";
		}
		else if(tuteStage == 29)
		{
			// EndEpisode ends in a scene load, so no stage after 29 is ever reached in this scene.
			StartCoroutine(EndEpisode());
		}
	}
	
	/// <summary>
	/// Dave is moved in over 1.0 s, and the 1.5 s wait lets that movement finish before the bubble,
	/// dialogue and showtime button appear.
	/// </summary>
	IEnumerator ReadyForShowtime()
	{
		dave.MoveDaveOnRight(1.0f);
		dave.SetDaveFacing(true);
		dave.SetSpeechFacing(true);
		yield return new WaitForSeconds(1.5f);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		showtimeButton.gameObject.SetActiveRecursively(true);			
		dave.dialogueLine1.text = "When you're ready, hit ";
		dave.dialogueLine2.text = "transmit and we'll go LIVE!.";
		showtimeButton.isFeedback = true;
	}
	
	IEnumerator FillCamPlacement()
	{
		s_AStar_Input.isPause = false;
		camToHide1.gameObject.SetActiveRecursively(true);
		camToHide1.isHideForTute = false;
		tapToProceedLayer.SetActiveRecursively(false);
		dave.dialogueLine1.text = "Place one now and see";
		dave.dialogueLine2.text = "if we can find them.";
		fillCamButton.gameObject.SetActiveRecursively(true);
		fillCamButton.isFeedback = true;
		
		// StartCoroutine runs the body straight away up to this yield, so the whole stage setup is
		// applied on the same frame.
		yield return null;
	}
	
	IEnumerator FillCamPlaced()
	{
		// The coroutine waits 0.5 s by adding s_gen_time.delta every frame instead of using
		// WaitForSeconds. Only after that are the contestant renderers turned back on.
		float time = 0;
		while(time < 0.5f)
		{
			time += s_gen_time.delta;
			yield return null;
		}
		
		contestantsVisuals1.renderer.enabled = true;
		contestantsVisuals2.renderer.enabled = true;
		tapToProceedLayer.SetActiveRecursively(true);
		dave.dialogueLine1.text = "A-HA! There they are! Now let's";
		dave.dialogueLine2.text = "give the audience their show.";
		miniMapButton.gameObject.SetActiveRecursively(true);
		miniMapButton.isFeedback = true;
		inputManager.isMovementAllowed = true;
	}
	
	IEnumerator ContestantsDead()
	{
		// This only starts ZoomTo and returns. The pan and zoom then run as a separate coroutine.
		StartCoroutine(ZoomTo());
		yield return null;
	}
	
	IEnumerator ZoomTo()
	{
		float t = 0;
		float panSpeed = 0.4f;
		
		// The target keeps the camera's current height and sits 12 units behind the last
		// contestant death on z.
		float targetX = contestantsMob.lastContestantDeathPosition.x;
		float targetY = gameCamera.position.y;
		float targetZ = contestantsMob.lastContestantDeathPosition.z - 12;
		Vector3 targetPos = new Vector3(targetX, targetY, targetZ);
		
		Vector3 camStart = gameCamera.position;
		
		while(t < 1)
		{
			// With panSpeed 0.4, t reaches 1 after a total delta of about 2.5. Each frame moves
			// the camera part of the way toward a point that is itself lerped toward the target.
			// For example, at t = 0.5 the camera moves halfway to the midpoint, which gives an
			// eased pan.
			t += s_gen_time.delta * panSpeed;

			Vector3 newPos = Vector3.Lerp(camStart, targetPos, t);
			gameCamera.position = Vector3.Lerp(gameCamera.position, newPos, t);
			yield return null;
		}
		// The camera is placed exactly on the target after the loop, and Dave is brought on only
		// after the pan.
		gameCamera.position = targetPos;
		dave.gameObject.SetActiveRecursively(true);
		dave.MoveDaveOnLeft(1.0f);
		
		t = 0;
		float zoomSpeed = 1.4f;
		Camera cam = gameCamera.GetComponent<Camera>();
		float maxZoom = cam.fieldOfView;
		while(t < 1)
		{
			// With zoomSpeed 1.4, the zoom to a 30-degree field of view takes a total delta of
			// about 0.71. It starts from whatever fieldOfView the camera had and uses the same
			// double lerp as the pan.
			t += s_gen_time.delta * zoomSpeed;
			
			float currentZoom = Mathf.Lerp (maxZoom, 30.0f, t);
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, currentZoom, t);
			
			yield return null;
		}
		cam.fieldOfView = 30;
		
		dave.speechBubbleSml.SetActiveRecursively(false);
		dave.speechBubbleLrg.SetActiveRecursively(true);
		dave.dialogueLine1.gameObject.SetActiveRecursively(true);
		dave.dialogueLine2.gameObject.SetActiveRecursively(true);
		dave.dialogueLine3.gameObject.SetActiveRecursively(false);
		
		dave.dialogueLine1.text = "And the crowd goes wild!";
		dave.dialogueLine2.text = "A good start to the season.";
		
		// The blocking layer stays up for 0.5 s after the dialogue appears. Then the tap layer
		// takes over, so the player can proceed to stage 28.
		yield return new WaitForSeconds(0.5f);
		blockingLayer.SetActiveRecursively(false);
		tapToProceedLayer.SetActiveRecursively(true);
	}
	
	IEnumerator EndEpisode()
	{
		fadeToBlackLayer.active = true;
		// Color is a struct, so this is a copy. It must be written back to the material every
		// frame for the fade to show.
		Color materialColor = fadeToBlackLayer.gameObject.renderer.material.color;
		
		float t = 0;
		float fadeSpeed = 1f;
		

		while(t < 1)
		{
			t += s_gen_time.delta * fadeSpeed;
			// With fadeSpeed 1, the alpha goes from 0 to 1 over a total delta of 1. Mathf.Lerp
			// clamps t, so the last frame is fully opaque.
			materialColor.a = Mathf.Lerp (0, 1, t);
			fadeToBlackLayer.gameObject.renderer.material.color = materialColor;
			
			yield return null;
		}
		
		// The completion flag is set only after the fade finishes, just before the level change.
		s_gen_saveData.lvl_02_TuteComplete = true;
		
		LoadEpSelect();
	}
	
	void LoadEpSelect()
	{
		// Keeps this object alive across the level load, so that OnLevelWasLoaded and
		// LookForMenuManager can run in the new scene.
		DontDestroyOnLoad(this);
		Application.LoadLevel((int)LevelOrder.Game);
	}
	
	void OnLevelWasLoaded(int lvl)
	{
		// Reacts only when the level that loads is Game, the same index LoadEpSelect loaded.
		if(lvl == (int)LevelOrder.Game)
		{
			StartCoroutine(LookForMenuManager());
		}
	}
	
	IEnumerator LookForMenuManager()
	{
		s_menu_introManager manager = null;
		bool isManagerFound = false;
		
		// Polls once per frame until the object named "Camera" carries an s_menu_introManager
		// component.
		while(!isManagerFound)
		{
			manager = GameObject.Find("Camera").GetComponent<s_menu_introManager>();
			
			if(manager != null)
			{
				isManagerFound = true;
			}
			yield return null;
		}
		
		// The manager's running coroutines are stopped before its static menuState is forced to
		// EpSelect. ChangeMenu then applies that state.
		manager.StopAllCoroutines();
		s_menu_introManager.menuState = MenuState.EpSelect;	
		manager.ChangeMenu();
		s_menu_ScoreTallyScroll scroll = GameObject.Find("Moving").GetComponent<s_menu_ScoreTallyScroll>();
		// The index and the transform are both set to position 3, so the scroll's stored position
		// matches where it is drawn.
		scroll.currentPos = 3;
		scroll.transform.position = scroll.pos3.position;
		
		// Removes the object kept by DontDestroyOnLoad once the menu has been set.
		Destroy(this.gameObject);
	}
}
