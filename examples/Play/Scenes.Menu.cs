using UnityEngine;

// The boot (build index 0), the menu (1, LevelOrder.Game) and the score screen (18, LevelOrder.Score).
// Every screen is seen from above by one orthographic camera at (0, 20, 0), size 20: x within ±26, z within ±20,
// buttons lie flat at y = 0 on the Button layer. Each button carries a TextMesh with its caption, so `show` lists
// the tappable names beside what they say.
public static partial class Scenes
{
	// s_gen_saveData reads the save file, logs the session and loads the menu after 2 s; it outlives the scene
	static partial void Boot()
	{
		Kit.Obj("p_gen_saveData").AddComponent<s_gen_saveData>().isTesting = false;
		// The same camera as every other screen, and the only one this scene builds.
		Kit.Camera("BootCamera", new Vector3(0f, 20f, 0f), true, 20f, 0f, "MainCamera");
		Kit.Text("BootTitle", null, Vector3.zero, "THE LATE SHOW");
	}

	// What s_menu_introManager switches between. Its ChangeMenu hides whole groups with SetActiveRecursively(false)
	// and later shows single members of them with SetActiveRecursively(true); with Unity 4's active hierarchy a member
	// of a hidden group stays hidden, so the tree is built around what each state shows:
	// - text_The > text_Late (which is also mainMenuObjects) > the four main-menu buttons and text_Show:
	//   LoadMainMenu shows text_Late's subtree, LoadEpisodeSelect / LoadSettings / ChangeMenu hide it,
	//   ReloadMainMenu shows text_The's subtree and CheckMainMenu then keeps one of continue / new game.
	// - introGroup and lvlPreShowObjects are only ever hidden, so they hold nothing.
	// - the pre-show panels lvl01..lvl08 are roots: only "lvlNN.SetActiveRecursively(true)" shows them and nothing
	//   hides them again, so their back button reloads the menu scene (ButtonType.LoadMainMenu).
	static partial void Menu()
	{
		// the camera that sees everything, holds the menu manager ("Camera", found by s_Button and the tutorial
		// managers) and the two sources the manager plays through
		Camera cam = Kit.Camera("Camera", new Vector3(0f, 20f, 0f), true, 20f, 0f, "MainCamera");
		// Both sources hang off the camera, as children at its position.
		AudioSource guiSource = Kit.Audio(Kit.Obj("GuiAudio", cam.transform, cam.transform.position));
		AudioSource musicSource = Kit.Audio(Kit.Obj("MusicAudio", cam.transform, cam.transform.position));
		musicSource.loop = true;
		s_menu_introManager intro = cam.gameObject.AddComponent<s_menu_introManager>();
		intro.guiSource = guiSource;
		intro.musicSource = musicSource;
		intro.firstStaticLength = 1f;
		intro.standbyLength = 2f;
		intro.secondStaticLength = 0.5f;
		intro.menuChangeStaticLength = 0.5f;
		intro.theLateShowDelay = 1f;
		intro.buttonsDelay = 0.5f;
		intro.xFrequency = 0.5f;
		intro.xAmplitude = 12f;
		intro.zFrequency = 0.7f;
		intro.zAmplitude = 8f;
		intro.aniLerpSpeed = 1f;
		intro.daveInPause = 2f;
		intro.daveOutPause = 5f;

		// the input: menu clicks through the menu camera
		s_AStar_Input input = Kit.Obj("p_AStar_Input").AddComponent<s_AStar_Input>();
		// The menu has one camera, so it serves as both the GUI and the main camera.
		input.isMenu = true;
		input.isMainMenu = true;
		input.guiCamera = cam;
		input.mainCamera = cam;

		// the intro: black backdrop, static, "please stand by" (no colliders: any tap skips the intro)
		intro.introGroup = Kit.Obj("IntroGroup");
		intro.blackBackdropScreen = MenuParts.Plain("BlackBackdrop", null, 0f, 0f);
		intro.staticScreen = MenuParts.Text("StaticScreen", null, 0f, 0f, "~~~ static ~~~").gameObject;
		intro.standbyScreen = MenuParts.Text("StandbyScreen", null, 0f, -3f, "PLEASE STAND BY").gameObject;
		// The standby card starts hidden; the backdrop and the static are up from the first frame.
		intro.standbyScreen.SetActive(false);

		// the title and the main menu
		GameObject textThe = MenuParts.Text("text_The", null, -10f, 16f, "THE").gameObject;
		// LATE is a child of THE, so hiding text_The also hides LATE, SHOW and every main-menu
		// button under LATE.
		GameObject textLate = MenuParts.Text("text_Late", textThe.transform, 0f, 16f, "LATE").gameObject;
		MenuParts.Text("text_Show", textLate.transform, 10f, 16f, "SHOW");
		// Hidden until LoadMainMenu shows text_Late's subtree.
		textLate.SetActive(false);
		intro.textThe = textThe;
		intro.textLate = textLate;
		// Found by the name given just above; renaming one breaks the other.
		intro.textShow = textLate.transform.Find("text_Show").gameObject;
		// The same object as textLate: hiding the main menu takes LATE and SHOW with it.
		intro.mainMenuObjects = textLate;
		intro.episodeSelectButton = MenuParts.Button("btn_EpisodeSelect", ButtonType.LoadEpisodeSelect, textLate.transform, -8f, 4f, "Episode Select").gameObject;
		intro.settingsButton = MenuParts.Button("btn_Settings", ButtonType.LoadSettings, textLate.transform, 8f, 4f, "Settings").gameObject;
		intro.newGameButton = MenuParts.Button("btn_NewGame", ButtonType.MenuTutorial, textLate.transform, -8f, -6f, "New Game");
		intro.continueButton = MenuParts.Button("btn_Continue", ButtonType.MenuTutorial, textLate.transform, 8f, -6f, "Continue");

		// episodes completed, shown on the main menu
		GameObject[] counts = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			// x = -21 + 6i spreads the eight from -21 to 21, inside the ±26 view. They are roots,
			// not under the main menu.
			counts[i] = MenuParts.Text("count" + (i + 1), null, -21f + 6f * i, -18f, "Ep " + (i + 1) + " done").gameObject;
			counts[i].SetActive(false);
		}
		intro.count1 = counts[0]; intro.count2 = counts[1]; intro.count3 = counts[2]; intro.count4 = counts[3];
		intro.count5 = counts[4]; intro.count6 = counts[5]; intro.count7 = counts[6]; intro.count8 = counts[7];

