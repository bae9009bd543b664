/*
 * Runs the episode 7 tutorial and its ending. Each Proceed call advances tuteStage, and
 * UpdateTutorial shows the dave character's text for that stage. Update starts ZoomTo once the
 * gate reports a dead contestant, and TimeUp starts the failure ending. Both endings pan and zoom
 * the camera, show a closing line, wait for a click and fade out in EndEpisode. That loads the
 * menu scene while this object survives the load, so LookForMenuManager can set the menu state
 * before destroying it.
 */
using UnityEngine;
using System.Collections;

public class s_ep7_tuteManager : MonoBehaviour
{
    public s_gen_daveManager dave;
    public GameObject tapToProceedLayer;
    public GameObject blockingLayer;
    public GameObject fadeToBlackLayer;

    public bool isRunTute;

    /// <summary>
    /// Stage 0 is the text set by InitialiseTutorial, and each Proceed call moves one step. Stages
    /// past 3 change nothing.
    /// </summary>
    int tuteStage;
    bool isShowtimeStarted;

    public s_AStar_ZombieGate gate;
    public Transform gameCamera;
    s_AStar_Mob_Control mobControl;
    s_gen_managerButton buttonManager;
    /// <summary>
    /// Set only when ZoomTo gets its final click, so EndEpisode records the tutorial as complete
    /// only after a contestant death and never after a time-up.
    /// </summary>
    bool isTutePassed;

    public s_gen_managerEconomy economy;
    public s_AStar_Input inputManger;

    /// <summary>
    /// Latch so the ending coroutine starts once, even though the gate keeps reporting a dead
    /// contestant on later frames.
    /// </summary>
    bool isEndStarted;
    public s_AStar_Mob_Control contestantMob;

    void Start()
    {
        // Both lookups go by scene object name, so renaming those objects leaves these references
        // unresolved.
        mobControl = GameObject.Find("p_Mob_Contestants").GetComponent<s_AStar_Mob_Control>();
        buttonManager = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerButton>();
        // With isRunTute off, the opening dialogue is skipped, but Update still watches the gate
        // and TimeUp can still be called.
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
        dave.gameObject.active = true;

        dave.transform.position = dave.leftOn.position;
        dave.SetDaveFacing(false);

        dave.speechBubbleLrg.SetActiveRecursively(true);
        dave.speechBubbleSml.SetActiveRecursively(false);

        dave.dialogueLine1.gameObject.SetActiveRecursively(true);
        dave.dialogueLine2.gameObject.SetActiveRecursively(true);
        dave.dialogueLine3.gameObject.SetActiveRecursively(true);

        dave.dialogueLine1.text = "Ok so the crew did a big";
        dave.dialogueLine2.text = "sweep today and we have a whole";
        dave.dialogueLine3.text = "neighbourhood to play with.";
    }

    void Update()
    {
        // gate may be left unassigned, and then the null check keeps this ending from ever
        // starting.
        if (gate != null && gate.isContestantDead && !isEndStarted)
        {
            isEndStarted = true;
            StartCoroutine(ZoomTo());
        }
    }

    /// <summary>
    /// After the initial text there are three stages. Stage 3 removes the tap layer and every
    /// speech element so play can begin.
    /// </summary>
    void UpdateTutorial()
    {
        if (tuteStage == 1)
        {
            dave.dialogueLine3.gameObject.SetActiveRecursively(true);
            dave.dialogueLine1.text = "Use all the tools you have learnt";
            dave.dialogueLine2.text = "and remember... ";
            dave.dialogueLine3.text = "Don't go killing everyone right away.";
        }
        else if (tuteStage == 2)
        {
            dave.dialogueLine1.text = "Milk their pathetic lives";
            dave.dialogueLine2.text = "for all they're worth!";
            dave.dialogueLine3.gameObject.SetActiveRecursively(false);
        }
        else if (tuteStage == 3)
        {
            tapToProceedLayer.SetActiveRecursively(false);
            dave.MoveDaveOffLeft(1f);
            dave.dialogueLine1.gameObject.SetActiveRecursively(false);
            dave.dialogueLine2.gameObject.SetActiveRecursively(false);
            dave.dialogueLine3.gameObject.SetActiveRecursively(false);
            dave.speechBubbleLrg.SetActiveRecursively(false);
        }
    }

