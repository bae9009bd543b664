/*
 * Turns taps on button colliders into actions. IsActive marks a press for the current frame only,
 * because LateUpdate clears it; LateUpdate also draws the pressed and pulsing feedback. IsClicked
 * first hands camera and billboard ghosts to their placement scripts. Otherwise it switches on
 * buttonType to load scenes, change menu states, set the input mode in s_AStar_Input.buttonActive,
 * undo placements or advance tutorials. A menu state requested outside the menu scene travels on a
 * spawned loader object that survives the scene load and applies the state once the menu manager
 * exists.
 */
using UnityEngine;
using System.Collections;

// Every menu, HUD and placement button: a collider in layer "Button", found and pressed by s_AStar_Input
public class s_Button : MonoBehaviour
{
	/// <summary>
	/// Chooses the branch of IsClicked; PreLocked and PreLvlLocked make a tap do nothing.
	/// </summary>
	public ButtonType buttonType;
	public bool isLocked;
	public bool isFeedback;

	/// <summary>
	/// Captured in Start; every feedback scale is a multiple of it, so localScale changes made
	/// elsewhere after Start are overwritten here.
	/// </summary>
	private Vector3 startScale;
	private bool isPressed;
	/// <summary>
	/// True while localScale differs from startScale, so the reset below runs once rather than
	/// every frame.
	/// </summary>
	private bool isScaled;

	// Set on the object that carries a menu state over a scene load
	private bool isLoader;
	private MenuState loadState;

	void Start()
	{
		startScale = transform.localScale;
	}

	// Finger down on the button
	public void IsActive()
	{
		if(!isLocked)
		{
			isPressed = true;
		}
	}

	void LateUpdate()
	{
		if(isPressed || isFeedback)
		{
			// A press shrinks the button to 0.9. Feedback multiplies by a sine pulse between 1 and
			// 1.1 with a period of about 2.1 seconds, so a pressed feedback button swings between
			// 0.9 and 0.99.
			float scale = isPressed ? 0.9f : 1f;
			if(isFeedback)
			{
				scale *= 1f + 0.1f * (Mathf.Sin(Time.realtimeSinceStartup * 3) + 1) / 2;
			}
			transform.localScale = startScale * scale;
			isScaled = true;
		}
		else if(isScaled)
		{
			transform.localScale = startScale;
			isScaled = false;
		}
		// Cleared every frame, so the pressed look lasts only while IsActive keeps being called.
		isPressed = false;
	}

