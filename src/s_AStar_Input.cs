/*
 * Turns player input into camera moves, button clicks and item placement on an A* grid, for both
 * game and menu scenes. Each frame Update freezes or resumes time, then runs MouseInputs (only
 * when isDebug is set) and TouchInputs in game scenes, or MenuClick in menu scenes. A press
 * records its start point and the button under it through StartClick. Movement beyond
 * minTapMovement turns the press into a drag that pans the main or mini-map camera inside the map
 * bounds. A release that is still a tap is hit-tested again and passed to CheckClick, which clicks
 * a button, recenters the main camera from the mini-map, or acts on the ground according to the
 * static buttonActive mode and s_gen_managerGame.isShowtime. The static isPause, isMiniMapView and
 * buttonActive are shared with any other class that reads or sets them.
 */
using UnityEngine;
using System.Collections;

public class s_AStar_Input : MonoBehaviour
{
	#region Variables
	/// <summary>
	/// While true, Update holds Time.timeScale at 0, which also stops the scaled-time coroutines
	/// started here.
	/// </summary>
	public static bool isPause;	
	/// <summary>
	/// Placement mode that decides what a ground tap does in CheckClick. It is set back to None
	/// after a medkit or weapon is placed, when roadblocks run out, on StartShow, and when mini-map
	/// view is left during showtime.
	/// </summary>
	public static ButtonActive buttonActive;
	public  Camera mainCamera;
	public s_MiniMapCam miniMapCamera;
	public Camera guiCamera; 
	public s_AStar_Grid gridBig;
    /// <summary>
    /// True while the mini-map view is shown. It freezes time, and drag, zoom and tap input go to
    /// the mini-map camera instead of the main camera.
    /// </summary>
    public static bool isMiniMapView = false;
    public Vector3 startPos = Vector3.zero;
    /// <summary>
    /// Pan multiplier, applied per frame to a pixel delta or to the 30-unit mouse step. Update
    /// writes 0.1 into it every frame.
    /// </summary>
    public float speed = 0.1f;
    /// <summary>
    /// Screen position of the current pointer. Its z is copied from the camera in use, and it is
    /// shared by the input methods, StartClick and CheckClick.
    /// </summary>
    public Vector3 clickPos;
    /// <summary>
    /// Offset added to the picked ground point when the main camera is recentered: x goes to world
    /// x and y goes to world z.
    /// </summary>
    public Vector2 camOffset = new Vector2(5.0f, 0.0f);
    /// <summary>
    /// Update sets this to true every frame. It turns false only in frames where the pointer is
    /// more than minTapMovement from startPos, or where a touch is cancelled.
    /// </summary>
    public bool isTap;
    public bool isButton;
    public bool isMiniMap;
    /// <summary>
    /// Seconds the health placement button stays hidden after a medkit is placed.
    /// </summary>
    public float HeatlhCooldownTime;
    /// <summary>
    /// Seconds the weapon placement button stays hidden after a firearm is placed.
    /// </summary>
    public float WeaponCooldownTime;
    private Vector3 oldTouchPos;
    private Vector3 moveDir;
    private float moveDist;
    private Vector3 targetPos;
    /// <summary>
    /// Screen distance that separates a tap from a drag. With no camera move, a press at (100,100)
    /// and a release at (112,116) are exactly 20 apart. That is not greater than 20, so it is still
    /// a tap.
    /// </summary>
    private float minTapMovement = 20.0f;
    public s_Button button;
	public bool isDebug;
	public AudioClip buttonPress;
	public AudioClip itemPlace;
	public AudioClip roadblockPlace;
	public AudioClip negativeFeedback;
	public GameObject knockFeedback;
	public AudioClip zombieTargetMoveFeedback;
	private AudioSource guiAudio;

    public s_firearms weaponObj;
    public s_medkits healthObj;
    public GameObject roadblockObj;
    public Transform zombieTarget;
    public Transform unitsGroup;
    /// <summary>
    /// Lower corner of the pannable area. Cameras that pass it on x or z are put back 0.1 inside
    /// it.
    /// </summary>
    public Transform mapExtreemMin;
    /// <summary>
    /// Upper corner of the pannable area, used the same way as mapExtreemMin.
    /// </summary>
    public Transform mapExtreemMax;
    /// <summary>
    /// Scales mouse-wheel and pinch input into changes of the 0–1 zoom factors.
    /// </summary>
    public float zoomSpeed = 2f;
    /// <summary>
    /// Mini-map orthographic size at zoom factor 1, the closest view.
    /// </summary>
    public float maxZoom = 20f;
    /// <summary>
    /// Mini-map orthographic size at zoom factor 0. Start overwrites it with the mini-map camera's
    /// starting size, so factor 0 means the starting view.
    /// </summary>
    public float minZoom = 56f;
    /// <summary>
    /// Pinch zoom factor for the mini-map. 0 gives minZoom and 1 gives maxZoom.
    /// </summary>
    private float miniMapCamZoom;
    /// <summary>
    /// Pinch zoom factor for the main camera. 0 gives minZoomMain and 1 gives maxZoomMain.
    /// </summary>
    private float mainCamZoom;
    public bool isMainMenu;
    public s_AStar_Node[,] gridtest;
    public s_AStar_Node[,] gridtestBig;

    public s_gen_managerEconomy economyManager;
    public s_gen_managerButton buttonManager;
    public GameObject CamBorderObj;


    /// <summary>
    /// Mini-map camera position at Start. It is the zoomed-out anchor for wheel zoom and the
    /// position it returns to in showtime main view.
    /// </summary>
    private Vector3 mapCamPos;
    /// <summary>
    /// Value of isMiniMapView from the previous frame, used to run the view-change handling once
    /// per change.
    /// </summary>
    private bool wasMiniMapView;

