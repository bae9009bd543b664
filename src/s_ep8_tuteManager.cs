/*
 * Runs the episode 8 tutorial, which introduces billboard placement, and its ending. Proceed
 * advances tuteStage, and UpdateTutorial sets the dave character's text for stages 1 to 10. Stage
 * 2 hands off to BillboardAniFlash, which plays a static and billboard flash and proceeds by
 * itself. Stage 6 shows the billboard button and waits until Update sees the billboard placed. A
 * contestant death starts ZoomTo once, and TimeUp runs the failure ending; both fade out in
 * EndEpisode and return to the menu scene.
 */
using UnityEngine;
using System.Collections;

public class s_ep8_tuteManager : MonoBehaviour
{

    public s_gen_daveManager dave;
    public GameObject tapToProceedLayer;
    public GameObject blockingLayer;
    public GameObject fadeToBlackLayer;

    public bool isRunTute;

    /// <summary>
    /// Stage 0 is the text from InitialiseTutorial. Taps, the end of the flash coroutine and
    /// billboard placement each add one through Proceed.
    /// </summary>
    int tuteStage;
    bool isShowtimeStarted;

    public s_Button billboardButton;

    public GameObject billboardFlash;
    public GameObject staticFlash;

    public AudioSource audioSource;
    public AudioClip staticAudio;
    public AudioClip billboardAudio;

    public s_PlaceBillboard billboardToPlace;
    /// <summary>
    /// Latch so placing the billboard advances the tutorial once, even though isPlaced stays true
    /// afterwards.
    /// </summary>
    bool isBillboardPlaced;

    public s_AStar_ZombieGate gate;
    public Transform gameCamera;
    s_AStar_Mob_Control mobControl;
    s_gen_managerButton buttonManager;
    /// <summary>
    /// Set only on the ZoomTo path, so EndEpisode marks lvl_08_TuteComplete only after a contestant
    /// death and not after a time-up.
    /// </summary>
    bool isTutePassed;

    public s_gen_managerEconomy economy;
    public s_AStar_Input inputManger;

    bool isEndStarted;
    public s_AStar_Mob_Control contestantMob;

    void Start()
    {
        mobControl = GameObject.Find("p_Mob_Contestants").GetComponent<s_AStar_Mob_Control>();
        buttonManager = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerButton>();
        if (isRunTute)
        {
            InitialiseTutorial();
        }
    }

    public void Proceed()
    {
        tuteStage++;
        UpdateTutorial();
    }

    void InitialiseTutorial()
    {
        blockingLayer.SetActiveRecursively(false);
        tapToProceedLayer.SetActiveRecursively(true);

        dave.transform.position = dave.leftOn.position;
        dave.SetDaveFacing(false);

        // The billboard button stays hidden until stage 6 turns it on.
        billboardButton.gameObject.SetActiveRecursively(false);

        dave.speechBubbleLrg.SetActiveRecursively(true);
        dave.speechBubbleSml.SetActiveRecursively(false);

        dave.dialogueLine1.gameObject.SetActiveRecursively(true);
        dave.dialogueLine2.gameObject.SetActiveRecursively(true);
        dave.dialogueLine3.gameObject.SetActiveRecursively(false);

        dave.dialogueLine1.text = "You are truly mastering the craft now.";
        dave.dialogueLine2.text = "Money is pouring in!";
        // The third line is blanked and hidden here; stage 1 shows it again.
        dave.dialogueLine3.text = string.Empty;

        // Hides the button a second time after 0.1 seconds. Invoke finds the method by its name
        // string, so renaming HideGUI means changing this string too.
        Invoke("HideGUI", 0.1f);
    }
    void HideGUI()
    {
        billboardButton.gameObject.SetActiveRecursively(false);
    }

