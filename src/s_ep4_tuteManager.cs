/*
 * Runs a scripted tutorial during an episode. A stage counter, advanced by Proceed, selects the
 * branch of UpdateTutorial that shows or hides the overlay layers, dialogue lines and buttons for
 * that stage. Stages advance from delayed Invoke calls, from coroutines that poll for a medkit
 * clone to appear and then vanish, and from outside callers of the public Proceed. Once the grid
 * is ready, a separate coroutine keeps steering a zombie mob toward the wounded contestant. The
 * episode ends when the gate reports a dead contestant (tutorial passed) or when TimeUp is called
 * (not passed); both pan and zoom the camera, wait for a click, fade to black and reload the game
 * level, and this object survives the load to switch the menu to episode select.
 */
using UnityEngine;
using System.Collections;

public class s_ep4_tuteManager : MonoBehaviour
{
    public s_gen_daveManager dave;

    public GameObject tapToProceedLayer;

    public GameObject blockingLayer;

    public GameObject fadeToBlackLayer;

    /// <summary>
    /// When false, Start skips InitialiseTutorial, but the grid wait, the zombie chase and the
    /// checks in Update still run.
    /// </summary>
    public bool isRunTute = false;

    /// <summary>
    /// Starts at 0 and is incremented before UpdateTutorial reads it, so the first Proceed shows
    /// stage 1. Values above 20 match no branch and change nothing.
    /// </summary>
    int tuteStage = 0;

    public s_Button zombieGateButton;
    public s_Button medkitButton;
    public s_Button firearmsButton;

    /// <summary>
    /// Makes the start of showtime schedule only one delayed Proceed.
    /// </summary>
    bool isShowtimeStarted = false;

    public s_AStar_Mob_Control tuteZombieMob;

    /// <summary>
    /// While true, Update moves the camera over the contestants every frame; stage 3 turns it on
    /// and stage 20 turns it off.
    /// </summary>
    bool isFocusContestants = false;

    public Transform gameCamera;

    public Transform contestants;

    public s_AStar_Unit contestantToWound;

    public GameObject placedMedkit;

    /// <summary>
    /// Empty object made in Start; ChaseCont moves it and hands its transform to the zombie mob as
    /// the move target.
    /// </summary>
    GameObject target;

    public s_AStar_Grid grid;

    bool medkitPlaced = false;

    public s_AStar_ZombieGate gate;

    s_AStar_Mob_Control mobControl;

    s_gen_managerButton buttonManager;

    /// <summary>
    /// Set only after the continue click in ZoomTo; EndEpisode saves tutorial completion only when
    /// it is true.
    /// </summary>
    bool isTutePassed = false;

    public s_gen_managerEconomy economy;

    public s_AStar_Input inputManger;

    /// <summary>
    /// Keeps ZoomTo from starting again on later frames while the gate still reports a dead
    /// contestant.
    /// </summary>
    bool isEndStarted = false;

    public s_AStar_Mob_Control contestantMob;

    void Start()
    {
        // Must exist before ChaseCont runs. A new GameObject sits at the world origin, so the
        // zombies head there until the contestant has a path.
        target = new GameObject("TuteTarget");

        // Both lookups depend on scene objects with exactly these names.
        mobControl = GameObject.Find("p_Mob_Contestants").GetComponent<s_AStar_Mob_Control>();
        buttonManager = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerButton>();
        if (isRunTute)
        {
            InitialiseTutorial();
        }

        // Starts whether or not the tutorial runs.
        StartCoroutine(WaitForGrid());
    }

    /// <summary>
    /// Polls once per frame until the grid reports its nodes checked, so the chase only asks for
    /// paths on a ready grid.
    /// </summary>
    IEnumerator WaitForGrid()
    {
        while (!grid.nodesChecked)
        {
            yield return null;
        }

        StartCoroutine(ChaseCont());
    }