    public bool isMenu;
    /// <summary>
    /// Mouse-wheel zoom factor, shared by the mini-map and main camera wheel zoom.
    /// </summary>
    private float scrollZoom;
    public bool isLocked;
    public s_menu_ScoreTallyScroll scoreTally;
    private Vector2 startPosTwo;
    private float oldTouchDist;
    private bool isTwoTap;
    private Vector3 zoomPos;
    private int oldTouchCount;
    /// <summary>
    /// Mouse position from the previous frame, used to find the drag direction.
    /// </summary>
    private Vector3 mouseOld = Vector3.zero;
    private Vector3 mouseDelta = Vector3.zero;
    /// <summary>
    /// When false, drags no longer pan either camera.
    /// </summary>
    public bool isMovementAllowed = true;
    /// <summary>
    /// When false, wheel and pinch input no longer change the zoom factors.
    /// </summary>
    public bool isZoomAllowed = true;
	#endregion

    /// <summary>
    /// Static fields keep their values across scene loads, so the pause and mini-map flags are
    /// reset here.
    /// </summary>
    void Start()
    {
		isPause = false;
        // The GUI sound source is looked up among the main camera's children; every feedback sound
        // here plays through it.
        guiAudio = mainCamera.GetComponentInChildren<AudioSource>();
        isMiniMapView = false;
        // Game scenes look up their managers and the mini-map camera. Menu scenes keep whatever
        // the Inspector assigned.
        if(!isMenu)
        {
            economyManager = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerEconomy>();
            buttonManager = FindObjectOfType(typeof(s_gen_managerButton)) as s_gen_managerButton;
            miniMapCamera = FindObjectOfType(typeof(s_MiniMapCam)) as s_MiniMapCam;
        }
        if(miniMapCamera != null)
        {
            // Remembered so showtime and wheel zoom can return the mini-map to its starting place.
            mapCamPos = miniMapCamera.transform.position;
            minZoom = miniMapCamera.GetComponent<Camera>().orthographicSize;
        }
        // Runs for the lifetime of this component, since the loop never exits.
        StartCoroutine(CollectGarbage());
    }

    /// <summary>
    /// Forces a full garbage collection once a second and discards the memory figure it returns.
    /// WaitForSeconds counts scaled time, so no collection happens while Time.timeScale is 0.
    /// </summary>
    IEnumerator CollectGarbage()
    {
        while(true)
        {
            yield return new WaitForSeconds(1);
            System.GC.GetTotalMemory(true);
        }
    }