	// Tapped
	public void IsClicked()
	{
		if(isLocked || buttonType == ButtonType.PreLocked || buttonType == ButtonType.PreLvlLocked)
		{
			return;
		}
		isFeedback = false;

		// A camera or billboard ghost on the set
		s_PlaceCam cam = GetComponent<s_PlaceCam>();
		// Ghost buttons return here even outside their placement mode, so their buttonType never
		// reaches the switch.
		if(cam != null)
		{
			if(s_AStar_Input.buttonActive == ButtonActive.CamPlacement)
			{
				cam.PlaceCam();
			}
			return;
		}
		s_PlaceBillboard billboard = transform.parent != null ? transform.parent.GetComponent<s_PlaceBillboard>() : null;
		if(billboard != null)
		{
			if(s_AStar_Input.buttonActive == ButtonActive.BillboardPlacement)
			{
				billboard.PlaceBillboard();
			}
			return;
		}

		switch(buttonType)
		{
		// Scenes
		case ButtonType.LoadLevel1: case ButtonType.LoadLevel2: case ButtonType.LoadLevel3:
			// Each run of button values is offset from its first LevelOrder value; for example,
			// LoadLevel3 gives Level_01 + 2.
			Application.LoadLevel((int)LevelOrder.Level_01 + (buttonType - ButtonType.LoadLevel1));
			break;
		case ButtonType.LoadLevel4: case ButtonType.LoadLevel5: case ButtonType.LoadLevel6:
		case ButtonType.LoadLevel7: case ButtonType.LoadLevel8:
			Application.LoadLevel((int)LevelOrder.Level_04 + (buttonType - ButtonType.LoadLevel4));
			break;
		case ButtonType.Tutorial1: case ButtonType.Tutorial2: case ButtonType.Tutorial3: case ButtonType.Tutorial4:
		case ButtonType.Tutorial5: case ButtonType.Tutorial6: case ButtonType.Tutorial7: case ButtonType.Tutorial8:
			Application.LoadLevel((int)LevelOrder.Tutorial_01 + (buttonType - ButtonType.Tutorial1));
			break;
		case ButtonType.MenuTutorial:
		{
			bool[] tuteComplete = { s_gen_saveData.lvl_01_TuteComplete, s_gen_saveData.lvl_02_TuteComplete,
				s_gen_saveData.lvl_03_TuteComplete, s_gen_saveData.lvl_04_TuteComplete, s_gen_saveData.lvl_05_TuteComplete,
				s_gen_saveData.lvl_06_TuteComplete, s_gen_saveData.lvl_07_TuteComplete };
			int tute = 0;
			// Stops at the first incomplete tutorial. With tutorials 1 and 2 done, tute is 2 and
			// Tutorial_03 loads; with all seven done, tute is 7 and Tutorial_08 loads.
			while(tute < tuteComplete.Length && tuteComplete[tute])
			{
				tute++;
			}
			Application.LoadLevel((int)LevelOrder.Tutorial_01 + tute);
			break;
		}
		case ButtonType.LoadMainMenu: case ButtonType.MenuPlay: case ButtonType.PreMenu: case ButtonType.ShowMenu:
			Application.LoadLevel((int)LevelOrder.Game);
			break;

		// Menu states
		case ButtonType.LoadEpisodeSelect:
			MenuManager().StartLoadEpisodeSelect();
			break;
		case ButtonType.LoadSettings: case ButtonType.MenuOptions:
			MenuManager().StartLoadSettings();
			break;
		case ButtonType.ReloadMainMenu:
			MenuManager().StartReloadMainMenu();
			break;
		case ButtonType.PreLevel1: case ButtonType.PreLevel2: case ButtonType.PreLevel3: case ButtonType.PreLevel4:
		case ButtonType.PreLevel5: case ButtonType.PreLevel6: case ButtonType.PreLevel7: case ButtonType.PreLevel8:
			ChangeMenu(MenuState.Lvl01Pre + (buttonType - ButtonType.PreLevel1));
			break;
		case ButtonType.ReloadPreLevel1: case ButtonType.ReloadPreLevel2: case ButtonType.ReloadPreLevel3: case ButtonType.ReloadPreLevel4:
		case ButtonType.ReloadPreLevel5: case ButtonType.ReloadPreLevel6: case ButtonType.ReloadPreLevel7: case ButtonType.ReloadPreLevel8:
			ChangeMenu(MenuState.Lvl01Pre + (buttonType - ButtonType.ReloadPreLevel1));
			break;
		case ButtonType.Credits:
			ChangeMenu(MenuState.Credits);
			break;

		// Pre-show HUD
		case ButtonType.PreCam: case ButtonType.ShowCamPlacement:
			s_AStar_Input.buttonActive = ButtonActive.CamPlacement;
			break;
		case ButtonType.PreRoadblockPlacement:
			// s_AStar_Input places one a tap and leaves the mode after the last
			if(GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerEconomy>().episodeRoadblocks > 0)
			{
				s_AStar_Input.buttonActive = ButtonActive.RoadblockPlacement;
			}
			break;
		case ButtonType.PreBillboard: case ButtonType.ShowBillboardPlacement:
			s_AStar_Input.buttonActive = ButtonActive.BillboardPlacement;
			break;
		case ButtonType.Undo:
			// The entry is removed before SendMessage, so the list no longer holds the undone
			// object; the placement scripts' Undo methods restore their ghost and stock.
			if(s_LevelObjectList.placements.Count > 0)
			{
				MonoBehaviour last = s_LevelObjectList.placements[s_LevelObjectList.placements.Count - 1];
				s_LevelObjectList.placements.RemoveAt(s_LevelObjectList.placements.Count - 1);
				last.SendMessage("Undo");
			}
			break;
		case ButtonType.Showtime:
			(FindObjectOfType(typeof(s_gen_managerGame)) as s_gen_managerGame).StartShow();
			break;

		// Show HUD
		case ButtonType.ShowHealthPlacement:
			s_AStar_Input.buttonActive = ButtonActive.HealthPlacement;
			break;
		case ButtonType.ShowWeaponPlacement:
			s_AStar_Input.buttonActive = ButtonActive.WeaponPlacement;
			break;
		case ButtonType.ShowMapToggle:
			s_AStar_Input.isMiniMapView = !s_AStar_Input.isMiniMapView;
			break;
		case ButtonType.ShowCam:
			s_AStar_Input.isMiniMapView = false;
			break;
		case ButtonType.ShowOpenGate:
			foreach(s_AStar_ZombieGate gate in (FindObjectOfType(typeof(s_gen_managerGame)) as s_gen_managerGame).zombieGates)
			{
				// zombies are out: a tap on the set now moves their target
				if(gate.mob != null)
				{
					s_AStar_Input.buttonActive = ButtonActive.ZombieTarget;
				}
				gate.OpenGate();
			}
			break;

		// Tutorials
		case ButtonType.TapToProceed:
			// Sends Proceed to each of these manager types that is present in the scene; absent
			// types are skipped.
			System.Type[] tuteManagers = { typeof(s_ep1_tuteManager), typeof(s_ep2_tuteManager), typeof(s_ep3_tuteManager),
				typeof(s_ep4_tuteManager), typeof(s_ep6_tuteManager), typeof(s_ep7_tuteManager), typeof(s_ep8_tuteManager) };
			foreach(System.Type tuteManager in tuteManagers)
			{
				MonoBehaviour manager = FindObjectOfType(tuteManager) as MonoBehaviour;
				if(manager != null)
				{
					manager.SendMessage("Proceed");
				}
			}
			break;
		}
	}

