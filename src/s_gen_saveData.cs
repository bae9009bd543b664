/*
 * Holds the player's level progress in static fields, loads it from a colon-separated text file at
 * startup, and writes it back when the component is disabled, together with a timestamped event
 * log for the session. Start creates the save folder, makes sure the progress file exists, calls
 * ReadGameData, picks this session's log path and starts the log. While the game runs,
 * OnLevelWasLoaded and LogEvent add lines to that log. OnDisable runs UpdateSaveData before
 * WriteData, because WriteData writes the list that UpdateSaveData builds. Because the fields are
 * static, other scripts can read or change progress, and ClearData and UnlockAllLvls only change
 * memory until the next write.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class s_gen_saveData : MonoBehaviour
{
    /// <summary>
    /// Folder under the persistent data path that holds both the progress file and the session
    /// logs; Start creates it when absent.
    /// </summary>
    string directory;
    /// <summary>
    /// Full path of the progress file, read once in Start and rewritten in full by WriteData.
    /// </summary>
    string tlsData;

    /// <summary>
    /// Number of the current session, taken from the file's Session line, reset to 1 once it
    /// exceeds 100 and saved one higher, so the log names cycle through 100 values.
    /// </summary>
    static int sessionNum = 1;
    /// <summary>
    /// Path of this session's log, built from sessionNum in Start and written by WriteData.
    /// </summary>
    static string saveData;
    /// <summary>
    /// Saved as the CurrentLvl line and restored from it; it stays 1 when the file has no parseable
    /// value.
    /// </summary>
    public static int currentLvl = 1;

    /// <summary>
    /// When set, Start does not load the game scene on its own, so the current scene can be played
    /// directly.
    /// </summary>
    public bool isTesting;
    public static Lvl levelPlayed;

    //Goals
    public static bool mainGoal;
    /// <summary>
    /// UpdateSaveData does not write these goal flags or the run results below, so they last only
    /// while the application runs; being static, they stay readable across scene loads.
    /// </summary>
    public static bool goal_01;
    public static bool goal_02;
    public static bool goal_03;

    /// <summary>
    /// Results of the current run, shared through static fields so that a later scene can read them
    /// after a level ends.
    /// </summary>
    public static int fillCamsUsed;
    public static float ratings;
    public static int income;

    /// <summary>
    /// Values kept with the run results above and likewise never written to the progress file.
    /// </summary>
    public static float timeRemaining;
    public static int numOfContestantsAlive;
    public static int lvlContestantCount;

    //Lvl Track
    //1
    public static int lvl_01_BestScore;
    /// <summary>
    /// Each of the eight levels has the same seven fields, and each is saved as a line keyed by its
    /// exact name, so renaming one means changing the matching key in both ReadGameData and
    /// UpdateSaveData, or the saved value is no longer read back.
    /// </summary>
    public static bool lvl_01_TuteComplete;
    public static bool lvl_01_Complete;
    public static bool lvl_01_Unlocked;
    public static bool lvl_01_Goal_01;
    public static bool lvl_01_Goal_02;
    public static bool lvl_01_Goal_03;
    //2
    public static int lvl_02_BestScore;
    public static bool lvl_02_TuteComplete;
    public static bool lvl_02_Complete;
    public static bool lvl_02_Unlocked;
    public static bool lvl_02_Goal_01;
    public static bool lvl_02_Goal_02;
    public static bool lvl_02_Goal_03;
    //3                         
    public static int lvl_03_BestScore;
    public static bool lvl_03_TuteComplete;
    public static bool lvl_03_Complete;
    public static bool lvl_03_Unlocked;
    public static bool lvl_03_Goal_01;
    public static bool lvl_03_Goal_02;
    public static bool lvl_03_Goal_03;
    //4
    public static int lvl_04_BestScore;
    public static bool lvl_04_TuteComplete;
    public static bool lvl_04_Complete;
    public static bool lvl_04_Unlocked;
    public static bool lvl_04_Goal_01;
    public static bool lvl_04_Goal_02;
    public static bool lvl_04_Goal_03;
    //5
    public static int lvl_05_BestScore;
    public static bool lvl_05_TuteComplete;
    public static bool lvl_05_Complete;
    public static bool lvl_05_Unlocked;
    public static bool lvl_05_Goal_01;
    public static bool lvl_05_Goal_02;
    public static bool lvl_05_Goal_03;
    //6
    public static int lvl_06_BestScore;
    public static bool lvl_06_TuteComplete;
    public static bool lvl_06_Complete;
    public static bool lvl_06_Unlocked;
    public static bool lvl_06_Goal_01;
    public static bool lvl_06_Goal_02;
    public static bool lvl_06_Goal_03;
    //7
    public static int lvl_07_BestScore;
    public static bool lvl_07_TuteComplete;
    public static bool lvl_07_Complete;
    public static bool lvl_07_Unlocked;
    public static bool lvl_07_Goal_01;
    public static bool lvl_07_Goal_02;
    public static bool lvl_07_Goal_03;
    //8
    public static int lvl_08_BestScore;
    public static bool lvl_08_TuteComplete;
    public static bool lvl_08_Complete;
    public static bool lvl_08_Unlocked;
    public static bool lvl_08_Goal_01;
    public static bool lvl_08_Goal_02;
    public static bool lvl_08_Goal_03;

    /// <summary>
    /// Progress lines in key:value form, rebuilt from the static fields by UpdateSaveData just
    /// before WriteData uses them; null until the first rebuild.
    /// </summary>
    static List<string> saveDataToWrite;
    /// <summary>
    /// Lines of the session log, created in Start, so LogEvent needs Start to have run first.
    /// </summary>
    static List<string> infoToWrite;

    /// <summary>
    /// Time.time at the last scene load; LogEvent stamps events relative to it.
    /// </summary>
    static float levelTime;
    public static bool isGameEnded;

    void Start()
    {
        // Keeps this object across scene loads, so OnLevelWasLoaded keeps logging and OnDisable
        // writes everything when the object is finally disabled.
        DontDestroyOnLoad(this);
        // Keeps the device screen from dimming or sleeping during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //set up directory
        directory = Application.persistentDataPath.ToString() + "/save";
        // The folder must exist before the file calls below, which cannot create missing
        // directories.
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        tlsData = Application.persistentDataPath.ToString() + "/save/TLSTestData.txt";

        // OpenWrite creates the progress file when it is missing and leaves an existing one
        // intact, so OpenRead in ReadGameData succeeds on a first run and otherwise reads the
        // previous save.
        File.OpenWrite(tlsData).Close();

        //read game data
        ReadGameData();

        // Wraps the counter: a file holding Session:101 gives sessionNum 1 here, so at most 100
        // log names are ever used.
        if (sessionNum > 100)
        {
            sessionNum = 1;
        }

        // Each session gets its own log, for example TLSTestSession7.txt when sessionNum is 7;
        // after wrapping, a number is reused and WriteData replaces the older log of that name.
        saveData = Application.persistentDataPath.ToString() + "/save/TLSTestSession" + sessionNum + ".txt";

        // The log begins with a header and a blank line; WriteData writes all lines in the order
        // they were added.
        infoToWrite = new List<string>();
        infoToWrite.Add("Session Number : " + sessionNum);
        infoToWrite.Add("");

        // Starts the event clock at zero; OnLevelWasLoaded sets it to the current time at each
        // scene load.
        levelTime = 0;

        if (!isTesting)
        {
            // The coroutine runs on this component, which persists, so the delayed load goes ahead
            // after the scene changes.
            StartCoroutine(StartGame());
        }
    }

    IEnumerator StartGame()
    {
        // Waits two seconds before loading the game scene by its LevelOrder index.
        yield return new WaitForSeconds(2);
        Application.LoadLevel((int)LevelOrder.Game);
    }

    /// <summary>
    /// Marks all eight levels unlocked and their tutorials complete, leaving scores, completion and
    /// goals untouched; disk is updated only when OnDisable writes.
    /// </summary>
    public static void UnlockAllLvls()
    {
        lvl_01_Unlocked = true;
        lvl_02_Unlocked = true;
        lvl_03_Unlocked = true;
        lvl_04_Unlocked = true;
        lvl_05_Unlocked = true;
        lvl_06_Unlocked = true;
        lvl_07_Unlocked = true;
        lvl_08_Unlocked = true;

        lvl_01_TuteComplete = true;
        lvl_02_TuteComplete = true;
        lvl_03_TuteComplete = true;
        lvl_04_TuteComplete = true;
        lvl_05_TuteComplete = true;
        lvl_06_TuteComplete = true;
        lvl_07_TuteComplete = true;
        lvl_08_TuteComplete = true;
    }

    /// <summary>
    /// Resets every per-level field to zero or false, level 1's unlock included; currentLvl,
    /// sessionNum and the run results are left as they are, and nothing reaches disk until
    /// OnDisable writes.
    /// </summary>
    public static void ClearData()
    {
        lvl_01_TuteComplete = false;
        lvl_02_TuteComplete = false;
        lvl_03_TuteComplete = false;
        lvl_04_TuteComplete = false;
        lvl_05_TuteComplete = false;
        lvl_06_TuteComplete = false;
        lvl_07_TuteComplete = false;
        lvl_08_TuteComplete = false;

        //1
        lvl_01_BestScore = 0;
        lvl_01_Complete = false;
        lvl_01_Unlocked = false;
        lvl_01_Goal_01 = false;
        lvl_01_Goal_02 = false;
        lvl_01_Goal_03 = false;
        //2
        lvl_02_BestScore = 0;
        lvl_02_Complete = false;
        lvl_02_Unlocked = false;
        lvl_02_Goal_01 = false;
        lvl_02_Goal_02 = false;
        lvl_02_Goal_03 = false;
        //3
        lvl_03_BestScore = 0;
        lvl_03_Complete = false;
        lvl_03_Unlocked = false;
        lvl_03_Goal_01 = false;
        lvl_03_Goal_02 = false;
        lvl_03_Goal_03 = false;
        //4
        lvl_04_BestScore = 0;
        lvl_04_Complete = false;
        lvl_04_Unlocked = false;
        lvl_04_Goal_01 = false;
        lvl_04_Goal_02 = false;
        lvl_04_Goal_03 = false;
        //5
        lvl_05_BestScore = 0;
        lvl_05_Complete = false;
        lvl_05_Unlocked = false;
        lvl_05_Goal_01 = false;
        lvl_05_Goal_02 = false;
        lvl_05_Goal_03 = false;
        //6
        lvl_06_BestScore = 0;
        lvl_06_Complete = false;
        lvl_06_Unlocked = false;
        lvl_06_Goal_01 = false;
        lvl_06_Goal_02 = false;
        lvl_06_Goal_03 = false;
        //7
        lvl_07_BestScore = 0;
        lvl_07_Complete = false;
        lvl_07_Unlocked = false;
        lvl_07_Goal_01 = false;
        lvl_07_Goal_02 = false;
        lvl_07_Goal_03 = false;
        //8
        lvl_08_BestScore = 0;
        lvl_08_Complete = false;
        lvl_08_Unlocked = false;
        lvl_08_Goal_01 = false;
        lvl_08_Goal_02 = false;
        lvl_08_Goal_03 = false;
    }

    /// <summary>
    /// Builds the progress lines first, because WriteData iterates saveDataToWrite, which would
    /// still be null if UpdateSaveData had not run.
    /// </summary>
    void OnDisable()
    {
        UpdateSaveData();
        WriteData();
    }

    /// <summary>
    /// Writes the session log to its own path and then the progress lines to the progress file, so
    /// the next Start reads back what this run saved.
    /// </summary>
    void WriteData()
    {
        // OpenWrite does not truncate, so deleting the old log first keeps bytes from a longer
        // earlier log out of the new one.
        if (File.Exists(saveData))
        {
            File.Delete(saveData);
        }

        FileStream file = File.OpenWrite(saveData);
        TextWriter tw = new StreamWriter(file);

        foreach (string s in infoToWrite)
        {
            tw.WriteLine(s);
        }

        // Flushing and closing push the buffered text to disk; closing the writer also closes its
        // stream.
        tw.Flush();
        tw.Close();

        // File.Create truncates an existing progress file, so the new lines fully replace the old
        // ones.
        file = File.Create(tlsData);
        tw = new StreamWriter(file);

        // Each line is one key:value pair in the order UpdateSaveData built them; ReadGameData
        // does not depend on that order.
        foreach (string s in saveDataToWrite)
        {
            tw.WriteLine(s);
        }

        tw.Close();
    }

    /// <summary>
    /// Unity calls this after each scene load; the null check skips logging when the call comes
    /// before Start has created the log.
    /// </summary>
    void OnLevelWasLoaded()
    {
        if (infoToWrite != null)
        {
            // Marks the start of the new level so LogEvent times count from here.
            levelTime = Time.time;
            infoToWrite.Add("---");
            infoToWrite.Add("" + Time.time);
            // Application.loadedLevel is the build index of the scene just loaded, so a load of
            // scene 2 logs Lvl 2 Was Loaded.
            infoToWrite.Add("Lvl " + Application.loadedLevel + " Was Loaded");

        }
    }

    /// <summary>
    /// Adds a timestamp line and then an event line to the session log; they reach disk only in
    /// WriteData.
    /// </summary>
    public static void LogEvent(string eventData)
    {
        // Seconds since the last level load, cut to two decimals by flooring: with Time.time
        // 12.3456 and levelTime 10, 2.3456 times 100 is 234.56, which floors to 234 and gives
        // 2.34.
        infoToWrite.Add("" + (Mathf.Floor((Time.time - levelTime) * 100) / 100));
        infoToWrite.Add("Event : " + eventData);
    }

    /// <summary>
    /// Restores the static fields from key:value lines; lines without a colon or with an unknown
    /// key are ignored, and any field with no line keeps its current value.
    /// </summary>
    void ReadGameData()
    {
        // Start has already made sure this file exists.
        FileStream file = File.OpenRead(tlsData);
        TextReader tr = new StreamReader(file);



        // Peek returns -1 at the end of the stream, which ends the loop.
        while (tr.Peek() > 0)
        {
            string readLine = tr.ReadLine();

            if (readLine != null)
            {
                // Only the text before the first colon and the text between the first and second
                // colon are used; lvl_02_BestScore:450 gives key lvl_02_BestScore and value 450.
                string[] lineSplit = readLine.Split(new char[] { ':' });

                // A line without a colon splits into one piece and is skipped.
                if (lineSplit.Length > 1)
                {
                    // Each key is compared exactly, so a change in case or a surrounding space
                    // makes the line match nothing.
                    if (lineSplit[0] == "Session")
                    {
                        // TryParse always overwrites this starting value; when parsing fails, the
                        // field below is left unchanged.
                        int parsed = 1;

                        if (int.TryParse(lineSplit[1], out parsed))
                        {
                            sessionNum = parsed;
                        }
                    }
                    // A value such as CurrentLvl:3 sets currentLvl to 3, while CurrentLvl:x keeps
                    // the previous value.
                    if (lineSplit[0] == "CurrentLvl")
                    {
                        int parsed = 2;

                        if (int.TryParse(lineSplit[1], out parsed))
                        {
                            currentLvl = parsed;
                        }
                    }
                    // Score lines follow the same rule: lvl_01_BestScore:abc leaves the score as
                    // it was.
                    if (lineSplit[0] == "lvl_01_BestScore")
                    {
                        int parsed = 1;

                        if (int.TryParse(lineSplit[1], out parsed))
                        {
                            lvl_01_BestScore = parsed;
                        }
                    }
                    // Bool lines must match the text that bool's ToString writes: only True sets
                    // true, and any other value, including lowercase true, sets false.
                    if (lineSplit[0] == "lvl_01_TuteComplete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_01_TuteComplete = true;
                        }
                        else
                        {
                            lvl_01_TuteComplete = false;
                        }
                    }
                    // Every if in the loop is tested against every line, so line order in the file
                    // does not matter, and a later duplicate key overrides an earlier one.
                    if (lineSplit[0] == "lvl_01_Complete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_01_Complete = true;
                        }
                        else
                        {
                            lvl_01_Complete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_01_Unlocked")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_01_Unlocked = true;
                        }
                        else
                        {
                            lvl_01_Unlocked = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_01_Goal_01")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_01_Goal_01 = true;
                        }
                        else
                        {
                            lvl_01_Goal_01 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_01_Goal_02")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_01_Goal_02 = true;
                        }
                        else
                        {
                            lvl_01_Goal_02 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_01_Goal_03")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_01_Goal_03 = true;
                        }
                        else
                        {
                            lvl_01_Goal_03 = false;
                        }
                    }
                    // Level 2 repeats the level 1 checks with lvl_02 keys; each key survives a
                    // save and reload only when UpdateSaveData writes a line with the same name.
                    if (lineSplit[0] == "lvl_02_BestScore")
                    {
                        int parsed = 1;

                        if (int.TryParse(lineSplit[1], out parsed))
                        {
                            lvl_02_BestScore = parsed;
                        }
                    }
                    if (lineSplit[0] == "lvl_02_TuteComplete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_02_TuteComplete = true;
                        }
                        else
                        {
                            lvl_02_TuteComplete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_02_Complete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_02_Complete = true;
                        }
                        else
                        {
                            lvl_02_Complete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_02_Unlocked")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_02_Unlocked = true;
                        }
                        else
                        {
                            // A line such as lvl_02_Unlocked:False, or one with an empty value
                            // after the colon, locks the level.
                            lvl_02_Unlocked = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_02_Goal_01")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_02_Goal_01 = true;
                        }
                        else
                        {
                            lvl_02_Goal_01 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_02_Goal_02")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_02_Goal_02 = true;
                        }
                        else
                        {
                            lvl_02_Goal_02 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_02_Goal_03")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_02_Goal_03 = true;
                        }
                        else
                        {
                            lvl_02_Goal_03 = false;
                        }
                    }
                    // Level 3 block; when its lines are absent, these fields keep the values they
                    // already hold, which are 0 and false on a fresh launch.
                    if (lineSplit[0] == "lvl_03_BestScore")
                    {
                        int parsed = 1;

                        if (int.TryParse(lineSplit[1], out parsed))
                        {
                            lvl_03_BestScore = parsed;
                        }
                    }
                    if (lineSplit[0] == "lvl_03_TuteComplete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_03_TuteComplete = true;
                        }
                        else
                        {
                            lvl_03_TuteComplete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_03_Complete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_03_Complete = true;
                        }
                        else
                        {
                            lvl_03_Complete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_03_Unlocked")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_03_Unlocked = true;
                        }
                        else
                        {
                            lvl_03_Unlocked = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_03_Goal_01")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_03_Goal_01 = true;
                        }
                        else
                        {
                            lvl_03_Goal_01 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_03_Goal_02")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_03_Goal_02 = true;
                        }
                        else
                        {
                            lvl_03_Goal_02 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_03_Goal_03")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_03_Goal_03 = true;
                        }
                        else
                        {
                            lvl_03_Goal_03 = false;
                        }
                    }
                    // Level 4 block, parsed like the others; text after a second colon, as in
                    // lvl_04_BestScore:5:9, is ignored and the score becomes 5.
                    if (lineSplit[0] == "lvl_04_BestScore")
                    {
                        int parsed = 1;

                        if (int.TryParse(lineSplit[1], out parsed))
                        {
                            lvl_04_BestScore = parsed;
                        }
                    }
                    if (lineSplit[0] == "lvl_04_TuteComplete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_04_TuteComplete = true;
                        }
                        else
                        {
                            lvl_04_TuteComplete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_04_Complete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_04_Complete = true;
                        }
                        else
                        {
                            lvl_04_Complete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_04_Unlocked")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_04_Unlocked = true;
                        }
                        else
                        {
                            lvl_04_Unlocked = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_04_Goal_01")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_04_Goal_01 = true;
                        }
                        else
                        {
                            lvl_04_Goal_01 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_04_Goal_02")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_04_Goal_02 = true;
                        }
                        else
                        {
                            lvl_04_Goal_02 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_04_Goal_03")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_04_Goal_03 = true;
                        }
                        else
                        {
                            lvl_04_Goal_03 = false;
                        }
                    }
                    // Level 5 block; a score too large for int makes TryParse fail, so the stored
                    // score stays at its previous value.
                    if (lineSplit[0] == "lvl_05_BestScore")
                    {
                        int parsed = 1;

                        if (int.TryParse(lineSplit[1], out parsed))
                        {
                            lvl_05_BestScore = parsed;
                        }
                    }
                    if (lineSplit[0] == "lvl_05_TuteComplete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_05_TuteComplete = true;
                        }
                        else
                        {
                            lvl_05_TuteComplete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_05_Complete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_05_Complete = true;
                        }
                        else
                        {
                            lvl_05_Complete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_05_Unlocked")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_05_Unlocked = true;
                        }
                        else
                        {
                            lvl_05_Unlocked = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_05_Goal_01")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_05_Goal_01 = true;
                        }
                        else
                        {
                            lvl_05_Goal_01 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_05_Goal_02")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_05_Goal_02 = true;
                        }
                        else
                        {
                            lvl_05_Goal_02 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_05_Goal_03")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_05_Goal_03 = true;
                        }
                        else
                        {
                            lvl_05_Goal_03 = false;
                        }
                    }
                    // Level 6 block, matching the lvl_06 lines that UpdateSaveData writes.
                    if (lineSplit[0] == "lvl_06_BestScore")
                    {
                        int parsed = 1;

                        if (int.TryParse(lineSplit[1], out parsed))
                        {
                            lvl_06_BestScore = parsed;
                        }
                    }
                    if (lineSplit[0] == "lvl_06_TuteComplete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_06_TuteComplete = true;
                        }
                        else
                        {
                            lvl_06_TuteComplete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_06_Complete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_06_Complete = true;
                        }
                        else
                        {
                            lvl_06_Complete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_06_Unlocked")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_06_Unlocked = true;
                        }
                        else
                        {
                            lvl_06_Unlocked = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_06_Goal_01")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_06_Goal_01 = true;
                        }
                        else
                        {
                            lvl_06_Goal_01 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_06_Goal_02")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_06_Goal_02 = true;
                        }
                        else
                        {
                            lvl_06_Goal_02 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_06_Goal_03")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_06_Goal_03 = true;
                        }
                        else
                        {
                            lvl_06_Goal_03 = false;
                        }
                    }
                    // Level 7 block; its goal lines set lvl_07_Goal_01 to 03, separate from the
                    // session-wide goal flags, which are never read here.
                    if (lineSplit[0] == "lvl_07_BestScore")
                    {
                        int parsed = 1;

                        if (int.TryParse(lineSplit[1], out parsed))
                        {
                            lvl_07_BestScore = parsed;
                        }
                    }
                    if (lineSplit[0] == "lvl_07_TuteComplete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_07_TuteComplete = true;
                        }
                        else
                        {
                            lvl_07_TuteComplete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_07_Complete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_07_Complete = true;
                        }
                        else
                        {
                            lvl_07_Complete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_07_Unlocked")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_07_Unlocked = true;
                        }
                        else
                        {
                            lvl_07_Unlocked = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_07_Goal_01")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_07_Goal_01 = true;
                        }
                        else
                        {
                            lvl_07_Goal_01 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_07_Goal_02")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_07_Goal_02 = true;
                        }
                        else
                        {
                            lvl_07_Goal_02 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_07_Goal_03")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_07_Goal_03 = true;
                        }
                        else
                        {
                            lvl_07_Goal_03 = false;
                        }
                    }
                    // Level 8 block, the last level that is saved and restored.
                    if (lineSplit[0] == "lvl_08_BestScore")
                    {
                        int parsed = 1;

                        if (int.TryParse(lineSplit[1], out parsed))
                        {
                            lvl_08_BestScore = parsed;
                        }
                    }
                    if (lineSplit[0] == "lvl_08_TuteComplete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_08_TuteComplete = true;
                        }
                        else
                        {
                            lvl_08_TuteComplete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_08_Complete")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_08_Complete = true;
                        }
                        else
                        {
                            lvl_08_Complete = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_08_Unlocked")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_08_Unlocked = true;
                        }
                        else
                        {
                            lvl_08_Unlocked = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_08_Goal_01")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_08_Goal_01 = true;
                        }
                        else
                        {
                            lvl_08_Goal_01 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_08_Goal_02")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_08_Goal_02 = true;
                        }
                        else
                        {
                            lvl_08_Goal_02 = false;
                        }
                    }
                    if (lineSplit[0] == "lvl_08_Goal_03")
                    {
                        if (lineSplit[1] == "True")
                        {
                            lvl_08_Goal_03 = true;
                        }
                        else
                        {
                            lvl_08_Goal_03 = false;
                        }
                    }
                }
            }
        }

        // Closing the reader releases the file so that WriteData can later recreate it.
        tr.Close();
    }

    /// <summary>
    /// Rebuilds the progress lines from the current static fields; bools are written through
    /// ToString as True or False, the exact text that ReadGameData checks for.
    /// </summary>
    void UpdateSaveData()
    {
        saveDataToWrite = new List<string>();

        // Saves the next session number, so a run with sessionNum 7 stores Session:8 and the next
        // launch writes TLSTestSession8.txt.
        saveDataToWrite.Add("Session" + ":" + (sessionNum + 1));
        // CurrentLvl is stored as it is; ReadGameData restores it unchanged.
        saveDataToWrite.Add("CurrentLvl" + ":" + currentLvl);
        // These key names must equal those that ReadGameData matches.
        saveDataToWrite.Add("lvl_01_BestScore" + ":" + lvl_01_BestScore);
        saveDataToWrite.Add("lvl_01_TuteComplete" + ":" + lvl_01_TuteComplete);
        saveDataToWrite.Add("lvl_01_Complete" + ":" + lvl_01_Complete);
        saveDataToWrite.Add("lvl_01_Unlocked" + ":" + lvl_01_Unlocked);
        saveDataToWrite.Add("lvl_01_Goal_01" + ":" + lvl_01_Goal_01);
        saveDataToWrite.Add("lvl_01_Goal_02" + ":" + lvl_01_Goal_02);
        saveDataToWrite.Add("lvl_01_Goal_03" + ":" + lvl_01_Goal_03);
        saveDataToWrite.Add("lvl_02_BestScore" + ":" + lvl_02_BestScore);
        saveDataToWrite.Add("lvl_02_TuteComplete" + ":" + lvl_02_TuteComplete);
        saveDataToWrite.Add("lvl_02_Complete" + ":" + lvl_02_Complete);
        saveDataToWrite.Add("lvl_02_Unlocked" + ":" + lvl_02_Unlocked);
        saveDataToWrite.Add("lvl_02_Goal_01" + ":" + lvl_02_Goal_01);
        saveDataToWrite.Add("lvl_02_Goal_02" + ":" + lvl_02_Goal_02);
        saveDataToWrite.Add("lvl_02_Goal_03" + ":" + lvl_02_Goal_03);
        saveDataToWrite.Add("lvl_03_BestScore" + ":" + lvl_03_BestScore); 
        saveDataToWrite.Add("lvl_03_TuteComplete" + ":" + lvl_03_TuteComplete); 
        saveDataToWrite.Add("lvl_03_Complete" + ":" + lvl_03_Complete); 
        saveDataToWrite.Add("lvl_03_Unlocked" + ":" + lvl_03_Unlocked); 
        saveDataToWrite.Add("lvl_03_Goal_01" + ":" + lvl_03_Goal_01); 
        saveDataToWrite.Add("lvl_03_Goal_02" + ":" + lvl_03_Goal_02); 
        saveDataToWrite.Add("lvl_03_Goal_03" + ":" + lvl_03_Goal_03);
        // The level 4 to 8 lines follow the same seven-field pattern as levels 1 to 3.
        saveDataToWrite.Add("lvl_04_BestScore" + ":" + lvl_04_BestScore); 
        saveDataToWrite.Add("lvl_04_TuteComplete" + ":" + lvl_04_TuteComplete); 
        saveDataToWrite.Add("lvl_04_Complete" + ":" + lvl_04_Complete); 
        saveDataToWrite.Add("lvl_04_Unlocked" + ":" + lvl_04_Unlocked); 
        saveDataToWrite.Add("lvl_04_Goal_01" + ":" + lvl_04_Goal_01); 
        saveDataToWrite.Add("lvl_04_Goal_02" + ":" + lvl_04_Goal_02); 
        saveDataToWrite.Add("lvl_04_Goal_03" + ":" + lvl_04_Goal_03);
        saveDataToWrite.Add("lvl_05_BestScore" + ":" + lvl_05_BestScore); 
        saveDataToWrite.Add("lvl_05_TuteComplete" + ":" + lvl_05_TuteComplete); 
        saveDataToWrite.Add("lvl_05_Complete" + ":" + lvl_05_Complete); 
        saveDataToWrite.Add("lvl_05_Unlocked" + ":" + lvl_05_Unlocked); 
        saveDataToWrite.Add("lvl_05_Goal_01" + ":" + lvl_05_Goal_01); 
        saveDataToWrite.Add("lvl_05_Goal_02" + ":" + lvl_05_Goal_02); 
        saveDataToWrite.Add("lvl_05_Goal_03" + ":" + lvl_05_Goal_03);
        saveDataToWrite.Add("lvl_06_BestScore" + ":" + lvl_06_BestScore); 
        saveDataToWrite.Add("lvl_06_TuteComplete" + ":" + lvl_06_TuteComplete); 
        saveDataToWrite.Add("lvl_06_Complete" + ":" + lvl_06_Complete); 
        saveDataToWrite.Add("lvl_06_Unlocked" + ":" + lvl_06_Unlocked); 
        saveDataToWrite.Add("lvl_06_Goal_01" + ":" + lvl_06_Goal_01); 
        saveDataToWrite.Add("lvl_06_Goal_02" + ":" + lvl_06_Goal_02); 
        saveDataToWrite.Add("lvl_06_Goal_03" + ":" + lvl_06_Goal_03);
        saveDataToWrite.Add("lvl_07_BestScore" + ":" + lvl_07_BestScore); 
        saveDataToWrite.Add("lvl_07_TuteComplete" + ":" + lvl_07_TuteComplete); 
        saveDataToWrite.Add("lvl_07_Complete" + ":" + lvl_07_Complete); 
        saveDataToWrite.Add("lvl_07_Unlocked" + ":" + lvl_07_Unlocked); 
        saveDataToWrite.Add("lvl_07_Goal_01" + ":" + lvl_07_Goal_01); 
        saveDataToWrite.Add("lvl_07_Goal_02" + ":" + lvl_07_Goal_02); 
        saveDataToWrite.Add("lvl_07_Goal_03" + ":" + lvl_07_Goal_03);
        saveDataToWrite.Add("lvl_08_BestScore" + ":" + lvl_08_BestScore); 
        saveDataToWrite.Add("lvl_08_TuteComplete" + ":" + lvl_08_TuteComplete); 
        saveDataToWrite.Add("lvl_08_Complete" + ":" + lvl_08_Complete); 
        saveDataToWrite.Add("lvl_08_Unlocked" + ":" + lvl_08_Unlocked); 
        saveDataToWrite.Add("lvl_08_Goal_01" + ":" + lvl_08_Goal_01); 
        saveDataToWrite.Add("lvl_08_Goal_02" + ":" + lvl_08_Goal_02); 
        // The last line written; the list now holds two header lines plus seven for each of the
        // eight levels, 58 in all.
        saveDataToWrite.Add("lvl_08_Goal_03" + ":" + lvl_08_Goal_03);
    }

}