    void Update()
    {
        // The check ignores tuteStage, so a placement at any stage advances the tutorial by one.
        // In the intended flow it happens during stage 6 and moves to stage 7.
        if (billboardToPlace.isPlaced && !isBillboardPlaced)
        {
            isBillboardPlaced = true;
            Proceed();
        }

        // gate may be unassigned, and then this ending never starts.
        if (gate != null && gate.isContestantDead && !isEndStarted)
        {
            isEndStarted = true;
            StartCoroutine(ZoomTo());
        }
    }

    void UpdateTutorial()
    {
        if (tuteStage == 1)
        {
            dave.dialogueLine3.gameObject.SetActiveRecursively(true);
            dave.dialogueLine1.text = "As a matter of fact, sponsors are";
            dave.dialogueLine2.text = "tripping over each other to";
            dave.dialogueLine3.text = "advertise on the show.";
        }
        else if (tuteStage == 2)
        {
            // BillboardAniFlash calls Proceed itself when it ends, so stage 3 begins without a
            // tap.
            StartCoroutine(BillboardAniFlash());
        }
        else if (tuteStage == 3)
        {
            // Stage 3 undoes what the flash coroutine did: it lifts the blocking layer, restores
            // the tap layer and brings back the dave character.
            blockingLayer.SetActiveRecursively(false);
            tapToProceedLayer.SetActiveRecursively(true);

            dave.gameObject.SetActiveRecursively(true);
            dave.speechBubbleLrg.SetActiveRecursively(true);
            dave.speechBubbleSml.SetActiveRecursively(false);

            dave.dialogueLine1.gameObject.SetActiveRecursively(true);
            dave.dialogueLine2.gameObject.SetActiveRecursively(false);
            dave.dialogueLine3.gameObject.SetActiveRecursively(false);

            dave.dialogueLine1.text = "So your final tool is a billboard.";
            dave.dialogueLine2.text = string.Empty;
            dave.dialogueLine3.text = string.Empty;
            
        }
        else if (tuteStage == 4)
        {
            dave.dialogueLine2.gameObject.SetActiveRecursively(true);
            dave.dialogueLine3.gameObject.SetActiveRecursively(true);
            dave.dialogueLine1.text = "We have set locations for the";
            dave.dialogueLine2.text = "billboards and it is up to you";
            dave.dialogueLine3.text = "to choose which ones to fill.";
        }
        else if (tuteStage == 5)
        {
            dave.dialogueLine1.text = "We've bagged Z Cola as a sponsor ";
            dave.dialogueLine2.text = "so let's get their ad up first.";
            dave.dialogueLine3.gameObject.SetActiveRecursively(false);
        }
        else if (tuteStage == 6)
        {
            // With the tap layer gone, tapping cannot advance this stage. The next step comes only
            // from Update once the billboard is placed.
            tapToProceedLayer.SetActiveRecursively(false);
            dave.dialogueLine3.gameObject.SetActiveRecursively(true);
            dave.dialogueLine1.text = "Billboards are placed the same";
            dave.dialogueLine2.text = "as cameras. Click on the Billboard";
            dave.dialogueLine3.text = "button then click on the valid spot.";
            billboardButton.gameObject.SetActiveRecursively(true);

            billboardButton.isFeedback = true;
        }
        else if (tuteStage == 7)
        {
            // Reached through billboard placement, so the tap layer returns here for stages 7 to
            // 9.
            tapToProceedLayer.SetActiveRecursively(true);
            dave.dialogueLine1.text = "Oh flashy! Now if you capture events";
            dave.dialogueLine2.text = "on camera with that in the background";
            dave.dialogueLine3.text = "we are going to be swimming in cash.";
        }
        else if (tuteStage == 8)
        {
            dave.dialogueLine1.text = "Billboards essentially act as";
            dave.dialogueLine2.text = "ratings multipliers.";
            dave.dialogueLine3.text = "Now what are you waiting for?";
        }
        else if (tuteStage == 9)
        {
            dave.dialogueLine1.text = "Let's get this show started and";
            dave.dialogueLine2.text = "make sure Z Cola get the coverage";
            dave.dialogueLine3.text = "that they've paid for!";
        }
        else if (tuteStage == 10)
        {
            // Final stage: the dave character leaves and every overlay and speech element is
            // hidden, returning control to the game.
            dave.MoveDaveOffLeft(1f);
            blockingLayer.SetActiveRecursively(false);
            tapToProceedLayer.SetActiveRecursively(false);
            dave.speechBubbleLrg.SetActiveRecursively(false);
            dave.speechBubbleSml.SetActiveRecursively(false);
            dave.dialogueLine1.gameObject.SetActiveRecursively(false);
            dave.dialogueLine2.gameObject.SetActiveRecursively(false);
            dave.dialogueLine3.gameObject.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// Hides the dialogue and blocks input, then runs a timed flash. After a 0.05 s pause it plays
    /// the static sound with both the static and billboard images shown. After 0.3 s it plays the
    /// billboard sound with the billboard alone for 1.5 s, then static again for 0.3 s. About 2.15
    /// s of scaled time in all, since WaitForSeconds follows Time.timeScale.
    /// </summary>
    IEnumerator BillboardAniFlash()
    {
        blockingLayer.SetActiveRecursively(true);
        tapToProceedLayer.SetActiveRecursively(false);
        dave.gameObject.SetActiveRecursively(false);
        dave.speechBubbleLrg.SetActiveRecursively(false);
        dave.speechBubbleSml.SetActiveRecursively(false);
        dave.dialogueLine1.gameObject.SetActiveRecursively(false);
        dave.dialogueLine2.gameObject.SetActiveRecursively(false);
        dave.dialogueLine3.gameObject.SetActiveRecursively(false);

        yield return new WaitForSeconds(0.05f);

        audioSource.clip = staticAudio;
        audioSource.Play();

        staticFlash.SetActiveRecursively(true);
        billboardFlash.SetActiveRecursively(true);

        yield return new WaitForSeconds(0.3f);

        audioSource.clip = billboardAudio;
        audioSource.Play();

        staticFlash.SetActiveRecursively(false);


        yield return new WaitForSeconds(1.5f);

        audioSource.clip = staticAudio;
        audioSource.Play();

        staticFlash.SetActiveRecursively(true);
        billboardFlash.SetActiveRecursively(false);

        yield return new WaitForSeconds(0.3f);
        
        audioSource.Stop();
        staticFlash.SetActiveRecursively(false);
        // Proceed moves the tutorial from stage 2 to stage 3.
        Proceed();
    }
    /// <summary>
    /// Success ending. It stops the show buttons, the economy and camera movement, pans to 12 units
    /// lower in z than the last contestant death, brings on the dave character and narrows the
    /// field of view to 30. After half a second and a left click, it fades out as a pass.
    /// </summary>
    IEnumerator ZoomTo()
    {
        buttonManager.preShow.SetActiveRecursively(false);
        buttonManager.showTime.SetActiveRecursively(false);
        buttonManager.showPlacement.SetActiveRecursively(false);
        economy.isEconomyRunning = false;
        inputManger.isMovementAllowed = false;

        float t = 0f;
        float panSpeed = 0.4f;


        float targetX = contestantMob.lastContestantDeathPosition.x;
        float targetY = gameCamera.position.y;
        float targetZ = contestantMob.lastContestantDeathPosition.z - 12;

        Vector3 targetPos = new Vector3(targetX, targetY, targetZ);
        Vector3 camStart = gameCamera.position;

        while (t < 1f)
        {
            // With panSpeed 0.4 the pan ends once s_gen_time.delta sums to 2.5. The zoom below,
            // with zoomSpeed 1.4, needs a sum of about 0.71.
            t += s_gen_time.delta * panSpeed;

            // Two nested lerps: the moving point newPos heads for the target, and the camera
            // closes a fraction t of its gap to that point. This eases in and then catches up as t
            // approaches 1.
            Vector3 newPos = Vector3.Lerp(camStart, targetPos, t);
            gameCamera.position = Vector3.Lerp(gameCamera.position, newPos, t);

            yield return null;
        }
        // Final snap, because the eased approach can stop short of the exact target.
        gameCamera.position = targetPos;

        //Dave
        dave.gameObject.SetActiveRecursively(true);
        dave.SetDaveFacing(false);
        dave.SetSpeechFacing(false);
        dave.MoveDaveOnLeft(1f);

        t = 0f;
        float zoomSpeed = 1.4f;
        Camera cam = gameCamera.GetComponent<Camera>();
        float maxZoom = cam.fieldOfView;

        while (t < 1f)
        {
            t += s_gen_time.delta * zoomSpeed;
            
            float currentZoom = Mathf.Lerp(maxZoom, 30, t);
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, currentZoom, t);

            yield return null;
        }
        cam.fieldOfView = 30;

        dave.speechBubbleSml.SetActiveRecursively(false);
        dave.speechBubbleLrg.SetActiveRecursively(true);
        dave.dialogueLine1.gameObject.SetActiveRecursively(true);
        dave.dialogueLine2.gameObject.SetActiveRecursively(true);
        dave.dialogueLine3.gameObject.SetActiveRecursively(true);
        dave.dialogueLine1.text = "Something tells me Z Cola";
        dave.dialogueLine2.text = "is going to be giving you";
        dave.dialogueLine3.text = "a lifetime supply after that!";


        yield return new WaitForSeconds(0.5f);

        blockingLayer.SetActiveRecursively(true);

        bool clickToContiue = false;
        // Polled once per frame, because Input.GetKeyDown reports a press only in the frame it
        // happens.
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

    IEnumerator EndEpisode()
    {
        // Restores normal time, which TimeUpRoutine leaves at 0, before the fade runs.
        Time.timeScale = 1f;
        fadeToBlackLayer.active = true;

        // A copy of the material's color struct; its alpha is changed here and assigned back each
        // frame so the overlay fades from transparent to opaque.
        Color materialColor = fadeToBlackLayer.gameObject.renderer.material.color;


        float t = 0f;
        float fadeSpeed = 1f;

        while (t < 1f)
        {
            t += s_gen_time.delta * fadeSpeed;

            materialColor.a = Mathf.Lerp(0f, 1f, t);

            fadeToBlackLayer.gameObject.renderer.material.color = materialColor;

            yield return null;
        }

        // Only the success path sets isTutePassed, so a time-up leaves the save flag as it was.
        if (isTutePassed)
        {
            s_gen_saveData.lvl_08_TuteComplete = true;
        }

        LoadEpSelect();
    }

    public void TimeUp()
    {
        StartCoroutine(TimeUpRoutine());
    }

    /// <summary>
    /// Failure ending. It hides the show buttons, stops the economy and input, pauses, and marks
    /// the game as ended. It then pans at half speed, freezes time for the dave character's line,
    /// waits for a click and fades out without a pass.
    /// </summary>
    public IEnumerator TimeUpRoutine()
    {
        buttonManager.preShow.SetActiveRecursively(false);
        buttonManager.showTime.SetActiveRecursively(false);
        buttonManager.showPlacement.SetActiveRecursively(false);
        economy.isEconomyRunning = false;

        blockingLayer.active = true;
        s_AStar_Input.isPause = true;
        // Half speed for the pan; time is stopped entirely once the camera arrives.
        Time.timeScale = 0.5f;

        buttonManager.preShow.SetActiveRecursively(false);
        buttonManager.showTime.SetActiveRecursively(false);
        buttonManager.showPlacement.SetActiveRecursively(false);

        s_gen_saveData.isGameEnded = true;
        inputManger.isMovementAllowed = false;

        float t = 0f;
        float panSpeed = 0.4f;

        float targetX = contestantMob.lastContestantDeathPosition.x;
        float targetY = gameCamera.position.y;
        float targetZ = contestantMob.lastContestantDeathPosition.z - 12;



        //Use surviving contestant if has one
        if (mobControl.mob.Count > 0)
        {
            // With an empty mobControl.mob list, the camera aims at contestantMob's last death
            // position instead.
            targetX = mobControl.mob[0].transform.position.x;
            targetZ = mobControl.mob[0].transform.position.z - 12;
        }


        Vector3 targetPos = new Vector3(targetX, targetY, targetZ);
        Vector3 camStart = gameCamera.position;

        while (t < 1f)
        {
            t += s_gen_time.delta * panSpeed;

            Vector3 newPos = Vector3.Lerp(camStart, targetPos, t);
            gameCamera.position = Vector3.Lerp(gameCamera.position, newPos, t);

            yield return null;
        }
        gameCamera.position = targetPos;

        // Freezes scaled time while the failure message shows; EndEpisode sets it back to 1.
        Time.timeScale = 0f;

        //Dave
        dave.gameObject.SetActiveRecursively(true);
        dave.SetDaveFacing(false);
        dave.SetSpeechFacing(false);
        dave.MoveDaveOnLeft(1f);

        t = 0f;
        float zoomSpeed = 1.4f;
        Camera cam = gameCamera.GetComponent<Camera>();
        float maxZoom = cam.fieldOfView;

        while (t < 1f)
        {
            t += s_gen_time.delta * zoomSpeed;

            float currentZoom = Mathf.Lerp(maxZoom, 30, t);
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, currentZoom, t);

            yield return null;
        }
        cam.fieldOfView = 30;

        dave.speechBubbleSml.SetActiveRecursively(false);
        dave.speechBubbleLrg.SetActiveRecursively(true);
        dave.dialogueLine1.gameObject.SetActiveRecursively(true);
        dave.dialogueLine2.gameObject.SetActiveRecursively(true);
        dave.dialogueLine3.gameObject.SetActiveRecursively(true);

        dave.dialogueLine1.text = "Z Cola ainâ€™t going to be";
        dave.dialogueLine2.text = "happy after that display.";
        dave.dialogueLine3.text = "Better try again!";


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

    void LoadEpSelect()
    {
        // Carries this object into the loaded scene so OnLevelWasLoaded and LookForMenuManager can
        // run there.
        DontDestroyOnLoad(this);
        Application.LoadLevel((int)LevelOrder.Game);

    }
    void OnLevelWasLoaded(int lvl)
    {
        if (lvl == (int)LevelOrder.Game)
        {
            StartCoroutine(LookForMenuManager());
        }
    }
    /// <summary>
    /// Polls each frame until the object named "Camera" has an s_menu_introManager, then stops that
    /// manager's coroutines before setting the menu state.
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

        // If lvl_01_Complete is set, the menu goes to Lvl01Pre and the scroll is left alone;
        // otherwise episode select is shown.
        if (s_gen_saveData.lvl_01_Complete)
        {
            s_menu_introManager.menuState = MenuState.Lvl01Pre;
            manager.ChangeMenu();
        }
        else
        {
            s_menu_introManager.menuState = MenuState.EpSelect;
            manager.ChangeMenu();

            s_menu_ScoreTallyScroll scroll = GameObject.Find("Moving").GetComponent<s_menu_ScoreTallyScroll>();

            // Snaps the scroll to position 3 at once. Two seconds later it sets currentPos to 2
            // with isLerping, so the scroll moves on toward position 2.
            scroll.currentPos = 3;
            scroll.transform.position = scroll.pos3.position;

            yield return new WaitForSeconds(2f);

            scroll.currentPos = 2;
            scroll.isLerping = true;
        }
        // Reached on both branches once the menu is set; this object exists only for this
        // hand-off.
        Destroy(gameObject);
    }
}