    /// <summary>
    /// Never exits. Every 0.2 s of scaled time it reassigns the target and calls GetNewTarget, even
    /// when the target has not moved.
    /// </summary>
    IEnumerator ChaseCont()
    {
        while (true)
        {
            if (tuteZombieMob != null)
            {
                // If the contestant is null or its path is empty, the target keeps its last
                // position.
                if (contestantToWound != null && contestantToWound.pathBig.Count > 0)
                {
                    target.transform.position = contestantToWound.pathBig[0].nodePos;
                }

                tuteZombieMob.moveTarget = target.transform;
                tuteZombieMob.GetNewTarget();
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// The Invoke calls in this class find this method by its name string, so renaming it breaks
    /// them.
    /// </summary>
    public void Proceed()
    {
        tuteStage++;
        UpdateTutorial();
    }

    void InitialiseTutorial()
    {
        // Disable and hide stuff not needed for tutorial
        blockingLayer.SetActiveRecursively(false);
        tapToProceedLayer.SetActiveRecursively(true);

        // Position and set positions for dave
        dave.transform.position = dave.leftOn.position;
        dave.SetDaveFacing(false);

        // set speech to large bubble
        dave.speechBubbleLrg.SetActiveRecursively(true);
        dave.speechBubbleSml.SetActiveRecursively(false);
        dave.dialogueLine1.gameObject.SetActiveRecursively(true);
        dave.dialogueLine2.gameObject.SetActiveRecursively(false);
        dave.dialogueLine3.gameObject.SetActiveRecursively(false);

        // set line speech to line 1
        dave.dialogueLine1.text = "Ok, quiet on set! Let's get started.";
    }

    void Update()
    {
        // Fires 3.35 s of scaled time after showtime first begins. Stage 2 hides the tap layer,
        // and this delayed call is what brings on stage 3.
        if (s_gen_managerGame.isShowtime && !isShowtimeStarted)
        {
            isShowtimeStarted = true;
            Invoke("Proceed", 3.35f);
        }

        if (isFocusContestants)
        {
            // Keeps the camera height and places it 6 units behind the contestants on z. For
            // example, contestants at (10, 0, 20) put the camera at (10, y, 14).
            float x = contestants.position.x;
            float y = gameCamera.position.y;
            float z = contestants.position.z - 6;
            gameCamera.position = new Vector3(x, y, z);
        }

        // The null check lets this run in scenes with no gate assigned. isEndStarted keeps it to
        // one ZoomTo.
        if (gate != null)
        {
            if (gate.isContestantDead && !isEndStarted)
            {
                isEndStarted = true;

                StartCoroutine(ZoomTo());
            }
        }
    }

    /// <summary>
    /// Polls every frame for an instantiated medkit; Unity names clones with the "(Clone)" suffix.
    /// Stage 10 starts it, so finding one advances to stage 11.
    /// </summary>
    IEnumerator CheckForMedkitPlacement()
    {
        while (true)
        {
            placedMedkit = GameObject.Find("p_gen_medKit(Clone)");

            if (placedMedkit != null)
            {
                Proceed();
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Waits until no medkit clone is left in the scene, then advances from stage 11 to stage 12.
    /// </summary>
    IEnumerator CheckForMedkitCollection()
    {
        while (true)
        {
            placedMedkit = GameObject.Find("p_gen_medKit(Clone)");

            if (placedMedkit == null)
            {
                Proceed();
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Each branch changes only what differs from the stage before it, so stages rely on running in
    /// order. Skipping one can leave layers or dialogue lines in the wrong state.
    /// </summary>
    void UpdateTutorial()
    {
        #region content
        if (tuteStage == 1)
        {
            dave.dialogueLine2.gameObject.SetActiveRecursively(true);
            dave.dialogueLine3.gameObject.SetActiveRecursively(true);

            dave.dialogueLine1.text = "Get the show rolling like";
            dave.dialogueLine2.text = "we have every night Director. ";
            dave.dialogueLine3.text = "Set up your cameras and roadblocks.";
        }
        else if (tuteStage == 2)
        {
            dave.MoveDaveOffLeft(1);
            dave.speechBubbleLrg.SetActiveRecursively(false);
            dave.dialogueLine1.gameObject.SetActiveRecursively(false);
            dave.dialogueLine2.gameObject.SetActiveRecursively(false);
            dave.dialogueLine3.gameObject.SetActiveRecursively(false);
            tapToProceedLayer.SetActiveRecursively(false);
        }
        else if (tuteStage == 3)
        {
            // Stage 3 wakes the zombie mob, blocks input and camera movement, hides the medkit and
            // firearms buttons, brings dave back on and starts following the contestants.
            tuteZombieMob.gameObject.SetActiveRecursively(true);
            tuteZombieMob.Initialise();

            tapToProceedLayer.SetActiveRecursively(false);
            blockingLayer.SetActiveRecursively(true);
            inputManger.isMovementAllowed = false;
            medkitButton.gameObject.SetActiveRecursively(false);
            firearmsButton.gameObject.SetActiveRecursively(false);
            dave.MoveDaveOnLeft(1);
            dave.speechBubbleLrg.SetActiveRecursively(true);
            dave.dialogueLine1.gameObject.SetActiveRecursively(true);
            dave.dialogueLine2.gameObject.SetActiveRecursively(true);
            dave.dialogueLine3.gameObject.SetActiveRecursively(true);

            dave.dialogueLine1.text = "Looks like our cleaning crew";
            dave.dialogueLine2.text = "were slacking off today. There";
            dave.dialogueLine3.text = "are zombies alive on the set.";

            isFocusContestants = true;
        }
        else if (tuteStage == 4)
        {
            // Wounds the chosen contestant, then advances to stage 5 on its own after 3.5 s of
            // scaled time.
            contestantToWound.health = 5;
            contestantToWound.isWounded = true;

            Invoke("Proceed", 3.5f);
        }
        else if (tuteStage == 5)
        {
            // Pauses input through the static flag and turns the tap layer back on, so the next
            // advances come from taps.
            s_AStar_Input.isPause = true;
            dave.dialogueLine1.text = "Bah, the show has barely started";
            dave.dialogueLine2.text = "and we already have an injury.";
            dave.dialogueLine3.gameObject.active = false;
            tapToProceedLayer.SetActiveRecursively(true);
            blockingLayer.SetActiveRecursively(false);
        }
        else if (tuteStage == 6)
        {
            s_AStar_Input.isPause = true;
            dave.dialogueLine1.text = "Let's help them out by ";
            dave.dialogueLine2.text = "dropping a medkit for them.";
            tapToProceedLayer.SetActiveRecursively(true);
            blockingLayer.SetActiveRecursively(false);
        }
        else if (tuteStage == 7)
        {
            dave.dialogueLine3.gameObject.SetActiveRecursively(true);

            dave.dialogueLine1.text = "You may find this odd but a";
            dave.dialogueLine2.text = "show just isn't entertaining if";
            dave.dialogueLine3.text = "everyone dies in the first minute.";
        }
        else if (tuteStage == 8)
        {
            dave.dialogueLine1.text = "The longer a contestant lives,";
            dave.dialogueLine2.text = "the more ratings you'll be able";
            dave.dialogueLine3.text = "to get out of them.";
        }
        else if (tuteStage == 9)
        {
            dave.dialogueLine1.text = "And the more ratings you ";
            dave.dialogueLine2.text = "gain, the more money you'll ";
            dave.dialogueLine3.text = "be raking in!";
        }
        else if (tuteStage == 10)
        {
            // The watcher starts before the medkit button is enabled, and the tap layer is hidden,
            // so only placing a medkit moves on to stage 11.
            StartCoroutine(CheckForMedkitPlacement());
            dave.dialogueLine1.text = "Click on the medkit button.";
            dave.dialogueLine2.text = "Then click anywhere near the";
            dave.dialogueLine3.text = "contestants to drop it there.";
            medkitButton.gameObject.SetActiveRecursively(true);
            medkitButton.isFeedback = true;

            tapToProceedLayer.SetActiveRecursively(false);
        }
        else if (tuteStage == 11)
        {
            // Unpauses the game and hides dave so the contestants can reach the medkit. The
            // collection watcher then advances to stage 12.
            StartCoroutine(CheckForMedkitCollection());

            blockingLayer.SetActiveRecursively(true);

            dave.MoveDaveOffLeft(1);
            dave.dialogueLine1.gameObject.SetActiveRecursively(false);
            dave.dialogueLine2.gameObject.SetActiveRecursively(false);
            dave.dialogueLine3.gameObject.SetActiveRecursively(false);
            dave.speechBubbleLrg.SetActiveRecursively(false);
            s_AStar_Input.isPause = false;
        }
        else if (tuteStage == 12)
        {
            // Stage 11 moved dave off to the left, so this puts him straight back at leftOn
            // without animating.
            dave.transform.position = dave.leftOn.position;
            dave.dialogueLine1.gameObject.SetActiveRecursively(true);
            dave.dialogueLine2.gameObject.SetActiveRecursively(true);
            dave.dialogueLine3.gameObject.SetActiveRecursively(true);
            dave.speechBubbleLrg.SetActiveRecursively(true);
            dave.dialogueLine1.text = "There we go!";
            dave.dialogueLine2.text = "Remember, The Late Show isn't";
            dave.dialogueLine3.text = "ALL about killing.";

            blockingLayer.SetActiveRecursively(false);
            tapToProceedLayer.SetActiveRecursively(true);

            s_AStar_Input.isPause = true;
        }
        else if (tuteStage == 13)
        {
            dave.dialogueLine1.text = "It's about entertainment!";
            dave.dialogueLine2.gameObject.SetActiveRecursively(false);
            dave.dialogueLine3.gameObject.SetActiveRecursively(false);
        }
        else if (tuteStage == 14)
        {
            dave.dialogueLine2.gameObject.SetActiveRecursively(true);
            dave.dialogueLine3.gameObject.SetActiveRecursively(true);

            dave.dialogueLine1.text = "The longer you keep them alive,";
            dave.dialogueLine2.text = "the more money and ratings you are";
            dave.dialogueLine3.text = "going to get from contestants.";
        }
        else if (tuteStage == 15)
        {
            dave.dialogueLine1.text = "This will give you a better";
            dave.dialogueLine2.text = "chance at meeting your quotas";
            dave.dialogueLine3.text = "for each episode.";
        }
        else if (tuteStage == 16)
        {
            dave.dialogueLine1.text = "But be careful, if you're too";
            dave.dialogueLine2.text = "generous and a contestant survives";
            dave.dialogueLine3.text = "until dawn...";
        }
        else if (tuteStage == 17)
        {
            dave.dialogueLine1.text = "...we have to award them their";
            dave.dialogueLine2.text = "prize money!";
            dave.dialogueLine3.gameObject.SetActiveRecursively(false);
        }
        else if (tuteStage == 18)
        {
            dave.dialogueLine3.gameObject.SetActiveRecursively(true);
            dave.dialogueLine1.text = "This will detract from the budget";
            dave.dialogueLine2.text = "and the suits upstairs will ";
            dave.dialogueLine3.text = "NOT be happy about that.";
        }
        else if (tuteStage == 19)
        {
            dave.dialogueLine1.text = "It's all a big balancing act.";
            dave.dialogueLine2.text = "Let's see if you're up to it shall we?";
            dave.dialogueLine3.text = "Good luck!";
        }
        else if (tuteStage == 20)
        {
            // Stage 20 gives control back: it stops following the contestants, clears both layers,
            // allows camera movement and unpauses input.
            isFocusContestants = false;

            blockingLayer.SetActiveRecursively(false);
            tapToProceedLayer.SetActiveRecursively(false);
            inputManger.isMovementAllowed = true;
            dave.MoveDaveOffLeft(1);
            dave.dialogueLine1.gameObject.SetActiveRecursively(false);
            dave.dialogueLine2.gameObject.SetActiveRecursively(false);
            dave.dialogueLine3.gameObject.SetActiveRecursively(false);
            dave.speechBubbleLrg.SetActiveRecursively(false);
            s_AStar_Input.isPause = false;
        }
        #endregion
    }

    /// <summary>
    /// Ending for a passed tutorial. It disables the button panels, the economy and camera
    /// movement, pans to the last contestant death, zooms in, shows dave's line, waits for a click,
    /// then marks the tutorial passed and fades out.
    /// </summary>
    IEnumerator ZoomTo()
    {
        // DISABLE ALL OTHER STUFF
        buttonManager.preShow.SetActiveRecursively(false);
        buttonManager.showTime.SetActiveRecursively(false);
        buttonManager.showPlacement.SetActiveRecursively(false);
        economy.isEconomyRunning = false;
        inputManger.isMovementAllowed = false;

        #region panCamera

        float t = 0;
        float panSpeed = 0.4f;
        float targetX = contestantMob.lastContestantDeathPosition.x;
        float targetY = gameCamera.position.y;
        float targetZ = contestantMob.lastContestantDeathPosition.z - 12;
        Vector3 targetPos = new Vector3(targetX, targetY, targetZ);

        // Cache the starting position of the Main Camera
        Vector3 camStart = gameCamera.position;

        // t grows by delta × 0.4, so the pan ends after delta sums to 2.5. At t = 0.5, newPos is
        // the midpoint, and the camera then covers half the gap from where it is to that midpoint,
        // so the motion starts slow.
        while (t < 1.0f)
        {
            t += s_gen_time.delta * panSpeed;

            Vector3 newPos = Vector3.Lerp(
                camStart,
                targetPos,
                t);

            gameCamera.position = Vector3.Lerp(
                gameCamera.position,
                newPos,
                t);

            yield return null;
        }
        #endregion

        // Snaps to the exact target, since the last loop step can stop short of it or overshoot t.
        gameCamera.position = targetPos;
        dave.gameObject.SetActiveRecursively(true);
        dave.SetDaveFacing(false);
        dave.SetSpeechFacing(false);
        dave.MoveDaveOnLeft(1);
        #region zoomCamera

        t = 0;
        float zoomSpeed = 1.4f;
        Camera cam = gameCamera.gameObject.GetComponent<Camera>();
        // The starting field of view is the wide end. Speed 1.4 finishes the zoom to 30 degrees
        // once delta sums to about 0.71.
        float maxZoom = cam.fieldOfView;

        while (t < 1.0f)
        {
            t += s_gen_time.delta * zoomSpeed;

            float currentZoom = Mathf.Lerp(
                maxZoom,
                30f,
                t);

            cam.fieldOfView = Mathf.Lerp(
                cam.fieldOfView,
                currentZoom,
                t);

            yield return null;
        }
        #endregion
        cam.fieldOfView = 30f;

        dave.speechBubbleSml.SetActiveRecursively(false);
        dave.speechBubbleLrg.SetActiveRecursively(true);

        dave.dialogueLine1.gameObject.SetActiveRecursively(true);
        dave.dialogueLine2.gameObject.SetActiveRecursively(true);
        dave.dialogueLine3.gameObject.SetActiveRecursively(true);

        dave.dialogueLine1.text = "Looks like they're needing a";
        dave.dialogueLine2.text = "a little more than a bandage";
        dave.dialogueLine3.text = "and tape now! Good job!";

        // WaitForSeconds uses scaled time. The click wait begins only after this half second.
        yield return new WaitForSeconds(0.5f);

        blockingLayer.SetActiveRecursively(true);

        bool clickToContiue = false;
        // Checks once per frame for a left mouse press; GetKeyDown is true only on the frame the
        // button goes down.
        while (!clickToContiue)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                clickToContiue = true;
            }

            yield return null;
        }

        isTutePassed = true;

        StartCoroutine(EndEpisode());
    }

    /// <summary>
    /// Resets timeScale to 1, because TimeUpRoutine leaves it at 0. The fade raises alpha from 0 to
    /// 1 as delta sums to 1, then saves completion if the tutorial was passed and loads the level.
    /// </summary>
    IEnumerator EndEpisode()
    {
        Time.timeScale = 1;

        fadeToBlackLayer.active = true;

        // Color is a struct, so the alpha is set on this copy and written back to the material
        // each frame.
        Color materialColor = fadeToBlackLayer.gameObject.renderer.material.color;

        float t = 0;
        float fadeSpeed = 1.0f;

        while (t < 1.0f)
        {
            t += s_gen_time.delta * fadeSpeed;

            materialColor.a = Mathf.Lerp(0, 1, t);
            fadeToBlackLayer.gameObject.renderer.material.color = materialColor;

            yield return null;
        }

        if (isTutePassed)
        {
            s_gen_saveData.lvl_04_TuteComplete = true;
        }

        LoadEpSelect();
    }

    /// <summary>
    /// Public entry for the failing ending. It never sets isTutePassed, so EndEpisode skips the
    /// save.
    /// </summary>
    public void TimeUp()
    {
        StartCoroutine(TimeUpRoutine());
    }

    public IEnumerator TimeUpRoutine()
    {
        // DISABLE ALL OTHER STUFF
        buttonManager.preShow.SetActiveRecursively(false);
        buttonManager.showTime.SetActiveRecursively(false);
        buttonManager.showPlacement.SetActiveRecursively(false);
        economy.isEconomyRunning = false;

        // Blocks clicks on the scene, pauses input and runs at half speed while the camera pans.
        blockingLayer.active = true;

        s_AStar_Input.isPause = true;

        Time.timeScale = 0.5f;

        #region Camera Movement
        buttonManager.preShow.SetActiveRecursively(false);
        buttonManager.showTime.SetActiveRecursively(false);
        buttonManager.showPlacement.SetActiveRecursively(false);

        s_gen_saveData.isGameEnded = true;

        inputManger.isMovementAllowed = false;

        float t = 0;
        float panSpeed = 0.4f;
        // Defaults to the last contestant death, 12 units back on z. If any contestant remains,
        // the first one in the mob list is used instead: one at (4, 0, 9) gives a target of (4,
        // camera y, -3).
        float targetX = contestantMob.lastContestantDeathPosition.x;
        float targetY = gameCamera.position.y;
        float targetZ = contestantMob.lastContestantDeathPosition.z - 12;

        // get the last contestant alive
        if(mobControl.mob.Count > 0)
        {
            targetX = mobControl.mob[0].transform.position.x;

            targetZ = mobControl.mob[0].transform.position.z - 12;
        }

        Vector3 targetPos = new Vector3(targetX, targetY, targetZ);

        // Cache the starting position of the Main Camera
        Vector3 camStart = gameCamera.position;

        while (t < 1.0f)
        {
            t += s_gen_time.delta * panSpeed;

            Vector3 newPos = Vector3.Lerp(
                camStart,
                targetPos,
                t);

            gameCamera.position = Vector3.Lerp(
                gameCamera.position,
                newPos,
                t);

            yield return null;
        }
        #endregion

        gameCamera.position = targetPos;

        // Freezes game time once the pan is done. The zoom loop below only ends if
        // s_gen_time.delta keeps advancing while timeScale is 0.
        Time.timeScale = 0.0f;

        dave.gameObject.SetActiveRecursively(true);
        dave.SetDaveFacing(false);
        dave.SetSpeechFacing(false);
        dave.MoveDaveOnLeft(1);
        #region zoomCamera
        t = 0;
        float zoomSpeed = 1.4f;
        Camera cam = gameCamera.gameObject.GetComponent<Camera>();
        float maxZoom = cam.fieldOfView;

        while (t < 1.0f)
        {
            t += s_gen_time.delta * zoomSpeed;

            float currentZoom = Mathf.Lerp(
                maxZoom,
                30f,
                t);

            cam.fieldOfView = Mathf.Lerp(
                cam.fieldOfView,
                currentZoom,
                t);

            yield return null;
        }
        #endregion
        cam.fieldOfView = 30f;

        dave.speechBubbleSml.SetActiveRecursively(false);
        dave.speechBubbleLrg.SetActiveRecursively(true);

        dave.dialogueLine1.gameObject.SetActiveRecursively(true);
        dave.dialogueLine2.gameObject.SetActiveRecursively(true);
        dave.dialogueLine3.gameObject.SetActiveRecursively(true);

        dave.dialogueLine1.text = "Overdid it Florence Nightingale?";
        dave.dialogueLine2.text = "Get back in there and do ";
        dave.dialogueLine3.text = "the job right this time.";

        // Same click wait as in ZoomTo, but with no delay before it.
        bool clickToContiue = false;
        while (!clickToContiue)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                clickToContiue = true;
            }

            yield return null;
        }

        StartCoroutine(EndEpisode());
    }

    /// <summary>
    /// DontDestroyOnLoad keeps this object through the load so that OnLevelWasLoaded and
    /// LookForMenuManager can run in the new scene.
    /// </summary>
    void LoadEpSelect()
    {
        DontDestroyOnLoad(this);
        Application.LoadLevel((int)LevelOrder.Game);
    }

    /// <summary>
    /// Only the Game level index starts the menu handoff.
    /// </summary>
    void OnLevelWasLoaded(int lvl)
    {
        if (lvl == (int)LevelOrder.Game)
        {
            StartCoroutine(LookForMenuManager());
        }
    }

    /// <summary>
    /// Polls every frame for the menu manager on the object named "Camera". It stops that manager's
    /// coroutines, forces the episode select menu, places the score scroll at position 3, then
    /// destroys this object, whose only remaining job was this handoff.
    /// </summary>
    IEnumerator LookForMenuManager()
    {
        s_menu_introManager manager = null;
        bool isManagerFound = false;
        while (!isManagerFound)
        {
            manager = GameObject.Find("Camera").GetComponent<s_menu_introManager>();
            if (manager != null)
            {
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

        Destroy(gameObject);
    }
}