		GameObject[] spots = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Three blank markers at x -10, 0 and 10.
			spots[i] = MenuParts.Plain("Spotlight" + (i + 1), null, -10f + 10f * i, 10f);
			spots[i].SetActive(false);
		}
		intro.spotlight1 = spots[0].transform;
		intro.spotlight2 = spots[1].transform;
		intro.spotlight3 = spots[2].transform;

		// Dave peeking in from the side of the stage
		intro.davePeekInPosition = Kit.Obj("DavePeekIn", null, new Vector3(22f, 0f, -12f)).transform;
		intro.davePeekOutPosition = Kit.Obj("DavePeekOut", null, new Vector3(32f, 0f, -12f)).transform;
		GameObject dave = MenuParts.Plain("DavePeek", null, 32f, -12f);
		intro.davePeekObject = dave.transform;
		// A child of Dave, so it travels with him.
		intro.withDaveTextObject = MenuParts.Text("text_WithDave", dave.transform, 28f, -15f, "with Dave!").gameObject;
		intro.withDaveTextObject.SetActive(false);

		// episode select: the 8 episode cells and the 8 tutorial cells on the "Moving" strip, and the way back
		GameObject episodeSelect = Kit.Obj("EpisodeSelectObjects");
		intro.episodeSelectObjects = episodeSelect;
		// All four points are the origin, so the strip stays put whichever position it snaps to.
		Vector3 stripHome = Vector3.zero;
		s_menu_ScoreTallyScroll strip = MenuParts.Strip("Moving", episodeSelect.transform, stripHome, stripHome, stripHome, stripHome);
		Transform cells = strip.transform;
		MenuParts.Text("text_Episodes", cells, 0f, 16f, "EPISODES");
		MenuParts.Text("text_Tutorials", cells, 0f, 1f, "TUTORIALS");
		GameObject[][] menuAchievements = new GameObject[8][];
		s_Button[] tutes = new s_Button[8];
		GameObject[] tuteGoals = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			int n = i + 1;
			float x = -21f + 6f * i;
			// PreLevel1 + i, Tutorial1 + i and, below, Lvl.Level_01 + i need each run of eight
			// enum values to be consecutive.
			s_Button cell = MenuParts.Button("btn_Episode" + n, ButtonType.PreLevel1 + i, cells, x, 10f, "Episode " + n);
			menuAchievements[i] = new GameObject[3];
			// Three stars at x - 1.5, x and x + 1.5 under each cell; the matching pre-show panel's
			// manager is given them below.
			for (int a = 0; a < 3; a++)
				menuAchievements[i][a] = MenuParts.Text("ep" + n.ToString("00") + "_Achievement" + (a + 1), cell.transform, x - 1.5f + 1.5f * a, 7f, "*" + (a + 1)).gameObject;

			tutes[i] = MenuParts.Button("btn_Tutorial" + n, ButtonType.Tutorial1 + i, cells, x, -5f, "Tutorial " + n);
			tuteGoals[i] = MenuParts.Text("tute" + n.ToString("00") + "Goal", tutes[i].transform, x, -8f, "passed").gameObject;
		}
		intro.tute01 = tutes[0]; intro.tute02 = tutes[1]; intro.tute03 = tutes[2]; intro.tute04 = tutes[3];
		intro.tute05 = tutes[4]; intro.tute06 = tutes[5]; intro.tute07 = tutes[6]; intro.tute08 = tutes[7];
		intro.tute01Goal = tuteGoals[0]; intro.tute02Goal = tuteGoals[1]; intro.tute03Goal = tuteGoals[2]; intro.tute04Goal = tuteGoals[3];
		intro.tute05Goal = tuteGoals[4]; intro.tute06Goal = tuteGoals[5]; intro.tute07Goal = tuteGoals[6]; intro.tute08Goal = tuteGoals[7];
		// Back goes through ReloadMainMenu, which shows text_The's whole subtree again.
		MenuParts.Button("btn_Back", ButtonType.ReloadMainMenu, episodeSelect.transform, 0f, -15f, "Back");
		// Hidden only after its children are built; they stay active themselves and show whenever
		// this root is shown.
		episodeSelect.SetActive(false);

		// the pre-show panels
		intro.lvlPreShowObjects = Kit.Obj("LvlPreShowObjects");
		GameObject[] panels = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			int n = i + 1;
			// lvl01 .. lvl08, the "lvlNN" names the manager shows.
			string id = "lvl" + n.ToString("00");
			GameObject panel = Kit.Obj(id);
			s_menu_EpselectManager manager = panel.AddComponent<s_menu_EpselectManager>();
			manager.lvl = Lvl.Level_01 + i;
			MenuParts.Text(id + "_Title", panel.transform, 0f, 16f, "Episode " + n);
			// MainGoals has eight entries, one per i.
			MenuParts.Text(id + "_Goal", panel.transform, 0f, 12f, "Goal: " + MenuParts.MainGoals[i]);
			manager.mainGoalObj = MenuParts.Text(id + "_MainGoalDone", panel.transform, 0f, 9f, "Main goal met").gameObject;
			manager.achievement01Obj = MenuParts.Text(id + "_Achievement1", panel.transform, -10f, 5f, "Achievement 1").gameObject;
			manager.achievement02Obj = MenuParts.Text(id + "_Achievement2", panel.transform, 0f, 5f, "Achievement 2").gameObject;
			manager.achievement03Obj = MenuParts.Text(id + "_Achievement3", panel.transform, 10f, 5f, "Achievement 3").gameObject;
			// The episode cell's stars, so this panel's manager holds both sets.
			manager.menuAchievement01Obj = menuAchievements[i][0];
			manager.menuAchievement02Obj = menuAchievements[i][1];
			manager.menuAchievement03Obj = menuAchievements[i][2];
			manager.bestScoreText = MenuParts.Text(id + "_BestScore", panel.transform, 0f, 1f);
			// Play types come in two runs: i 0..2 map to LoadLevel1 + i, i 3..7 to LoadLevel4 + (i
			// - 3); for example, i 5 gives LoadLevel4 + 2.
			ButtonType play = i < 3 ? ButtonType.LoadLevel1 + i : ButtonType.LoadLevel4 + (i - 3);
			manager.button = MenuParts.Button("btn_Play" + n, play, panel.transform, 8f, -10f, "Play");
			MenuParts.Button("btn_Back" + n, ButtonType.LoadMainMenu, panel.transform, -8f, -10f, "Back");
			// A root, hidden at build; the header says how it is shown and left.
			panel.SetActive(false);
			panels[i] = panel;
		}
		intro.lvl01 = panels[0]; intro.lvl02 = panels[1]; intro.lvl03 = panels[2]; intro.lvl04 = panels[3];
		intro.lvl05 = panels[4]; intro.lvl06 = panels[5]; intro.lvl07 = panels[6]; intro.lvl08 = panels[7];

		// settings, with the way to the credits
		GameObject settings = Kit.Obj("SettingsObjects");
		MenuParts.Text("text_Settings", settings.transform, 0f, 14f, "SETTINGS");
		MenuParts.Button("btn_Credits", ButtonType.Credits, settings.transform, -8f, 0f, "Credits");
		MenuParts.Button("btn_SettingsBack", ButtonType.ReloadMainMenu, settings.transform, 8f, 0f, "Back");
		settings.SetActive(false);
		intro.settingsObjects = settings;

		// the credits roll up the screen from CreditsStart to CreditsEnd, their back button with them
		Transform creditsStart = Kit.Obj("CreditsStart", null, new Vector3(0f, 0f, -6f)).transform;
		// The roll runs from z -6 to z 6, at scrollSpeed 20.
		Transform creditsEnd = Kit.Obj("CreditsEnd", null, new Vector3(0f, 0f, 6f)).transform;
		GameObject credits = Kit.Obj("Credits", null, creditsStart.position);
		s_menu_CreditsScroll roll = credits.AddComponent<s_menu_CreditsScroll>();
		roll.startPos = creditsStart;
		roll.endPos = creditsEnd;
		roll.scrollSpeed = 20f;
		roll.source = Kit.Audio(credits);
		string[] lines = { "THE LATE SHOW", "a zombie reality show", "hosted by Dave", "thanks for watching" };
		// Lines at z 2, -1, -4 and -7, three apart.
		for (int i = 0; i < lines.Length; i++)
			MenuParts.Text("text_Credits" + (i + 1), credits.transform, 0f, 2f - 3f * i, lines[i]);
		MenuParts.Button("btn_CreditsBack", ButtonType.ReloadMainMenu, credits.transform, 20f, -6f, "Back");
		credits.SetActive(false);
		intro.credits = credits;
	}

	// The tally of the episode just played: page 3 the sums, page 2 the main goal and best score, page 1 the
	// achievements, on the "Moving" strip that the tally moves from page to page (and a drag moves too).
	// The replay, next and menu buttons stay put below it.
	static partial void Score()
	{
		Camera cam = Kit.Camera("ScoreCamera", new Vector3(0f, 20f, 0f), true, 20f, 0f, "MainCamera");
		Kit.Audio(Kit.Obj("GuiAudio", cam.transform, cam.transform.position));

		// page k shows when the strip stands at pos k: at build the strip is at pos3, so page 3 is at x 0,
		// page 2 at x 60 and page 1 at x 120
		Vector3 pos1 = Vector3.zero, pos2 = new Vector3(60f, 0f, 0f), pos3 = new Vector3(120f, 0f, 0f);
		// Markers at x 0, 60 and 120; the strip is built standing at pos3, which matches the
		// currentPos of 3 that Strip sets.
		s_menu_ScoreTallyScroll scroll = MenuParts.Strip("Moving", null, pos3, pos1, pos2, pos3);
		Transform strip = scroll.transform;

		GameObject tallyObj = Kit.Obj("ScoreTally");
		s_menu_ScoreTally tally = tallyObj.AddComponent<s_menu_ScoreTally>();
		tally.audioSource = Kit.Audio(tallyObj);
		tally.scoreScroll = scroll;

		// page 3: the sums
		MenuParts.Text("label_Income", strip, -16f, 12f, "Income");
		tally.incomeText = MenuParts.Text("incomeText", strip, 12f, 12f);
		MenuParts.Text("label_Ratings", strip, -16f, 8f, "Ratings");
		tally.ratingsText = MenuParts.Text("ratingsText", strip, 0f, 8f);
		tally.ratingsTallyText = MenuParts.Text("ratingsTallyText", strip, 12f, 8f);
		MenuParts.Text("label_Time", strip, -16f, 4f, "Time left");
		tally.timeText = MenuParts.Text("timeText", strip, 0f, 4f);
		tally.timeTallyText = MenuParts.Text("timeTallyText", strip, 12f, 4f);
		MenuParts.Text("label_Contestants", strip, -16f, 0f, "Contestants");
		// Four icons at x -6, -2, 2 and 6, each with its "killed" mark as a child, so the mark
		// shows and hides with the icon.
		tally.contestantsIcons = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject icon = MenuParts.Text("contestantIcon" + (i + 1), strip, -6f + 4f * i, 0f, "C" + (i + 1)).gameObject;
			MenuParts.Text("contestantIcon" + (i + 1) + "_Blood", icon.transform, -6f + 4f * i, -1.5f, "killed");
			tally.contestantsIcons[i] = icon;
		}
		tally.contTallyText = MenuParts.Text("contTallyText", strip, 12f, 0f);
		MenuParts.Text("label_FillCams", strip, -16f, -4f, "Fill cameras");
		tally.camText = MenuParts.Text("camText", strip, 0f, -4f);
		tally.camTallyText = MenuParts.Text("camTallyText", strip, 12f, -4f);
		MenuParts.Text("label_Total", strip, -16f, -8f, "Total");
		tally.totalScoreText = MenuParts.Text("totalScoreText", strip, 12f, -8f);

		// page 2: the main goal and the best score
		MenuParts.Text("label_MainGoal", strip, 60f, 12f, "MAIN GOAL");
		tally.mainGoal_Line1_Text = MenuParts.Text("mainGoal_Line1_Text", strip, 60f, 8f);
		tally.mainGoal_Line2_Text = MenuParts.Text("mainGoal_Line2_Text", strip, 60f, 5f);
		// Each slash is placed 1 below the text line it belongs to.
		tally.mainGoal_Line1 = MenuParts.Text("mainGoal_Line1", strip, 60f, 7f, "--- slashed ---").gameObject;
		tally.mainGoal_Line2 = MenuParts.Text("mainGoal_Line2", strip, 60f, 4f, "--- slashed ---").gameObject;
		tally.mainGoal_Hand = MenuParts.Text("mainGoal_Hand", strip, 42f, 8f, "(met before)").gameObject;
		tally.bestScoreObj = MenuParts.Text("bestScoreObj", strip, 52f, -2f, "Best score").gameObject;
		tally.bestScoreText = MenuParts.Text("bestScoreText", strip, 66f, -2f);
		tally.newRecord = MenuParts.Text("newRecord", strip, 60f, -6f, "NEW RECORD!").gameObject;

		// page 1: the achievements
		MenuParts.Text("label_Achievements", strip, 120f, 12f, "ACHIEVEMENTS");
		TextMesh[] line1Texts = new TextMesh[3], line2Texts = new TextMesh[3];
		GameObject[] line1s = new GameObject[3], line2s = new GameObject[3], hands = new GameObject[3];
		for (int a = 0; a < 3; a++)
		{
			string id = "achievement_0" + (a + 1);
			// Rows at z 8, 1 and -6, seven apart; each row's second line is 2.5 lower, and each
			// slash 1 below its text.
			float z = 8f - 7f * a;
			line1Texts[a] = MenuParts.Text(id + "_Line1_Text", strip, 120f, z);
			line2Texts[a] = MenuParts.Text(id + "_Line2_Text", strip, 120f, z - 2.5f);
			line1s[a] = MenuParts.Text(id + "_Line1", strip, 120f, z - 1f, "--- slashed ---").gameObject;
			line2s[a] = MenuParts.Text(id + "_Line2", strip, 120f, z - 3.5f, "--- slashed ---").gameObject;
			hands[a] = MenuParts.Text(id + "_Hand", strip, 102f, z, "(won before)").gameObject;
		}
		tally.achievement_01_Line1_Text = line1Texts[0]; tally.achievement_01_Line2_Text = line2Texts[0];
		tally.achievement_01_Line1 = line1s[0]; tally.achievement_01_Line2 = line2s[0]; tally.achievement_01_Hand = hands[0];
		tally.achievement_02_Line1_Text = line1Texts[1]; tally.achievement_02_Line2_Text = line2Texts[1];
		tally.achievement_02_Line1 = line1s[1]; tally.achievement_02_Line2 = line2s[1]; tally.achievement_02_Hand = hands[1];
		tally.achievement_03_Line1_Text = line1Texts[2]; tally.achievement_03_Line2_Text = line2Texts[2];
		tally.achievement_03_Line1 = line1s[2]; tally.achievement_03_Line2 = line2s[2]; tally.achievement_03_Hand = hands[2];

		// fixed above and below the strip: the episode's title and the buttons
		GameObject[] titles = new GameObject[8];
		// All eight titles share one spot above the strip, at z 17.
		for (int i = 0; i < 8; i++)
			titles[i] = MenuParts.Text("title_lvl" + (i + 1).ToString("00"), null, 0f, 17f, "Episode " + (i + 1)).gameObject;
		tally.title_lvl01 = titles[0]; tally.title_lvl02 = titles[1]; tally.title_lvl03 = titles[2]; tally.title_lvl04 = titles[3];
		tally.title_lvl05 = titles[4]; tally.title_lvl06 = titles[5]; tally.title_lvl07 = titles[6]; tally.title_lvl08 = titles[7];
		tally.replay = MenuParts.Button("btn_Replay", ButtonType.LoadLevel1, null, -10f, -16f, "Replay");
		tally.nextLevel = MenuParts.Button("btn_Next", ButtonType.ReloadPreLevel2, null, 10f, -16f, "Next");
		MenuParts.Button("btn_Menu", ButtonType.LoadMainMenu, null, 0f, -16f, "Menu");

		// the input: taps through the camera, drags move the strip; it also puts Time.timeScale back to 1
		s_AStar_Input input = Kit.Obj("p_AStar_Input").AddComponent<s_AStar_Input>();
		input.isMenu = true;
		// Gives drags a strip to move; the menu's input has no strip and sets isMainMenu instead.
		input.scoreTally = scroll;
		input.guiCamera = cam;
		input.mainCamera = cam;
	}

	// the menu and score builders' small parts
	static class MenuParts
	{
		// the main goals as the score screen words them
		public static readonly string[] MainGoals =
		{
			"Kill the contestant before dawn",
			"Kill the contestants before dawn",
			"Reach 50% ratings during the show",
			"Make $20,000 during the show",
			"Run the show all the way to DAWN",
			"Reach a total score of over $80,000",
			"Kill all the contestants before Dawn",
			"SEASON FINALE! Put on a good show. Get rating up to 90%",
		};

		public static TextMesh Text(string name, Transform parent, float x, float z, string text = "")
		{
			// y 0 is the plane everything lies on under the overhead camera.
			return Kit.Text(name, parent, new Vector3(x, 0f, z), text);
		}

		// something seen but not tapped nor read: a blank renderer
		public static GameObject Plain(string name, Transform parent, float x, float z)
		{
			GameObject go = Kit.Obj(name, parent, new Vector3(x, 0f, z));
			go.AddComponent<Renderer>();
			return go;
		}

		// a flat button with its caption
		public static s_Button Button(string name, ButtonType type, Transform parent, float x, float z, string caption)
		{
			s_Button b = Kit.Button(name, type, parent, new Vector3(x, 0f, z), 4f);
			// The caption sits on the button's own object, not a child.
			b.gameObject.AddComponent<TextMesh>().text = caption;
			return b;
		}

		// a strip that snaps to pos1..pos3 (markers beside it), with the source of its whoosh
		public static s_menu_ScoreTallyScroll Strip(string name, Transform parent, Vector3 at, Vector3 pos1, Vector3 pos2, Vector3 pos3)
		{
			GameObject go = Kit.Obj(name, parent, at);
			s_menu_ScoreTallyScroll s = go.AddComponent<s_menu_ScoreTallyScroll>();
			// The markers take the strip's parent, not the strip, so moving the strip never moves
			// them.
			s.pos1 = Kit.Obj(name + "_Pos1", parent, pos1).transform;
			s.pos2 = Kit.Obj(name + "_Pos2", parent, pos2).transform;
			s.pos3 = Kit.Obj(name + "_Pos3", parent, pos3).transform;
			// Every strip starts at position 3.
			s.currentPos = 3;
			s.audioSource = Kit.Audio(go);
			return s;
		}
	}
}
