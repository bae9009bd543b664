using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as Play does, from a fresh save folder, with the game's static state as a new run has it.
public static class Play
{
	/// <summary>
	/// The game's static state outlives scenes and tests. It is reset here, and tests run one at a
	/// time because they share it.
	/// </summary>
	public static string Start(int seed = 1)
	{
		s_gen_saveData.ClearData();
		s_gen_saveData.isGameEnded = false;
		s_gen_managerGame.isShowtime = false;
		s_AStar_Input.buttonActive = ButtonActive.None;
		s_AStar_Input.isPause = false;
		s_AStar_Input.isMiniMapView = false;
		s_menu_introManager.menuState = MenuState.Intro;
		s_LevelObjectList.Clear();
		string dir = Path.Combine(Path.GetTempPath(), "lateshow-tests", Guid.NewGuid().ToString("N"));
		// Output is silenced. A test that wants the printed lines sets Output after Start.
		Engine.Output = line => { };
		Host.Start(dir, seed);
		Host.Wait(2.5f);
		return dir;
	}

	// the scene of a build index, loaded the way the game's buttons load it
	public static void Load(LevelOrder level)
	{
		Application.LoadLevel((int)level);
		Host.Frame();
		// Two frames pass before a test reads the new scene.
		Host.Frame();
	}

	// runs frames until the condition holds or the seconds of game time pass; whether it holds
	public static bool Until(Func<bool> condition, float seconds)
	{
		// The condition is checked before each frame. For example, 2 seconds at a step of 0.02
		// allows at most 100 frames.
		for (int i = 0; i < Mathf.RoundToInt(seconds / Host.Step) && !condition(); i++) Host.Frame();
		// The condition is checked once more after the last frame.
		return condition();
	}

	// the show goes live and its opening (flashes and static) is over
	public static void Showtime()
	{
		Assert.True(Host.Tap("btn_Showtime"));
		// The gate button appears when the show's opening is over.
		Assert.True(Until(() => Host.Find("btn_Gate") != null, 2f));
	}

	// the menu's intro skipped by a tap
	public static void SkipIntro()
	{
		Host.TapAt(512, 384);
		Host.Wait(2f);
	}

	// from the menu's intro to episode select
	public static void ToEpisodeSelect()
	{
		SkipIntro();
		Assert.True(Host.Tap("btn_EpisodeSelect"));
		Host.Wait(2f);
	}

	// a key camera placed on that ghost through the HUD
	public static void PlaceKeyCam(string ghost)
	{
		Assert.True(Host.Tap("btn_KeyCam"));
		Assert.True(Host.Tap(ghost));
		Host.Frame();
	}

	/// <summary>
	/// Unity's FindObjectOfType gives null when there is no such object, so the cast then gives
	/// null.
	/// </summary>
	public static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	public static string Text(string name) { return Host.Find(name).GetComponent<TextMesh>().text; }

	public static void NoErrors() { Assert.Empty(Engine.Errors); }
}