    void Update()
    {
        // Overrides any Inspector value of isDebug and speed on every frame.
        isDebug = false;
        speed = 0.1f;
        // Time stops while the mini-map view is open or the game is paused, which freezes physics,
        // animation and the cooldown coroutines.
        if(isMiniMapView || (isPause))
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1;
        }
        if(!isMenu)
        {
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                // Escape reloads the scene at the build index cast from LevelOrder.Game.
                Application.LoadLevel((int)LevelOrder.Game);
            }
            // Per-frame defaults, set before input is read. StartClick or a release may then set
            // isButton and isMiniMap for this frame only.
            isTap = true;
            isTwoTap = true;
            isMiniMap = false;
            isButton = false;
            // Mouse is handled before touch, so on a frame with both, the touch handling has the
            // last word on clickPos and the flags.
            MouseInputs();
            TouchInputs();
            // The button last hit by CheckOverButton stays in this field until release, so it is
            // told it is active on every frame it is held.
            if(button != null)
            {
                button.IsActive();
            }
            // In showtime main view, the mini-map is kept at its home position and starting size,
            // and its pinch factor is zeroed so the next mini-map session starts zoomed out.
            if(!isMiniMapView && s_gen_managerGame.isShowtime)
            {
                miniMapCamZoom = 0f;
                CamBorderObj.SetActiveRecursively(true);
                miniMapCamera.transform.position = mapCamPos;
                miniMapCamera.camera.orthographicSize = minZoom;
            }
            else
            {
                CamBorderObj.SetActiveRecursively(false);
            }
            // While the mini-map is open, the main camera is held at its widest view (factor 0)
            // and its pinch factor is cleared.
            if(isMiniMapView)
            {
                mainCamZoom = 0f;
                mainCamera.fieldOfView = minZoomMain;
            }
        }
        else
        {
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                Application.Quit();
            }
            // Menu scenes force showtime off.
            s_gen_managerGame.isShowtime = false;
            MenuClick();
        }
        // Runs only on the frame the view flag changes during showtime, because wasMiniMapView is
        // updated after this block.
        if(s_gen_managerGame.isShowtime && isMiniMapView != wasMiniMapView)
        {
            if(isMiniMapView)
            {
                miniMapCamera.ChangeCamState(true);
                buttonManager.CamPlacementState(true);
            }
            else
            {
                miniMapCamera.ChangeCamState(false);
                // Leaving the mini-map cancels any placement mode.
                buttonActive = ButtonActive.None;
                buttonManager.CamPlacementState(false);
            }
        }
        wasMiniMapView = isMiniMapView;
    }
    #region Test
	/// <summary>
	/// Main camera field of view at zoom factor 1, the narrowest angle and so the closest view.
	/// </summary>
	private float maxZoomMain = 30f;
	/// <summary>
	/// Main camera field of view at zoom factor 0. It is also the value used when the mini-map
	/// opens and on StartShow.
	/// </summary>
	private float minZoomMain= 60f;

    /// <summary>
    /// Called on press. In showtime main view it tests both the GUI buttons and the mini-map
    /// rectangle. In mini-map view or outside showtime, button hits are tested against the mini-map
    /// camera and the mini-map rectangle is ignored. Its lasting effect is the button field set by
    /// CheckOverButton, because Update clears isButton and isMiniMap before input each frame.
    /// </summary>
    void StartClick(Vector3 clickPos)
    {
        if(s_gen_managerGame.isShowtime)
        {
            if(isMiniMapView)
            {
                isButton = CheckOverButton(clickPos, miniMapCamera.GetComponent<Camera>());
                isMiniMap = false;
            }
            else
            {
                isButton = CheckOverButton(clickPos, mainCamera);
                isMiniMap = CheckOverMiniMap(clickPos);
            }
        }
        else
        {
            isButton = CheckOverButton(clickPos, miniMapCamera.GetComponent<Camera>());
            isMiniMap = false;
        }
    }

    /// <summary>
    /// Prepares for showtime: drops any selected button and placement mode, leaves mini-map view
    /// and resets the main camera to its widest field of view.
    /// </summary>
    public void StartShow()
    {
        button = null;
        buttonActive = ButtonActive.None;
        isMiniMapView = false;
		mainCamera.fieldOfView = minZoomMain;

    }

    /// <summary>
    /// Menu-scene input. A horizontal drag scrolls the score tally within the bounds of its marker
    /// positions, and a release over a button clicks it. The mouse path runs only with isDebug set;
    /// otherwise the first touch is used.
    /// </summary>
    void MenuClick()
    {
        isButton = false;
        if(isDebug)
        {
            clickPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                Camera.main.transform.position.z);
            isButton = CheckOverButton(clickPos, Camera.main);
            if(Input.GetKey(KeyCode.Mouse0))
            {
                if(isButton)
                {
                    if(button != null)
                    {
                        button.IsActive();
                    }
                }
            }
            if(Input.GetKey(KeyCode.Mouse0))
            {
                // The delta is normalized and then scaled to 30, so any mouse movement moves the
                // tally by the same step. With speed 0.1 that is 3 units per frame; no movement
                // gives a zero vector and no step.
                mouseDelta = Vector3.Normalize(Input.mousePosition - mouseOld);
                mouseDelta = mouseDelta * 30f;
                if(scoreTally != null && !isLocked)
                {
                    float xMax = 0f;
                    float xMin = 0f;
                    // max and min pick one of the three marker transforms by number. Any value
                    // other than 1, 2 or 3 leaves that bound at 0.
                    if(scoreTally.max == 1)
                    {
                        xMax = scoreTally.pos1.position.x;
                    }
                    else if(scoreTally.max == 2)
                    {
                        xMax = scoreTally.pos2.position.x;

                    }
                    else if(scoreTally.max == 3)
                    {
                        xMax = scoreTally.pos3.position.x;

                    }
                    if(scoreTally.min == 1)
                    {
                        xMin = scoreTally.pos1.position.x;
                    }
                    else if(scoreTally.min == 2)
                    {
                        xMin = scoreTally.pos2.position.x;

                    }
                    else if(scoreTally.min == 3)
                    {
                        xMin = scoreTally.pos3.position.x;

                    }
                    // A step is taken only if the result stays strictly inside xMin−5 and xMax+5.
                    // For example, with xMax 20, a tally at x 23 and a step of +3 reaches 26,
                    // which is not below 25, so the whole step is refused rather than clamped.
                    if(scoreTally.transform.position.x + (mouseDelta.x * speed) < xMax + 5f
                       && scoreTally.transform.position.x + (mouseDelta.x * speed) > xMin- 5f)
                    {
                        scoreTally.transform.Translate((mouseDelta.x * speed),
                                                       0,
                                                       0, Space.World);
                    }
                }
            }
            if(Input.GetKeyUp(KeyCode.Mouse0))
            {
                if(scoreTally != null && !isLocked)
                {
                    // Clicks are ignored while the tally is lerping. Without a tally, or while it
                    // is locked, a release over a button clicks it directly.
                    if(!scoreTally.isLerping)
                    {
                        if(isButton)
                        {
                            if(button != null)
                            {
                                button.IsClicked();
								// No click sound for the PreCam and ShowCam button types, or on
								// the main menu.
								if(button.buttonType != ButtonType.PreCam && button.buttonType != ButtonType.ShowCam && !isMainMenu)
								{
									guiAudio.clip = buttonPress;
									guiAudio.pitch = Random.Range(0.8f,1.2f);
									guiAudio.Play();
								}
                            }
                        }
                    }
                }
                else if(isButton)
                {
                    if(button != null)
                    {
                        button.IsClicked();
						if(button.buttonType != ButtonType.PreCam && button.buttonType != ButtonType.ShowCam && !isMainMenu)
						{
							guiAudio.clip = buttonPress;
                            guiAudio.pitch = Random.Range(0.8f,1.2f);
							guiAudio.Play();
						}
                    }
                }
            }
            mouseOld = Input.mousePosition;
        }

        else if(Input.touchCount > 0)
        {
            // Only the first touch drives menu input.
            Touch inputTouch = Input.GetTouch(0);
            clickPos = new Vector3(inputTouch.position.x, inputTouch.position.y, Camera.main.transform.position.z);
            isButton = CheckOverButton(clickPos, Camera.main);
            if(isButton)
            {
                if(button != null)
                {
                    button.IsActive();
                }
            }

            //check if the touch is valid
            if(inputTouch.phase == TouchPhase.Moved && Input.touchCount == 1)
            {
                if(scoreTally != null && !isLocked)
                {
                    // The touch delta is in pixels and scaled by speed×3. A 10-pixel swipe with
                    // speed 0.1 moves the tally 3 units.
                    Vector2 touchMove = inputTouch.deltaPosition;
                    float xMax = 0f;
                    float xMin = 0f;
                    if(scoreTally.max == 1)
                    {
                        xMax = scoreTally.pos1.position.x;
                    }
                    else if(scoreTally.max == 2)
                    {
                        xMax = scoreTally.pos2.position.x;

                    }
                    else if(scoreTally.max == 3)
                    {
                        xMax = scoreTally.pos3.position.x;

                    }
                    if(scoreTally.min == 1)
                    {
                        xMin = scoreTally.pos1.position.x;
                    }
                    else if(scoreTally.min == 2)
                    {
                        xMin = scoreTally.pos2.position.x;

                    }
                    else if(scoreTally.min == 3)
                    {
                        xMin = scoreTally.pos3.position.x;

                    }
                    if(scoreTally.transform.position.x + (touchMove.x * speed * 3) < xMax + 5f
                       && scoreTally.transform.position.x + (touchMove.x * speed * 3) > xMin - 5f)
                    {
                        scoreTally.transform.Translate((touchMove.x * speed * 3),0,0, Space.World);
                    }
                }
            }

            //check end of touch
            if(inputTouch.phase == TouchPhase.Ended)
            {
                if(scoreTally != null && !isLocked)
                {
                    if(!scoreTally.isLerping)
                    {
                        if(isButton)
                        {
                            if(button != null)
                            {
                                button.IsClicked();
								// Unlike the mouse path, the touch release plays the click sound
								// for every button type unless this is the main menu.
								if(!isMainMenu)
								{
									guiAudio.clip = buttonPress;
                                    guiAudio.pitch = Random.Range(0.8f,1.2f);
									guiAudio.Play();
								}
                            }
                        }
                    }
                }
                else if(isButton)
                {
                    if(button != null)
                    {
                        button.IsClicked();
						if(!isMainMenu)
						{
							guiAudio.clip = buttonPress;
                            guiAudio.pitch = Random.Range(0.8f,1.2f);
							guiAudio.Play();
						}
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts on a confirmed tap. A mini-map hit and a button hit are each handled when their flag is
    /// set. Only a tap on neither reaches the ground actions, which depend on isShowtime and
    /// buttonActive.
    /// </summary>
    void CheckClick(Vector3 clickPos)
    {
        if(isMiniMap)
        {
            // The ground point is picked through the mini-map camera. The main camera keeps its
            // height and moves there plus camOffset; a hit at (10, 0, 30) with offset (5, 0) puts
            // it at x 15, z 30.
            Vector3 worldPos = GetWorldPosition(clickPos, miniMapCamera.camera);
            mainCamera.transform.position = new Vector3(worldPos.x + camOffset.x, mainCamera.transform.position.y, worldPos.z + camOffset.y);
        }
        if(isButton)
        {
            if(button != null)
            {
                button.IsClicked();
				// No click sound for PreCam and ShowCamPlacement buttons, or on the main menu.
				if(button.buttonType != ButtonType.PreCam && button.buttonType != ButtonType.ShowCamPlacement && !isMainMenu)
				{
					guiAudio.clip = buttonPress;
                    guiAudio.pitch = Random.Range(0.8f,1.2f);
					guiAudio.Play();
				}
            }
        }
        if(!isButton && !isMiniMap)
        {			
            s_AStar_Node clickedNode;
			if(s_gen_managerGame.isShowtime)
			{
				// In camera placement mode the ground is picked through the mini-map camera;
				// otherwise showtime picks through the main camera.
				if(buttonActive == ButtonActive.CamPlacement)
				{
					clickedNode = gridBig.GetNode(GetWorldPosition(clickPos, miniMapCamera.GetComponent<Camera>()), true);

				}
				else
				{
					clickedNode = gridBig.GetNode(GetWorldPosition(clickPos, mainCamera.camera), true);
				}
			}
			else
			{
				// Outside showtime every ground pick goes through the mini-map camera.
				clickedNode = gridBig.GetNode(GetWorldPosition(clickPos, miniMapCamera.GetComponent<Camera>()), true);
			}
			if(s_gen_managerGame.isShowtime)
			{
				// The zombie target jumps to the centre of the tapped node, found again through
				// the main camera. Feedback is spawned, and every object under unitsGroup is asked
				// to pick up the new target.
				if(buttonActive == ButtonActive.ZombieTarget)
				{
					if(zombieTarget != null)
					{
						zombieTarget.position = gridBig.GetNode(GetWorldPosition(clickPos, mainCamera.camera), true).nodePos;
						Instantiate(knockFeedback, zombieTarget.position, Quaternion.identity);
						guiAudio.clip = zombieTargetMoveFeedback;
                        guiAudio.pitch = Random.Range(0.8f,1.2f);
						guiAudio.Play();
						if(unitsGroup != null)
						{
							unitsGroup.BroadcastMessage("GetNewTarget", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				// The economy is notified before the medkit is spawned on the node and given a
				// random yaw. Its dead zone is tied to the same grid node, and it is registered in
				// the level list. The mode then ends and the health button is hidden for its
				// cooldown.
				if(buttonActive == ButtonActive.HealthPlacement)
				{
					economyManager.BroadcastMessage("PlacedHealth", SendMessageOptions.DontRequireReceiver);
					s_medkits medkit = Instantiate(healthObj, clickedNode.nodePos, Quaternion.identity) as s_medkits;
                    medkit.node = clickedNode;
                    medkit.transform.rotation = Quaternion.Euler(-90.0f, Random.Range(0,180),0);
                    s_AStar_DeadZ deadZone = medkit.GetComponent<s_AStar_DeadZ>();
                    deadZone.gridBig = gridBig;
                    deadZone.nodeBig = clickedNode;
                    s_LevelObjectList.medkits.Add(medkit);
                    buttonActive = ButtonActive.None;
					guiAudio.clip = itemPlace;
                    guiAudio.pitch = Random.Range(0.8f,1.2f);
					guiAudio.Play();
					StartCoroutine(HealthPlacementCooldown());
				}
				if(buttonActive == ButtonActive.WeaponPlacement)
				{
					economyManager.BroadcastMessage("PlacedWeapon", SendMessageOptions.DontRequireReceiver);
					// Firearms sit 0.6 units above the node and are tilted the opposite way on x
					// to medkits.
					s_firearms firearm = Instantiate(weaponObj, clickedNode.nodePos+ new Vector3(0,0.6f, 0), Quaternion.identity) as s_firearms;
                    firearm.node = clickedNode;
                    firearm.transform.rotation = Quaternion.Euler(90.0f, Random.Range(0,180),0);
                    s_AStar_DeadZ deadZone = firearm.GetComponent<s_AStar_DeadZ>();
                    deadZone.gridBig = gridBig;
                    deadZone.nodeBig = clickedNode;
                    s_LevelObjectList.firearms.Add(firearm);
                    buttonActive = ButtonActive.None;
					guiAudio.clip = itemPlace;
					guiAudio.pitch = Random.Range(0.8f,1.2f);
					guiAudio.Play();
					StartCoroutine(WeaponPlacementCooldown());
				}
				if(buttonActive == ButtonActive.CamPlacement)
				{

				}
			}
			else
			{
				// Roadblocks are placed only outside showtime.
				if(buttonActive == ButtonActive.RoadblockPlacement)
				{
					// The four neighbours are read by grid index, with indexY+1 taken as up and
					// indexY−1 as down.
					s_AStar_Node leftNode = gridBig.grid[clickedNode.indexX - 1, clickedNode.indexY];
					s_AStar_Node upNode = gridBig.grid[clickedNode.indexX, clickedNode.indexY + 1];
					s_AStar_Node rightNode = gridBig.grid[clickedNode.indexX + 1, clickedNode.indexY];
					s_AStar_Node downNode = gridBig.grid[clickedNode.indexX, clickedNode.indexY - 1];
					// A placement succeeds only when exactly one axis has an invalid neighbour. If
					// left or right is invalid while up and down are both valid, the block spans
					// left to right; in the mirrored case it spans down to up. When both axes or
					// neither has an invalid neighbour, fail stays true.
					bool fail = true;
					if(!leftNode.isValid || !rightNode.isValid)
					{
						if(!upNode.isValid || !downNode.isValid)
						{
						}
						else
						{
							fail = false;
							s_gen_saveData.LogEvent("Placed Roadblock @ " + clickedNode.nodePos.ToString());
							economyManager.episodeRoadblocks--;
							// Random.Range(-1,2) on ints yields −1, 0 or 1, so the yaw is 80, 90
							// or 100 degrees.
							GameObject roadblock = Instantiate(roadblockObj, clickedNode.nodePos, Quaternion.Euler(new Vector3(0,90 + (Random.Range(-1,2))*10,0))) as GameObject;
							
							s_Roadblock roadblockScript = roadblock.GetComponent<s_Roadblock>();
							roadblockScript.nodes.Add(leftNode);
							roadblockScript.nodes.Add(clickedNode);
							roadblockScript.nodes.Add(rightNode);
							// The three nodes are handed over in order before PlaceRoadblock runs.
							roadblockScript.PlaceRoadblock();
							// The mode stays on while roadblocks remain, so several can be placed
							// one tap at a time.
							if(economyManager.episodeRoadblocks <= 0)
							{
								buttonActive = ButtonActive.None;
							}
							guiAudio.clip = roadblockPlace;
                            guiAudio.pitch =  Random.Range(0.8f,1.2f);
							guiAudio.Play();
							
						}
					}
					else if(!upNode.isValid || !downNode.isValid)
					{
						if(!leftNode.isValid || !rightNode.isValid)
						{
						}
						else
						{
							fail = false;
							s_gen_saveData.LogEvent("Placed Roadblock @ " + clickedNode.nodePos.ToString());
							economyManager.episodeRoadblocks--;

							// The down-to-up roadblock uses a yaw of −10, 0 or 10 degrees.
							GameObject roadblock = Instantiate(roadblockObj, clickedNode.nodePos, Quaternion.Euler(new Vector3(0,0 + (Random.Range(-1,2))*10,0))) as GameObject;
							
							s_Roadblock roadblockScript = roadblock.GetComponent<s_Roadblock>();
							roadblockScript.nodes.Add(downNode);
							roadblockScript.nodes.Add(clickedNode);
							roadblockScript.nodes.Add(upNode);
							roadblockScript.PlaceRoadblock();
							if(economyManager.episodeRoadblocks <= 0)
							{
								buttonActive = ButtonActive.None;
							}
							guiAudio.clip = roadblockPlace;
                            guiAudio.pitch =  Random.Range(0.8f,1.2f);
							guiAudio.Play();
							
						}
					}
					// A failed placement is logged in every case; the negative sound plays only
					// when a clip is assigned.
					if(fail == true)
					{
						s_gen_saveData.LogEvent("Placement Failed Roadblock : Invalid position");
						if(negativeFeedback != null)
						{
							guiAudio.clip = negativeFeedback;
                            guiAudio.pitch =  Random.Range(0.8f,1.2f);
							guiAudio.Play();
						}
					}
				}
				if(buttonActive == ButtonActive.CamPlacement)
				{

				}
			}
		}
	}

    /// <summary>
    /// Finds s_gen_managerButton on the economy object by name instead of using the field, then
    /// hides the health placement button for HeatlhCooldownTime seconds. The wait uses scaled time,
    /// so the cooldown stops while time is frozen.
    /// </summary>
    public IEnumerator HealthPlacementCooldown()
    {
        s_gen_managerButton buttonManager = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerButton>();
        buttonManager.ShowHealthPlacement.SetActiveRecursively(false);
        yield return new WaitForSeconds(HeatlhCooldownTime);
        buttonManager.ShowHealthPlacement.SetActiveRecursively(true);
    }

    /// <summary>
    /// Same pattern as the health cooldown, for the weapon placement button and WeaponCooldownTime.
    /// </summary>
    public IEnumerator WeaponPlacementCooldown()
    {
        s_gen_managerButton buttonManager = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerButton>();
        buttonManager.ShowWeaponPlacement.SetActiveRecursively(false);
        yield return new WaitForSeconds(WeaponCooldownTime);
        buttonManager.ShowWeaponPlacement.SetActiveRecursively(true);
    }

    /// <summary>
    /// Mouse version of TouchInputs, active only when isDebug is true. It handles press,
    /// tap-or-drag detection, drag panning, wheel zoom, and a release that is dispatched as a tap.
    /// </summary>
    private void MouseInputs()
    {
        if(isDebug)
        {
            // clickPos takes its z from the camera that will be used for hit-testing in the
            // current view.
            if(s_gen_managerGame.isShowtime)
            {
                if(isMiniMapView)
                {
                    clickPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, miniMapCamera.transform.position.z);
                }
                else
                {
                    clickPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, mainCamera.transform.position.z);
                }
            }
            else
            {
                clickPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, miniMapCamera.transform.position.z);
            }

            if(Input.GetKeyDown(KeyCode.Mouse0))
            {
                startPos = clickPos;
                StartClick(clickPos);
            }
            if(Vector3.Distance(clickPos,startPos) > minTapMovement)
            {
                isTap = false;
            }
            // The pan runs opposite to the mouse, so the view follows the pointer. Each frame with
            // movement pans 30×speed, which is 3 units at speed 0.1.
            if(Input.GetKey(KeyCode.Mouse0) && isMovementAllowed)
            {
                mouseDelta = Vector3.Normalize(Input.mousePosition - mouseOld);
                mouseDelta = mouseDelta * 30f;
                if(!isTap)
                {
                    if(isMiniMapView || !s_gen_managerGame.isShowtime)
                    {
                        miniMapCamera.transform.Translate(-mouseDelta.x * speed, 0, (-mouseDelta.y) * speed, Space.World);
                        // Each axis is clamped on its own. With mapExtreemMax at x 100, a camera
                        // pushed to x 101 is set to 99.9.
                        if(miniMapCamera.transform.position.x > mapExtreemMax.position.x)
                        {
                            miniMapCamera.transform.position
                                = new Vector3(mapExtreemMax.position.x - 0.1f,
                                              miniMapCamera.transform.position.y,
                                              miniMapCamera.transform.position.z);
                        }
                        if(miniMapCamera.transform.position.x < mapExtreemMin.position.x)
                        {
                            miniMapCamera.transform.position
                                = new Vector3(mapExtreemMin.position.x + 0.1f,
                                              miniMapCamera.transform.position.y,
                                              miniMapCamera.transform.position.z);
                        }

                        if(miniMapCamera.transform.position.z > mapExtreemMax.position.z)
                        {
                            miniMapCamera.transform.position
                                = new Vector3(miniMapCamera.transform.position.x,
                                              miniMapCamera.transform.position.y,
                                              mapExtreemMax.position.z - 0.1f);
                        }
                        if(miniMapCamera.transform.position.z < mapExtreemMin.position.z)
                        {
                            miniMapCamera.transform.position
                                = new Vector3(miniMapCamera.transform.position.x,
                                              miniMapCamera.transform.position.y,
                                              mapExtreemMin.position.z + 0.1f);
                        }
                    }
                    else
                    {
                        mainCamera.transform.Translate(-mouseDelta.x * speed, 0,
                                                       (-mouseDelta.y) * speed, Space.World);
						if(mainCamera.transform.position.x > mapExtreemMax.position.x)
						{
							mainCamera.transform.position
								= new Vector3(mapExtreemMax.position.x -0.1f,
								              mainCamera.transform.position.y,
								              mainCamera.transform.position.z);
						}
						if(mainCamera.transform.position.x < mapExtreemMin.position.x)
						{
							mainCamera.transform.position
								= new Vector3(mapExtreemMin.position.x + 0.1f,
								              mainCamera.transform.position.y,
								              mainCamera.transform.position.z);
						}

						if(mainCamera.transform.position.z > mapExtreemMax.position.z)
						{
							mainCamera.transform.position
								= new Vector3(mainCamera.transform.position.x,
								              mainCamera.transform.position.y,
								              mapExtreemMax.position.z - 0.1f);
						}
						if(mainCamera.transform.position.z < mapExtreemMin.position.z)
						{
							mainCamera.transform.position
								= new Vector3(mainCamera.transform.position.x,
								              mainCamera.transform.position.y,
								              mapExtreemMin.position.z + 0.1f);
						}
                    }
                }
            }

			// Wheel zoom on the mini-map scales its size and slides it from mapCamPos toward the
			// ground point under the cursor plus camOffset. Mathf.Lerp clamps its factor, so with
			// minZoom 56, maxZoom 20 and zoomSpeed 2, a wheel step of 0.1 from 0 gives factor 0.2
			// and size 48.8.
			if(isMiniMapView || !s_gen_managerGame.isShowtime)
            {
				if(isZoomAllowed)
				{
					Vector3 lerpTarget = miniMapCamera.transform.position;
					if(Input.GetAxis("Mouse ScrollWheel") < 0) {
						// scrollZoom is clamped only on the side it is moving away from. It can
						// pass 0 or 1 by one step, and the clamped Lerp hides that.
						if(scrollZoom < 0)
						{
							scrollZoom = 0;
						}
						scrollZoom += Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
						Vector3 worldPos = GetWorldPosition(clickPos, miniMapCamera.camera);
						lerpTarget = new Vector3(worldPos.x + camOffset.x,
						                       miniMapCamera.transform.position.y, worldPos.z + camOffset.y);
						miniMapCamera.camera.orthographicSize = Mathf.Lerp(minZoom, maxZoom, scrollZoom);
						miniMapCamera.transform.position = Vector3.Lerp(mapCamPos, lerpTarget, scrollZoom);
					}
					if(Input.GetAxis("Mouse ScrollWheel") > 0) {
						if(scrollZoom > 1)
						{
							scrollZoom = 1;
						}
						scrollZoom += Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
						Vector3 worldPos = GetWorldPosition(clickPos, miniMapCamera.camera);
						lerpTarget = new Vector3(worldPos.x + camOffset.x,
						                       miniMapCamera.transform.position.y, worldPos.z + camOffset.y);
						miniMapCamera.camera.orthographicSize = Mathf.Lerp(minZoom, maxZoom, scrollZoom);
						miniMapCamera.transform.position = Vector3.Lerp(mapCamPos, lerpTarget, scrollZoom);
					}
				}
            }
            // Outside mini-map view the same scrollZoom drives the main camera's field of view.
            // Outside showtime this block runs in the same frame as the mini-map one.
            if(!isMiniMapView)
            {
				if(isZoomAllowed)
				{
					if(Input.GetAxis("Mouse ScrollWheel") < 0) {
						if(scrollZoom < 0)
						{
							scrollZoom = 0;
						}
						scrollZoom += Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
						mainCamera.fieldOfView = Mathf.Lerp(minZoomMain, maxZoomMain, scrollZoom);
						
					}
					if(Input.GetAxis("Mouse ScrollWheel") > 0) {
						if(scrollZoom > 1)
						{
							scrollZoom = 1;
						}
						scrollZoom += Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
						mainCamera.fieldOfView = Mathf.Lerp(minZoomMain, maxZoomMain, scrollZoom);
					}
				}
            }
            // On release a tap is hit-tested again at the release point and dispatched. The held
            // button is cleared whether or not it was a tap.
            if(Input.GetKeyUp(KeyCode.Mouse0))
            {
                if(isTap)
                {
                    if(s_gen_managerGame.isShowtime)
                    {
                        if(isMiniMapView)
                        {
                            clickPos = new Vector3(Input.mousePosition.x,
                                                   Input.mousePosition.y,
                                                   miniMapCamera.GetComponent<Camera>().transform.position.z);
                            isButton = CheckOverButton(clickPos, miniMapCamera.GetComponent<Camera>());
                            isMiniMap = false;
                        }
                        else
                        {
                            clickPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                                                   mainCamera.transform.position.z);
                            isButton = CheckOverButton(clickPos, mainCamera);
                            isMiniMap = CheckOverMiniMap(clickPos);
                        }
                    }
                    else
                    {
                        clickPos = new Vector3(Input.mousePosition.x,
                                               Input.mousePosition.y,
                                               miniMapCamera.GetComponent<Camera>().transform.position.z);
                        isButton = CheckOverButton(clickPos, miniMapCamera.GetComponent<Camera>());
                        isMiniMap = false;
                    }

                    CheckClick(clickPos);
                    button = null;

                }
                button = null;
            }
            mouseOld = Input.mousePosition;
        }
    }


    /// <summary>
    /// Touch input for game scenes, driven by the first touch. It handles press, cancel,
    /// tap-or-drag detection, one-finger panning, two-finger pinch zoom, and a release that is
    /// dispatched as a tap.
    /// </summary>
    private void TouchInputs()
    {
        if(Input.touchCount > 0)
        {
            Touch inputTouch = Input.GetTouch(0);
            if(s_gen_managerGame.isShowtime)
            {
                if(isMiniMapView)
                {
                    clickPos = new Vector3(inputTouch.position.x,
                                           inputTouch.position.y,
                                           miniMapCamera.GetComponent<Camera>().transform.position.z);																	
                }
                else
                {
                    clickPos = new Vector3(inputTouch.position.x,
                                           inputTouch.position.y,
                                           mainCamera.transform.position.z);
                }
            }
            else
            {
                clickPos = new Vector3(inputTouch.position.x,
                                       inputTouch.position.y,
                                       miniMapCamera.GetComponent<Camera>().transform.position.z);
            }

            if(inputTouch.phase == TouchPhase.Began)
            {
                startPos = clickPos;
                StartClick(clickPos);
            }
            // A cancelled touch can never count as a tap.
            if(inputTouch.phase == TouchPhase.Canceled)
            {
                isTap = false;
            }
            if(Vector3.Distance(clickPos,startPos) > minTapMovement)
            {
                isTap = false;
            }
            // Panning needs exactly one finger and a Moved phase on the first touch.
            if(inputTouch.phase == TouchPhase.Moved && !isMiniMap && !isButton
               && Input.touchCount == 1)
            {
                Vector2 touchMove = inputTouch.deltaPosition;

                if(!isTap && isMovementAllowed)
                {
                    if(isMiniMapView || !s_gen_managerGame.isShowtime)
                    {
                        // The mini-map pans three times faster than the main camera. A 10-pixel
                        // swipe at speed 0.1 moves it 3 units, against 1 unit for the main camera.
                        miniMapCamera.transform.Translate(-(touchMove.x) * (speed*3), 0,
                                                          -(touchMove.y) * (speed*3), Space.World);
                        if(miniMapCamera.transform.position.x > mapExtreemMax.position.x)
                        {
                            miniMapCamera.transform.position
                                = new Vector3(mapExtreemMax.position.x - 0.1f,
                                             miniMapCamera.transform.position.y,
                                              miniMapCamera.transform.position.z);
                        }
                        if(miniMapCamera.transform.position.x < mapExtreemMin.position.x)
                        {
                            miniMapCamera.transform.position
                                = new Vector3(mapExtreemMin.position.x + 0.1f,
                                              miniMapCamera.transform.position.y,
                                              miniMapCamera.transform.position.z);
                        }
                        if(miniMapCamera.transform.position.z > mapExtreemMax.position.z)
                        {
                            miniMapCamera.transform.position
                                = new Vector3(miniMapCamera.transform.position.x,
                                              miniMapCamera.transform.position.y,
                                             mapExtreemMax.position.z - 0.1f);
                        }
                        if(miniMapCamera.transform.position.z < mapExtreemMin.position.z)
                        {
                            miniMapCamera.transform.position
                                = new Vector3(miniMapCamera.transform.position.x,
                                              miniMapCamera.transform.position.y,
                                              mapExtreemMin.position.z + 0.1f);
                        }
                    }
                    else
                    {
                        mainCamera.transform.Translate(-(touchMove.x) * speed,
                                                       0,
                                                       -(touchMove.y) * speed, Space.World);
						if(mainCamera.transform.position.x > mapExtreemMax.position.x)
						{
							mainCamera.transform.position
								= new Vector3(mapExtreemMax.position.x- 0.1f,
								              mainCamera.transform.position.y,
								              mainCamera.transform.position.z);
						}
						if(mainCamera.transform.position.x < mapExtreemMin.position.x)
						{
							mainCamera.transform.position
								= new Vector3(mapExtreemMin.position.x + 0.1f,
								              mainCamera.transform.position.y,
								              mainCamera.transform.position.z);
						}
						if(mainCamera.transform.position.z > mapExtreemMax.position.z)
						{
							mainCamera.transform.position
								= new Vector3(mainCamera.transform.position.x,
								              mainCamera.transform.position.y,
								              mapExtreemMax.position.z - 0.1f);
						}
						if(mainCamera.transform.position.z < mapExtreemMin.position.z)
						{
							mainCamera.transform.position
								= new Vector3(mainCamera.transform.position.x,
								              mainCamera.transform.position.y,
								              mapExtreemMin.position.z + 0.1f);
						}
                    }
                }
            }

            // Stays 0 unless both fingers moved this frame, so a pinch with one finger held still
            // does not zoom.
            float zoomDelta = 0f;
			if(Input.touchCount == 2)
			{
				// Store both touches.
				Touch touchZero = Input.GetTouch(0);
				Touch touchOne = Input.GetTouch(1);
				// Find the position in the previous frame of each touch.
				if(touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved)
				{
					Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
					Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

					// Find the magnitude of the vector (the distance) between the touches in each frame.
					float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
					float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

					// Find the difference in the distances between each frame.
					float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
					// Spreading the fingers from 100 to 110 pixels apart gives 10, which with
					// zoomSpeed 2 adds 0.06 to the factor. A positive value zooms in.
					zoomDelta = deltaMagnitudeDiff * zoomSpeed *0.003f;
				}

                if(isMiniMapView || !s_gen_managerGame.isShowtime)
                {
                    if(isZoomAllowed)
                    {
                        // The factor is clamped before the change is added, so it can end up to
                        // one step past 0 or 1 until the next pinch frame.
                        if(miniMapCamZoom < 0f)
                        {
                            miniMapCamZoom = 0f;
                        }
                        if(miniMapCamZoom > 1f)
                        {
                            miniMapCamZoom = 1f;
                        }
                        miniMapCamZoom += zoomDelta;

                    }
                }
                if(!isMiniMapView && isZoomAllowed)
                {
                    if(mainCamZoom < 0f)
                    {
                        mainCamZoom = 0f;
                    }
                    if(mainCamZoom > 1f)
                    {
                        mainCamZoom = 1f;
                    }
                    mainCamZoom += zoomDelta;
                }
            }

            // Applied on every frame with a touch, not only during a pinch. Any outside change to
            // these sizes is overwritten here.
            miniMapCamera.camera.orthographicSize = Mathf.Lerp(minZoom, maxZoom, miniMapCamZoom);

            mainCamera.fieldOfView = Mathf.Lerp(minZoomMain, maxZoomMain, mainCamZoom);

            if(inputTouch.phase == TouchPhase.Ended)
            {
                if(isTap)
                {
                    if(s_gen_managerGame.isShowtime)
                    {
                        if(isMiniMapView)
                        {
                            clickPos = new Vector3(inputTouch.position.x,
                                                   inputTouch.position.y,
                                                   miniMapCamera.GetComponent<Camera>().transform.position.z);
                            // The release is hit-tested again at the lift-off point, not the press
                            // point.
                            isButton = CheckOverButton(clickPos, miniMapCamera.GetComponent<Camera>());
                            isMiniMap = false;
                        }
                        else
                        {
                            clickPos = new Vector3(inputTouch.position.x,
                                                   inputTouch.position.y,
                                                   mainCamera.transform.position.z);
                            isButton = CheckOverButton(clickPos, mainCamera);
                            isMiniMap = CheckOverMiniMap(clickPos);
                        }
                    }
                    else
                    {
                        clickPos = new Vector3(inputTouch.position.x,
                                               inputTouch.position.y,
                                               miniMapCamera.GetComponent<Camera>().transform.position.z);
                        isButton = CheckOverButton(clickPos, miniMapCamera.GetComponent<Camera>());
                        isMiniMap = false;
                    }
                    // The tap is dispatched, and the held button is then cleared whether or not it
                    // was a tap.
                    CheckClick(clickPos);
                    button = null;
                }
                button = null;
            }
        }
    }

    /// <summary>
    /// Casts a 500-unit ray from the given camera through the screen point against the Ground
    /// layer. A miss returns Vector3.zero, and callers here use the result as is.
    /// </summary>
    private Vector3 GetWorldPosition(Vector3 screenPos, Camera camToCheck)
    {
        Ray ray = camToCheck.ScreenPointToRay(screenPos);
        RaycastHit hit;
        float distance = 500;
        if(Physics.Raycast(ray, out hit, distance, 1 << LayerMask.NameToLayer("Ground")))
        {
            return hit.point;
        }
        else
        {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// First casts a 50-unit ray through the GUI camera against the Button layer. In CamPlacement
    /// and BillboardPlacement modes a miss is retried through the given camera, so buttons on that
    /// camera's view can be hit. A hit stores the s_Button in the button field; a miss leaves that
    /// field as it was.
    /// </summary>
    private bool CheckOverButton(Vector3 screenPos, Camera camToCheck)
    {
        bool success = false;
        Ray ray = guiCamera.ScreenPointToRay(screenPos);
        RaycastHit hit;
        float distance = 50;
        if(Physics.Raycast(ray, out hit, distance, 1 << LayerMask.NameToLayer("Button")))
        {
            button = hit.collider.transform.GetComponent<s_Button>();
            success = true;
        }
		if(buttonActive == ButtonActive.CamPlacement && !success)
		{
			ray = camToCheck.ScreenPointToRay(screenPos);
			if(Physics.Raycast(ray, out hit, distance, 1 << LayerMask.NameToLayer("Button")))
			{
				button = hit.collider.transform.GetComponent<s_Button>();
				success = true;
			}
		}
		if(buttonActive == ButtonActive.BillboardPlacement && !success)
		{
			ray = camToCheck.ScreenPointToRay(screenPos);
			if(Physics.Raycast(ray, out hit, distance, 1 << LayerMask.NameToLayer("Button")))
			{
				button = hit.collider.transform.GetComponent<s_Button>();
				success = true;
			}
		}
        return success;
    }

    /// <summary>
    /// Compares the raw screen position with the mini-map's left, top, width and height fields. The
    /// comparisons are strict, so a point exactly on an edge counts as outside.
    /// </summary>
    private bool CheckOverMiniMap(Vector3 screenPos)
    {
        bool success = false;
        if(screenPos.x > miniMapCamera.left
           && screenPos.x < (miniMapCamera.left + miniMapCamera.width)
           && screenPos.y > miniMapCamera.top
           && screenPos.y < miniMapCamera.top + miniMapCamera.height)
        {
            success = true;
        }
        return success;
    }
    #endregion
}