	/// <summary>
	/// Returns null when no object named Camera exists; ChangeMenu uses that null to tell whether
	/// the menu scene is loaded.
	/// </summary>
	s_menu_introManager MenuManager()
	{
		GameObject menuCamera = GameObject.Find("Camera");
		return menuCamera != null ? menuCamera.GetComponent<s_menu_introManager>() : null;
	}

	// Show a menu state: at once in the menu scene, else after loading it
	void ChangeMenu(MenuState state)
	{
		s_menu_introManager manager = MenuManager();
		if(manager != null)
		{
			s_menu_introManager.menuState = state;
			manager.ChangeMenu();
		}
		else
		{
			// A bare object carrying only this component; DontDestroyOnLoad keeps its isLoader and
			// loadState alive through the load.
			s_Button loader = new GameObject("p_menuLoader").AddComponent<s_Button>();
			loader.isLoader = true;
			loader.loadState = state;
			DontDestroyOnLoad(loader.gameObject);
			Application.LoadLevel((int)LevelOrder.Game);
		}
	}

	void OnLevelWasLoaded(int lvl)
	{
		// Only the loader reacts; ordinary buttons in the loaded scene have isLoader false.
		if(isLoader && lvl == (int)LevelOrder.Game)
		{
			StartCoroutine(LookForMenuManager());
		}
	}

	// s_menu_introManager.Start sets the Intro state, so set ours once it has run
	IEnumerator LookForMenuManager()
	{
		s_menu_introManager manager = null;
		while(manager == null)
		{
			// Polls once a frame until the menu manager can be found.
			yield return null;
			manager = MenuManager();
		}
		manager.StopAllCoroutines();
		// Applies the state through the same static menuState and ChangeMenu call as the in-scene
		// path, then removes the loader.
		s_menu_introManager.menuState = loadState;
		manager.ChangeMenu();
		Destroy(gameObject);
	}
}
