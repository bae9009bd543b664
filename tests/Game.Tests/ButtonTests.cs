using System.Linq;
using UnityEngine;
using Xunit;

// The episode's HUD buttons before and during the show, a locked button and the score screen's buttons, tapped
// through the host as a player taps them. The menu's buttons are in MenuTests.
public class ButtonTests
{
	// a tap on the set where the main camera shows that world position
	static void TapSet(Vector3 world)
	{
		// Host.TapAt takes screen coordinates, so the world point goes through the main camera
		// first. The depth in z is not used.
		Vector3 s = Host.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(world);
		Host.TapAt(s.x, s.y);
	}

	// episode 1 played to its end (the clock's end: the economy calls EndEpisode at dawn), on the score screen
	static void EndEpisode1()
	{
		Play.Load(LevelOrder.Level_01);
		Play.Showtime();
		Play.Find<s_gen_episodeEnd>().EndEpisode();
		// The change of level is only asserted after two frames, so a load that takes effect a
		// frame late still passes.
		Host.Frame();
		Host.Frame();
		Assert.Equal((int)LevelOrder.Score, Application.loadedLevel);
	}

	[Fact]
	public void PreShowButtonsEnterEachPlacementModeUndoTakesBackTheLastAndShowtimeGoesLive()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_08);   // the episode with key cameras, roadblocks and billboards
		Assert.Null(Host.Find("cam1"));
		Assert.Null(Host.Find("billboard1"));

		Assert.True(Host.Tap("btn_KeyCam"));
		Assert.Equal(ButtonActive.CamPlacement, s_AStar_Input.buttonActive);
		Assert.True(Host.Tap("cam1"));
		Assert.True(Host.Tap("btn_Roadblock"));
		Assert.Equal(ButtonActive.RoadblockPlacement, s_AStar_Input.buttonActive);
		Assert.True(Host.Tap("spot_alley"));
		Assert.True(Host.Tap("btn_Billboard"));
		Assert.Equal(ButtonActive.BillboardPlacement, s_AStar_Input.buttonActive);
		Assert.True(Host.Tap("billboard1"));
		Host.Frame();
		s_PlaceBillboard billboard = Host.Find("billboardSlot1").GetComponent<s_PlaceBillboard>();
		Assert.True(billboard.isPlaced);
		// One of each placed: key cameras 5 to 4, roadblocks 4 to 3, billboards 2 to 1. The undo
		// checks below count back up to "5", "4", "2".
		Assert.Equal(new[] { "4", "3", "1" }, new[] { Play.Text("txt_KeyCams"), Play.Text("txt_Roadblocks"), Play.Text("txt_Billboards") });

		// undo: the last placement first, each giving its count back, then nothing
		Assert.True(Host.Tap("btn_Undo"));
		Host.Frame();
		Assert.False(billboard.isPlaced);
		Assert.Equal(new[] { "4", "3", "2" }, new[] { Play.Text("txt_KeyCams"), Play.Text("txt_Roadblocks"), Play.Text("txt_Billboards") });
		Assert.True(Host.Tap("btn_Undo"));
		Host.Frame();
		Assert.Null(Play.Find<s_Roadblock>());
		Assert.Equal(new[] { "4", "4", "2" }, new[] { Play.Text("txt_KeyCams"), Play.Text("txt_Roadblocks"), Play.Text("txt_Billboards") });
		// The second tap finds nothing left to undo. The counts after it show that only the key
		// camera came back (4 to 5).
		Assert.True(Host.Tap("btn_Undo"));
		Assert.True(Host.Tap("btn_Undo"));
		Host.Frame();
		Assert.Equal(new[] { "5", "4", "2" }, new[] { Play.Text("txt_KeyCams"), Play.Text("txt_Roadblocks"), Play.Text("txt_Billboards") });

		Assert.True(Host.Tap("btn_Showtime"));
		Assert.True(s_gen_managerGame.isShowtime);
		// The showtime flag is set at once, but the economy may start later. It is given up to 2
		// s.
		Assert.True(Play.Until(() => Play.Find<s_gen_managerEconomy>().isEconomyRunning, 2f));
		Host.Frame();
		Assert.Null(Host.Find("btn_Showtime"));
		Assert.NotNull(Host.Find("btn_Gate"));
		Assert.Equal("< 30 %", Play.Text("txt_Ratings"));
		Assert.Equal(s_gen_managerEconomy.currentBudget.ToString(), Play.Text("txt_Budget"));
		Play.NoErrors();
	}

	[Fact]
	public void TheGateButtonReleasesTheZombiesAndATapOnTheSetThenMovesThem()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		Play.Showtime();
		s_AStar_ZombieGate gate = Play.Find<s_AStar_ZombieGate>();
		Transform target = Host.Find("ZombieTarget").transform;
		// The gate holds its mob until the button. At least two zombies must have gathered within
		// 3 s.
		Assert.True(Play.Until(() => gate.mob != null && gate.mob.mob.Count >= 2, 3f));

		// while they are held a tap on the set moves nothing
		Vector3 east = new Vector3(52.5f, 0f, 32.5f), held = target.position;
		TapSet(east);
		Assert.Equal(held, target.position);

		s_AStar_Mob_Control zombies = gate.mob;
		Assert.True(Host.Tap("btn_Gate"));
		Assert.Null(gate.mob);
		// After the release the gate lets go of the mob, and that mob is the only entry in the
		// list of zombie mobs.
		Assert.Equal(zombies, Assert.Single(s_LevelObjectList.ZombieMobs));
		Assert.Equal(target, zombies.moveTarget);
		Assert.Equal(ButtonActive.ZombieTarget, s_AStar_Input.buttonActive);

		// the east street: the target goes there and the zombies set off for it
		TapSet(east);
		// The tap goes through screen pixels onto the set, so the target only has to land within 2
		// units of the point.
		Assert.True(Vector3.Distance(east, target.position) < 2f, "target at " + target.position);
		float before = zombies.mob.Min(z => Vector3.Distance(z.transform.position, target.position));
		Host.Wait(2f);
		// The nearest zombie must have closed at least 2 units on the target in 2 s of play.
		Assert.True(zombies.mob.Min(z => Vector3.Distance(z.transform.position, target.position)) < before - 2f);
		Play.NoErrors();
	}

	[Fact]
	public void TheMedkitAndWeaponButtonsDropOneWhereTheSetIsTappedNext()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		Play.Showtime();
		Vector3 plaza = new Vector3(36.25f, 0f, 30f);

		Assert.True(Host.Tap("btn_Medkit"));
		Assert.Equal(ButtonActive.HealthPlacement, s_AStar_Input.buttonActive);
		TapSet(plaza);
		s_medkits medkit = Assert.Single(s_LevelObjectList.medkits);
		Assert.True(Vector3.Distance(plaza, medkit.transform.position) < 2f);
		// After one drop the mode goes back to None, so a second tap on the set places nothing.
		Assert.Equal(ButtonActive.None, s_AStar_Input.buttonActive);

		Assert.True(Host.Tap("btn_Weapon"));
		Assert.Equal(ButtonActive.WeaponPlacement, s_AStar_Input.buttonActive);
		TapSet(plaza);
		Assert.Single(s_LevelObjectList.firearms);
		// one tap, one drop
		TapSet(plaza + new Vector3(5f, 0f, 0f));
		Assert.Single(s_LevelObjectList.firearms);
		Assert.Single(s_LevelObjectList.medkits);
		Play.NoErrors();
	}

	[Fact]
	public void ALockedButtonDoesNothing()
	{
		// the score screen's next is locked until the episode is won
		Play.Start();
		EndEpisode1();
		Assert.True(Host.Tap("btn_Next"));
		// The wait leaves time for a level load, so a load that was only delayed would still be
		// seen.
		Host.Wait(0.5f);
		Assert.Equal((int)LevelOrder.Score, Application.loadedLevel);
		Play.NoErrors();
	}

	[Fact]
	public void ScoreScreenReplayReloadsTheEpisodeAndNextShowsTheNextEpisodesPanel()
	{
		Play.Start();
		s_gen_saveData.lvl_01_Complete = true;   // won before: next is open
		EndEpisode1();
		Assert.True(Host.Tap("btn_Replay"));
		Host.Frame();
		Assert.Equal((int)LevelOrder.Level_01, Application.loadedLevel);
		Assert.False(s_gen_managerGame.isShowtime);
		Assert.NotNull(Host.Find("btn_Showtime"));

		// The score screen is loaded directly, without playing the episode again.
		Play.Load(LevelOrder.Score);
		Assert.True(Host.Tap("btn_Next"));
		Host.Wait(0.5f);
		Assert.Equal((int)LevelOrder.Game, Application.loadedLevel);
		Assert.Equal(MenuState.Lvl02Pre, s_menu_introManager.menuState);
		Assert.NotNull(Host.Find("btn_Play2"));
		// and the menu's intro does not take the panel away
		Host.Wait(3f);
		Assert.Equal(MenuState.Lvl02Pre, s_menu_introManager.menuState);
		Assert.NotNull(Host.Find("btn_Play2"));
		Play.NoErrors();
	}
}
