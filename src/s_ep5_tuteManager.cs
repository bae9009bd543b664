/*
 * Runs an episode's scripted tutorial and its two endings. Once the A* grid reports its nodes
 * checked, it finds the contestant mob and button manager by name and shows five click-to-continue
 * screens of host dialogue behind a blocking layer. Update watches the gate for a dead contestant
 * and starts the victory ending once. TimeUp starts a similar failure ending. Both endings pan the
 * camera, zoom in, show a final line and fade to black in EndEpisode, which saves completion only
 * on victory, reloads the Game level and keeps this object alive to switch the menu to episode
 * selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_ep5_tuteManager : MonoBehaviour
{
    public s_gen_daveManager dave;
    public GameObject blockingLayer;
    public GameObject fadeToBlackLayer;
    public s_AStar_Grid grid;
    public Transform gameCamera;
    public s_AStar_ZombieGate gate;
    /// <summary>
    /// Looked up by name in InitialiseTutorial, so it stays null until the grid is ready;
    /// TimeUpRoutine reads its mob list.
    /// </summary>
    s_AStar_Mob_Control mobControl;
    /// <summary>
    /// Also looked up by name; both endings hide its three show panels.
    /// </summary>
    s_gen_managerButton buttonManager;
    /// <summary>
    /// Set only by ZoomTo; EndEpisode writes the save flag only when it is true.
    /// </summary>
    bool isTutePassed;
    public s_gen_managerEconomy economy;
    public s_AStar_Input inputManger;
    /// <summary>
    /// gate.isContestantDead stays true once set, so this flag keeps Update from starting ZoomTo
    /// again each frame.
    /// </summary>
    bool isEndStarted;
    /// <summary>
    /// Its lastContestantDeathPosition is the point the ending camera pans toward.
    /// </summary>
    public s_AStar_Mob_Control contestantMob;

    void Start()
    {
        // Setup is deferred: the coroutine polls once per frame until grid.nodesChecked is true.
        StartCoroutine(WaitForGrid());
    }
    void Update()
    {
        // A scene without a gate never triggers the victory ending.
        if (gate != null && gate.isContestantDead && !isEndStarted)
        {
            isEndStarted = true;
            StartCoroutine(ZoomTo());
        }
    }

    IEnumerator WaitForGrid()
    {
        while (!grid.nodesChecked)
        {
            yield return null;
        }
        InitialiseTutorial();
    }

    void InitialiseTutorial()
    {
        // Both lookups expect objects with these exact names to exist by the time the grid is
        // ready.
        mobControl = GameObject.Find("p_Mob_Contestants").GetComponent<s_AStar_Mob_Control>();
        buttonManager = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerButton>();

        // Stays on for the whole dialogue and is switched off at the end of RunTutorial.
        blockingLayer.SetActiveRecursively(true);

        dave.transform.position = dave.leftOn.position;
        dave.gameObject.active = true;
        dave.SetDaveFacing(false);

        dave.speechBubbleLrg.active = true;
        dave.speechBubbleSml.active = false;

        dave.dialogueLine1.gameObject.active = true;
        dave.dialogueLine2.gameObject.active = true;
        dave.dialogueLine3.gameObject.active = true;

        // The opening screen fills all three lines of the large bubble.
        dave.dialogueLine1.text = "Are you all ready?";
        dave.dialogueLine2.text = "To change things up we're giving";
        dave.dialogueLine3.text = "the contestants a head start.";
        
        StartCoroutine(RunTutorial()); 
    }

    IEnumerator RunTutorial()
    {
        // The half-second pause stops a fast double click from skipping two screens.
        yield return new WaitForSeconds(0.5f);

        bool clickToContiue = false;
        // Input.GetKeyDown is true only in the frame the button goes down. The yield after it
        // means the next screen's loop starts a frame later, so one click can't advance two
        // screens.
        while (!clickToContiue)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                clickToContiue = true;                
            }
            yield return null;
        }

        // Two-line screens hide the third line as well as emptying its text.
        dave.dialogueLine3.gameObject.active = false;

        dave.dialogueLine1.text = "It's gonna get more difficult to";
        dave.dialogueLine2.text = "track down those pesky contestants.";
        dave.dialogueLine3.text = string.Empty;

        yield return new WaitForSeconds(0.5f);
        clickToContiue = false;
        while (!clickToContiue)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                clickToContiue = true;
            }
            yield return null;
        }
        dave.dialogueLine3.gameObject.active = false;

        dave.dialogueLine1.text = "Use HEALTH and AMMO packs to";
        dave.dialogueLine2.text = "search for them and draw them out.";
        
        yield return new WaitForSeconds(0.5f);
        clickToContiue = false;
        while (!clickToContiue)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                clickToContiue = true;
            }
            yield return null;
        }

        dave.dialogueLine1.text = "But be careful not to give";
        dave.dialogueLine2.text = "them TOO much help though.";
        
        clickToContiue = false;
        while (!clickToContiue)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                clickToContiue = true;
            }
            yield return null;
        }

        // The sign-off uses the small bubble with only the third line visible.
        dave.speechBubbleLrg.active = false;
        dave.speechBubbleSml.active = true;

        dave.dialogueLine1.gameObject.active = false;
        dave.dialogueLine2.gameObject.active = false;
        dave.dialogueLine3.gameObject.active = true;

        dave.dialogueLine1.text = string.Empty;
        dave.dialogueLine2.text = string.Empty;
        dave.dialogueLine3.text = "Good Luck and may the games begin!";

        yield return new WaitForSeconds(0.5f);
        clickToContiue = false;
        while (!clickToContiue)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                clickToContiue = true;
            }
            yield return null;
        }

        // Dave is sent off, and input stays blocked for one more second before the layer is
        // removed.
        dave.MoveDaveOffLeft(1.0f);
        dave.speechBubbleLrg.active = false;
        dave.speechBubbleSml.active = false;

        dave.dialogueLine1.gameObject.active = false;
        dave.dialogueLine2.gameObject.active = false;
        dave.dialogueLine3.gameObject.active = false;
        yield return new WaitForSeconds(1.0f);
        blockingLayer.active = false;        
    }

    /// <summary>
    /// Victory ending: freezes the HUD, economy and player movement, then pans to where the last
    /// contestant died.
    /// </summary>
    IEnumerator ZoomTo()
    {
        buttonManager.preShow.SetActiveRecursively(false);
        buttonManager.showTime.SetActiveRecursively(false);
        buttonManager.showPlacement.SetActiveRecursively(false);
        economy.isEconomyRunning = false;
        inputManger.isMovementAllowed = false;

        float t = 0.0f;
        float panSpeed = 0.4f;

        // The camera keeps its height and stops 12 units short in z. For example, a death at (5,
        // 0, 20) with the camera at y 15 gives a target of (5, 15, 8).
        float targetX = contestantMob.lastContestantDeathPosition.x;
        float targetY = gameCamera.position.y;
        float targetZ = contestantMob.lastContestantDeathPosition.z - 12.0f;

        Vector3 targetPos = new Vector3(targetX, targetY, targetZ);
        Vector3 camStart = gameCamera.position;

        while (t < 1.0f)
        {

            // t reaches 1 once the summed s_gen_time.delta reaches 2.5, which is 1 / 0.4.
            t += s_gen_time.delta * panSpeed;
            Vector3 newPos = Vector3.Lerp(camStart, targetPos, t);
            // Each frame moves the camera a fraction t of the way toward the path point, so the
            // motion eases. Lerp clamps t, so the last pass lands exactly on targetPos.
            gameCamera.position = Vector3.Lerp(gameCamera.position, newPos, t);
            yield return null;
        }
        gameCamera.position = targetPos;

        dave.gameObject.SetActiveRecursively(true);
        dave.SetDaveFacing(false);
        dave.SetSpeechFacing(false);
        dave.MoveDaveOnLeft(1.0f);

        t = 0.0f;
        float zoomSpeed = 1.4f;

        Camera cam = gameCamera.GetComponent<Camera>();
        // The field of view narrows from its current value to 30 degrees. That takes about 0.71 of
        // summed delta, which is 1 / 1.4.
        float maxZoom = cam.fieldOfView;

        while (t < 1.0f)
        {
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
        dave.dialogueLine3.gameObject.SetActiveRecursively(false);

        dave.dialogueLine1.text = "No running from you eh kid? ";
        dave.dialogueLine2.text = "Well done!";       

        yield return new WaitForSeconds(0.5f);
        // The layer goes back on only after the half-second pause, just before the click that ends
        // the episode.
        blockingLayer.SetActiveRecursively(true);

        bool clickToContiue = false;
        while (!clickToContiue)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                clickToContiue = true;
            }
            yield return null;
        }

        // Only this path marks the tutorial as passed.
        isTutePassed = true;
        StartCoroutine(EndEpisode());
    }

    IEnumerator EndEpisode()
    {
        // TimeUpRoutine leaves Time.timeScale at 0, so it is set back to 1 before the fade and the
        // level load.
        Time.timeScale = 1.0f;

        fadeToBlackLayer.active = true;

        // Color is a struct, so the alpha is changed on this copy and written back to the material
        // every frame.
        Color materialColor = fadeToBlackLayer.gameObject.renderer.material.color;

        float t = 0.0f;
        float fadeSpeed = 1.0f;

        while (t < 1.0f)
        {
            t += s_gen_time.delta * fadeSpeed;
            // Lerp clamps t, so the alpha ends at exactly 1 (fully opaque) even if t overshoots.
            materialColor.a = Mathf.Lerp(0.0f, 1.0f, t);
            fadeToBlackLayer.gameObject.renderer.material.color = materialColor;
            yield return null;
        }

        if (isTutePassed)
        {
            // The save flag is written only on victory; the level loads on both paths.
            s_gen_saveData.lvl_06_TuteComplete = true;
        }
        LoadEpSelect();
    }

    /// <summary>
    /// Public entry point that starts the failure ending.
    /// </summary>
    public void TimeUp()
    {
        StartCoroutine(TimeUpRoutine());
    }

    public IEnumerator TimeUpRoutine()
    {
        buttonManager.preShow.SetActiveRecursively(false);
        buttonManager.showTime.SetActiveRecursively(false);
        buttonManager.showPlacement.SetActiveRecursively(false);
        economy.isEconomyRunning = false;
        blockingLayer.active = true;
        // This is a static flag on s_AStar_Input, so it affects every input component, not just
        // inputManger.
        s_AStar_Input.isPause = true;
        // The game runs at half speed while the camera pans.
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
        float targetZ = contestantMob.lastContestantDeathPosition.z - 12.0f;

        // If any contestants are left, the camera frames the first one instead of the last death.
        // A contestant at (3, 0, 10) gives a target x of 3 and z of -2.
        if (mobControl.mob.Count > 0)
        {
            targetX = mobControl.mob[0].transform.position.x;
            targetZ = mobControl.mob[0].transform.position.z - 12.0f;
        }

        Vector3 targetPos = new Vector3(targetX, targetY, targetZ);
        Vector3 camStart = gameCamera.position;

        while (t < 1.0f)
        {

            t += s_gen_time.delta * panSpeed;
            Vector3 newPos = Vector3.Lerp(camStart, targetPos, t);
            gameCamera.position = Vector3.Lerp(gameCamera.position, newPos, t);
            yield return null;
        }
        gameCamera.position = targetPos;

        // Game time freezes before Dave appears. The zoom loop below ends only if s_gen_time.delta
        // keeps growing t while Time.timeScale is 0.
        Time.timeScale = 0.0f;

        dave.gameObject.SetActiveRecursively(true);
        dave.SetDaveFacing(false);
        dave.SetSpeechFacing(false);
        dave.MoveDaveOnLeft(1.0f);

        t = 0.0f;
        float zoomSpeed = 1.4f;

        Camera cam = gameCamera.GetComponent<Camera>();
        float maxZoom = cam.fieldOfView;

        while (t < 1.0f)
        {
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
        // This screen uses all three lines, unlike the victory message.
        dave.dialogueLine3.gameObject.SetActiveRecursively(true);

        dave.dialogueLine1.text = "You never played hide and ";
        dave.dialogueLine2.text = "seek as a kid? Get back in";
        dave.dialogueLine3.text = "there and find them!";

        
        bool clickToContiue = false;
        while (!clickToContiue)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                clickToContiue = true;
            }
            yield return null;
        }
        // isTutePassed stays false here, so EndEpisode fades out and loads without saving
        // completion.
        StartCoroutine(EndEpisode());
    }

    void LoadEpSelect()
    {
        // Passing the component keeps its whole GameObject alive across LoadLevel, so
        // OnLevelWasLoaded and LookForMenuManager can run in the new scene.
        GameObject.DontDestroyOnLoad(this);
        Application.LoadLevel((int)LevelOrder.Game);
    }

    void OnLevelWasLoaded(int lvl)
    {
        // Only a load of the Game level starts the menu handoff.
        if (lvl == (int)LevelOrder.Game)
        {
            StartCoroutine(LookForMenuManager());
        }
    }
    IEnumerator LookForMenuManager()
    {
        s_menu_introManager manager = null;
        bool isManagerFound = false;
        while (!isManagerFound)
        {
            // Retries every frame until the object named Camera carries the intro manager.
            manager = GameObject.Find("Camera").GetComponent<s_menu_introManager>();
            if (manager != null)
            {
                isManagerFound = true;
            }
            yield return null;
        }

        // The manager's own coroutines are stopped before the state is forced to EpSelect, so its
        // intro sequence doesn't override the change.
        manager.StopAllCoroutines();
        s_menu_introManager.menuState = MenuState.EpSelect;
        manager.ChangeMenu();
        s_menu_ScoreTallyScroll scroll = GameObject.Find("Moving").GetComponent<s_menu_ScoreTallyScroll>();
        // The score scroll is placed at its third stop, both by index and by position.
        scroll.currentPos = 3;
        scroll.transform.position = scroll.pos3.position;
        // This object was kept alive only for the handoff, so it removes itself once the menu is
        // set.
        GameObject.Destroy(this.gameObject);
    }
}