    IEnumerator ZoomTo()
    {
        buttonManager.preShow.SetActiveRecursively(false);
        buttonManager.showTime.SetActiveRecursively(false);
        buttonManager.showPlacement.SetActiveRecursively(false);
        economy.isEconomyRunning = false;
        inputManger.isMovementAllowed = false;

        float t = 0f;
        float panSpeed = 0.4f;


        // The target keeps the camera's height and sits 12 units lower in z than the last death. A
        // death at (5, 0, 20) with the camera at height 15 gives (5, 15, 8).
        float targetX = contestantMob.lastContestantDeathPosition.x;
        float targetY = gameCamera.position.y;
        float targetZ = contestantMob.lastContestantDeathPosition.z - 12;

        Vector3 targetPos = new Vector3(targetX, targetY, targetZ);
        Vector3 camStart = gameCamera.position;

        while (t < 1f)
        {
            // With panSpeed 0.4, t reaches 1 once s_gen_time.delta has summed to 2.5, so a larger
            // panSpeed shortens the pan.
            t += s_gen_time.delta * panSpeed;

            // newPos slides from the start toward the target, and the camera covers a fraction t
            // of its remaining gap each frame. Motion therefore starts slowly and catches up as t
            // nears 1.
            Vector3 newPos = Vector3.Lerp(camStart, targetPos, t);
            gameCamera.position = Vector3.Lerp(gameCamera.position, newPos, t);

            yield return null;
        }
        // Snaps onto the exact target, since the eased steps can leave the camera short of it.
        gameCamera.position = targetPos;

        //Dave
        dave.gameObject.SetActiveRecursively(true);
        dave.SetDaveFacing(false);
        dave.SetSpeechFacing(false);
        dave.MoveDaveOnLeft(1f);


        t = 0f;
        float zoomSpeed = 1.4f;
        Camera cam = gameCamera.GetComponent<Camera>();
        // The starting field of view is kept so the zoom can ease from it down to 30 with the same
        // double lerp as the pan.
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
        dave.dialogueLine1.text = "Hah thatâ€™s the stuff kid!";
        dave.dialogueLine2.text = "Make sure you remember me";
        dave.dialogueLine3.text = "when YOUâ€™RE the big shot!";


        yield return new WaitForSeconds(0.5f);

        blockingLayer.SetActiveRecursively(true);

        bool clickToContiue = false;
        // Input.GetKeyDown is true only in the frame the button goes down, so the loop checks it
        // once per frame until a left click arrives.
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
        // TimeUpRoutine leaves Time.timeScale at 0, so it is set back to 1 here before the fade
        // and the scene load.
        Time.timeScale = 1f;
        fadeToBlackLayer.active = true;

        // material.color returns a copy of the color struct, so the alpha is changed on this local
        // copy and written back to the material every frame.
        Color materialColor = fadeToBlackLayer.gameObject.renderer.material.color;


        float t = 0f;
        float fadeSpeed = 1f;

        while (t < 1f)
        {
            t += s_gen_time.delta * fadeSpeed;

            // Alpha rises from 0 to 1 with t, and Mathf.Lerp clamps it at 1 when t overshoots on
            // the last step.
            materialColor.a = Mathf.Lerp(0f, 1f, t);

            fadeToBlackLayer.gameObject.renderer.material.color = materialColor;

            yield return null;
        }

        if (isTutePassed)
        {
            s_gen_saveData.lvl_07_TuteComplete = true;
        }
        
        LoadEpSelect();
    }

    public void TimeUp()
    {
        StartCoroutine(TimeUpRoutine());
    }

    /// <summary>
    /// Failure ending. It hides the show buttons, stops the economy and input, and sets the
    /// game-ended flag. It then pans at half speed, freezes time, and shows the dave character's
    /// line before fading out. It never sets isTutePassed, so the save flag is left unchanged.
    /// </summary>
    public IEnumerator TimeUpRoutine()
    {
        buttonManager.preShow.SetActiveRecursively(false);
        buttonManager.showTime.SetActiveRecursively(false);
        buttonManager.showPlacement.SetActiveRecursively(false);
        economy.isEconomyRunning = false;

        blockingLayer.active = true;
        s_AStar_Input.isPause = true;
        // Time runs at half speed during the pan and is stopped completely once the camera
        // arrives.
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
            // When mobControl.mob is empty, the target stays on contestantMob's last death
            // position.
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

        // Scaled time is frozen while the dave character speaks; EndEpisode restores it.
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
        dave.dialogueLine1.text = "Ugh, donâ€™t make me take my";
        dave.dialogueLine2.text = "Directorâ€™s chair back.";
        dave.dialogueLine3.text = "Try again!";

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
        // Keeps this object alive across the scene load so OnLevelWasLoaded runs on it in the new
        // scene. LookForMenuManager destroys it afterwards.
        DontDestroyOnLoad(this);
        Application.LoadLevel((int)LevelOrder.Game);

    }
    void OnLevelWasLoaded(int lvl)
    {
        // Reacts only to the scene index that LoadEpSelect loads.
        if (lvl == (int)LevelOrder.Game)
        {
            StartCoroutine(LookForMenuManager());
        }
    }
    /// <summary>
    /// Polls once per frame until the object named "Camera" carries an s_menu_introManager. It then
    /// stops that manager's coroutines, switches it to episode select, snaps the "Moving" scroll to
    /// position 3 and destroys this object.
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
