using System;
using System.IO;
using UnityEngine;
using Xunit;

// Play's typed commands, the boot scene and the menu's buttons, played through the host.
public class MenuTests
{
	// Play as a person runs it: typed commands in, the loads and texts out, the save written on quit
	[Fact]
	public void PlayRunsTypedCommandsAndWritesTheSaveOnQuit()
	{
		// Each run gets its own save folder, so runs can't read each other's saves.
		string dir = Path.Combine(Path.GetTempPath(), "lateshow-tests", Guid.NewGuid().ToString("N"));
		StringWriter output = new StringWriter();
		// The real console streams are kept and put back in finally, even if Main throws.
		TextReader input = Console.In;
		TextWriter screen = Console.Out;
		// The bare "tap" line is there to get the usage text printed.
		Console.SetIn(new StringReader("wait 3\ntap 512 384\nwait 2\nshow\ntap\ntap btn_EpisodeSelect\nwait 2\nshow\nquit\n"));
		Console.SetOut(output);
		try
		{
			Play.Start();
			// Play.Start silenced the output, so it is routed back to the console and lands in the
			// captured output.
			Engine.Output = Console.WriteLine;
			Program.Main(new[] { "--data", dir, "--seed", "3" });
		}
		finally
		{
			Console.SetIn(input);
			Console.SetOut(screen);
		}
		string printed = output.ToString();
		Assert.Contains("Loaded level 1", printed);
		Assert.Contains("btn_EpisodeSelect: Episode Select", printed);
		Assert.Contains("usage: tap NAME | tap X Y", printed);
		Assert.Contains("btn_Episode1: Episode 1", printed);
		Assert.True(Engine.HasQuit);
		// The save is written on quit, and a new save has level 1 locked.
		Assert.Contains("lvl_01_Unlocked:False", File.ReadAllText(Path.Combine(dir, "save", "TLSTestData.txt")));
		// The session log's name has a suffix, so it is found by pattern.
		string log = Directory.GetFiles(Path.Combine(dir, "save"), "TLSTestSession*.txt")[0];
		Assert.Contains("Lvl 1 Was Loaded", File.ReadAllText(log));
		Play.NoErrors();
	}

	[Fact]
	public void MenuButtonsChangeTheMenuStateAndLoadTheChosenScene()
	{
		Play.Start();
		Play.SkipIntro();
		Assert.Equal(MenuState.MainMenu, s_menu_introManager.menuState);
		Assert.True(Host.Tap("btn_EpisodeSelect"));
		Host.Wait(2f);
		Assert.Equal(MenuState.EpSelect, s_menu_introManager.menuState);
		Assert.Null(Host.Find("StaticScreen"));
		Assert.True(Host.Tap("btn_Episode1"));
		Assert.Equal(MenuState.Lvl01Pre, s_menu_introManager.menuState);

		// a new save: episode 1 is locked until the tutorials are done
		Assert.True(Host.Tap("btn_Play1"));
		Host.Wait(0.5f);
		// Episode 1 is locked, so Play loads the Game scene and not the level.
		Assert.Equal((int)LevelOrder.Game, Application.loadedLevel);

		Host.Tap("btn_Back1");
		Host.Wait(1f);
		Play.ToEpisodeSelect();
		Assert.True(Host.Tap("btn_Tutorial1"));
		Host.Wait(0.5f);
		Assert.Equal((int)LevelOrder.Tutorial_01, Application.loadedLevel);
		Play.NoErrors();
	}
}
