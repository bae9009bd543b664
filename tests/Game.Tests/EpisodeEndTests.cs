using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The end of an episode (s_gen_episodeEnd on "p_gen_managerEconomy"): what ends it, how its goals are judged from
// what the game tells the economy object, and the score screen (s_menu_ScoreTally) with the saved progress after it.
public class EpisodeEndTests
{
	// ---------------------------------------------------------------- the whole way: episode, score screen, save

	[Fact]
	public void AnEpisodeRunToDawnEndsOnItsScoreScreenWithTheTallyAndNothingStruck()
	{
		Play.Start();
		// The 8 s show runs out with one contestant still alive.
		Episode ep = Episode.Open(LevelOrder.Level_02, 8f);
		ep.StartShow();

		// one of the two contestants dies: the show goes on
		ep.Kill(0);
		Host.Wait(1f);
		Assert.Equal((int)LevelOrder.Level_02, Application.loadedLevel);

		// The 10 s limit covers the 8 s show plus a margin.
		ep.WaitUntil(() => Application.loadedLevel == (int)LevelOrder.Score, 10f);
		int income = s_gen_managerEconomy.currentBudget;
		int ratings = (int)s_gen_managerEconomy.currentRatings;
		Assert.True(income > ep.values.startingBudget, "the economy paid during the show");

		// The score screen's tally is left to finish before any of its texts are read.
		Host.Wait(14f);
		Assert.NotNull(Host.Find("title_lvl02"));
		Assert.Null(Host.Find("title_lvl01"));
		Assert.Equal("$" + income, Play.Text("incomeText"));
		Assert.Equal(ratings + "%", Play.Text("ratingsText"));
		// Each ratings point is worth $1000: 45% gives "$45000".
		Assert.Equal("$" + ratings * 1000, Play.Text("ratingsTallyText"));
		Assert.Equal("$0", Play.Text("timeTallyText"));
		// two contestants in the episode, one killed (its blood shown), one alive (its fee paid)
		Assert.NotNull(Host.Find("contestantIcon2"));
		Assert.Null(Host.Find("contestantIcon3"));
		Assert.NotNull(Host.Find("contestantIcon1_Blood"));
		Assert.Null(Host.Find("contestantIcon2_Blood"));
		// $10000 is charged for each contestant alive at dawn; here that is one.
		Assert.Equal("-$10000", Play.Text("contTallyText"));
		// Example: income 12000 and ratings 45 give 12000 + 45000 - 10000 = $47000.
		Assert.Equal("$" + (income + ratings * 1000 - 10000), Play.Text("totalScoreText"));

		// a contestant lived to dawn: the main goal failed, nothing is struck, nothing unlocked or kept
		Assert.Null(Host.Find("mainGoal_Line1"));
		Assert.Null(Host.Find("achievement_01_Line1"));
		Assert.Null(Host.Find("achievement_03_Line1"));
		Assert.True(Play.Find<s_menu_ScoreTally>().nextLevel.isLocked);
		Assert.False(s_gen_saveData.lvl_02_Complete);
		Assert.False(s_gen_saveData.lvl_03_Unlocked);
		Assert.Equal(0, s_gen_saveData.lvl_02_BestScore);
		Play.NoErrors();
	}

	[Fact]
	public void KillingEveryContestantEndsTheEpisodeCompletesItAndTheNextStartShowsIt()
	{
		string dir = Play.Start();
		Episode ep = Episode.Open(LevelOrder.Level_01);
		Play.PlaceKeyCam("cam2");
		ep.StartShow();
		Host.Wait(1f);
		ep.Kill(0);
		// The time left is read just after the kill, before the end. Each second left is worth
		// $100: 30 s gives $3000.
		int timeLeft = (int)ep.economy.currentTime;
		// Killing the last contestant ends the episode at once, so 0.1 s is enough.
		ep.WaitUntil(() => Application.loadedLevel == (int)LevelOrder.Score, 0.1f);
		int income = s_gen_managerEconomy.currentBudget;
		int ratings = (int)s_gen_managerEconomy.currentRatings;
		int total = income + ratings * 1000 + timeLeft * 100;

		Host.Wait(18f);
		Assert.NotNull(Host.Find("title_lvl01"));
		Assert.Equal("$" + income, Play.Text("incomeText"));
		Assert.Equal("$" + timeLeft * 100, Play.Text("timeTallyText"));
		Assert.NotNull(Host.Find("contestantIcon1_Blood"));
		// No contestant lived, so no fee is charged and the tally shows "-$0".
		Assert.Equal("-$0", Play.Text("contTallyText"));
		Assert.Equal("$" + total, Play.Text("totalScoreText"));

		// main goal met: struck, a new record, the next episode unlocked; of the achievements only the one key
		// camera is met (the kill was early, no zombie died)
		Assert.NotNull(Host.Find("mainGoal_Line1"));
		Assert.NotNull(Host.Find("newRecord"));
		Assert.Equal("$" + total, Play.Text("bestScoreText"));
		Assert.Null(Host.Find("achievement_01_Line1"));
		Assert.NotNull(Host.Find("achievement_02_Line1"));
		Assert.Null(Host.Find("achievement_03_Line1"));
		Assert.False(Play.Find<s_menu_ScoreTally>().nextLevel.isLocked);
		Assert.True(s_gen_saveData.lvl_02_Unlocked);

		Host.Quit();
		// The save file is only checked after Quit.
		string save = File.ReadAllText(Path.Combine(dir, "save", "TLSTestData.txt"));
		Assert.Contains("lvl_01_Complete:True", save);
		Assert.Contains("lvl_01_BestScore:" + total, save);
		Assert.Contains("lvl_01_Goal_02:True", save);
		Assert.Contains("lvl_02_Unlocked:True", save);

		// The save data held in memory and the engine are both cleared, so the next start can only
		// know the progress from the file.
		s_gen_saveData.ClearData();
		Engine.Reset();
		Host.Start(dir, 1);
		Host.Wait(2.5f);
		Play.ToEpisodeSelect();
		Assert.NotNull(Host.Find("ep01_Achievement2"));
		Assert.True(Host.Tap("btn_Episode1"));
		Assert.Equal("Best Score : $" + total, Play.Text("lvl01_BestScore"));
		Assert.NotNull(Host.Find("lvl01_MainGoalDone"));
		Assert.NotNull(Host.Find("lvl01_Achievement2"));
		Assert.Null(Host.Find("lvl01_Achievement1"));
		Assert.True(Host.Tap("btn_Back1"));
		Host.Wait(1f);
		Play.ToEpisodeSelect();
		Assert.True(Host.Tap("btn_Episode2"));
		Assert.True(Host.Tap("btn_Play2"));
		Host.Wait(0.5f);
		Assert.Equal((int)LevelOrder.Level_02, Application.loadedLevel);
		Play.NoErrors();
	}

	// ---------------------------------------------------------------- the goals, one rule group at a time

	[Fact]
	public void KillTimingGoals()
	{
		Play.Start();

		// episode 1: the contestant killed in the last 10 s of the show (not 12 s before dawn)
		Episode ep = Episode.Open(LevelOrder.Level_01, 13f);
		ep.StartShow();
		ep.Kill(0);
		Assert.False(ep.EndedByTheGate().goal1);

		ep = Episode.Open(LevelOrder.Level_01, 13f);
		ep.StartShow();
		// Waiting until under 9.5 s are left leaves a margin inside the 10 s window.
		ep.WaitUntil(() => ep.economy.currentTimeF < 9.5f, 5f);
		ep.Kill(0);
		Assert.True(ep.EndedByTheGate().goal1);

		// episode 2: the first kill within 35 s of the start counts, however late the last one
		ep = Episode.Open(LevelOrder.Level_02, 45f);
		ep.StartShow();
		ep.Kill(0);
		ep.WaitUntil(() => ep.economy.currentTimeF < 8f, 40f);
		ep.Kill(1);
		Goals g = ep.EndedByTheGate();
		Assert.True(g.main);
		Assert.True(g.goal1);

		ep = Episode.Open(LevelOrder.Level_02, 80f);   // long enough that 35 s in, more than 35 s are left
		ep.StartShow();
		// 80 - 35.5 = 44.5 s left means 35.5 s have passed, just past the 35 s limit.
		ep.WaitUntil(() => ep.economy.currentTimeF < 80f - 35.5f, 40f);
		ep.Kill(0);
		// Contestant 1 is still alive, so the gate would not end the episode; Judge ends it
		// instead.
		Assert.False(ep.Judge().goal1);

		// episode 4: all three contestants killed within 10 s of each other
		ep = Episode.Open(LevelOrder.Level_04, 60f);
		ep.StartShow();
		ep.Kill(0);
		// 9 s apart is inside the 10 s window; the second case waits 11 s, which is outside it.
		Host.Wait(9f);
		ep.Kill(1);
		Assert.False(ep.Judge().goal1);   // one still alive
		ep.Kill(2);
		Assert.True(ep.Judge().goal1);

		ep = Episode.Open(LevelOrder.Level_04, 60f);
		ep.StartShow();
		ep.Kill(0);
		Host.Wait(11f);
		ep.Kill(1);
		ep.Kill(2);
		Assert.False(ep.EndedByTheGate().goal1);
		Play.NoErrors();
	}

	[Fact]
	public void CountGoals()
	{
		Play.Start();

		// episode 1: the contestant kills 10 zombies
		Episode ep = Episode.Open(LevelOrder.Level_01);
		// The bool is sent as the message's value; true and false kills both count toward the 10.
		ep.Send("ZombieDied", true, 9);
		Assert.False(ep.Judge().goal3);
		ep.Send("ZombieDied", false);
		Assert.True(ep.Judge().goal3);

		// episode 3: 30 rounds used; no medkits placed
		ep = Episode.Open(LevelOrder.Level_03);
		// Goal 1 needs 30 rounds: 29 fail and the 30th passes. Placing one medkit then fails goal
		// 2.
		ep.Send("ContestantUsedAmmo", null, 29);
		Goals g = ep.Judge();
		Assert.False(g.goal1);
		Assert.True(g.goal2);
		ep.Send("ContestantUsedAmmo");
		ep.Send("PlacedHealth");
		g = ep.Judge();
		Assert.True(g.goal1);
		Assert.False(g.goal2);

		// episode 4: the contestants hit 30 times
		ep = Episode.Open(LevelOrder.Level_04);
		ep.Send("ContAttacked", null, 29);
		Assert.False(ep.Judge().goal3);
		ep.Send("ContAttacked");
		Assert.True(ep.Judge().goal3);

		// episode 5: more than 30 zombies killed with bats (a kill in the frame of a shot is the gun's)
		ep = Episode.Open(LevelOrder.Level_05);
		// The kill in the frame of the shot is the gun's. After Frame, 30 bat kills are not yet
		// more than 30; the 31st is.
		ep.Send("ContestantUsedAmmo");
		ep.Send("ZombieDied", true);
		Host.Frame();
		ep.Send("ZombieDied", true, 30);
		Assert.False(ep.Judge().goal3);
		ep.Send("ZombieDied", true);
		Assert.True(ep.Judge().goal3);

		// episode 6: no ammo given
		ep = Episode.Open(LevelOrder.Level_06);
		Assert.True(ep.Judge().goal2);
		ep.Send("PlacedWeapon");
		Assert.False(ep.Judge().goal2);

		// episode 7: contestants injured 5 times; no more than 40 zombies released
		ep = Episode.Open(LevelOrder.Level_07);
		ep.Send("ContInjured", null, 4);
		// 24 + 16 = 40 zombies released is still within the limit, and one more makes 41.
		ep.Send("ReleasedZombies", 24);
		ep.Send("ReleasedZombies", 16);
		g = ep.Judge();
		Assert.False(g.goal1);
		Assert.True(g.goal2);
		ep.Send("ContInjured");
		ep.Send("ReleasedZombies", 1);
		g = ep.Judge();
		Assert.True(g.goal1);
		Assert.False(g.goal2);
		Play.NoErrors();
	}

	[Fact]
	public void CameraGoals()
	{
		Play.Start();

		// episode 1: exactly one key camera placed
		Episode ep = Episode.Open(LevelOrder.Level_01);
		Play.PlaceKeyCam("cam2");
		Assert.True(ep.Judge().goal2);

		ep = Episode.Open(LevelOrder.Level_01);
		Play.PlaceKeyCam("cam2");
		Play.PlaceKeyCam("cam3");
		Assert.False(ep.Judge().goal2);

		// episode 2: a contestant killed off camera (the key camera sees where they start)
		ep = Episode.Open(LevelOrder.Level_02, 60f);
		Play.PlaceKeyCam("cam2");
		ep.StartShow();
		Host.Wait(0.5f);
		// Half a second lets the camera's sight be worked out before it is asserted.
		Assert.True(ep.units[0].nodeBig.isVisableByCam);
		ep.Kill(0);
		ep.WaitUntil(() => !ep.units[1].nodeBig.isVisableByCam, 10f);
		Assert.False(ep.Judge().goal3);
		ep.Kill(1);
		Assert.True(ep.Judge().goal3);

		// episode 3: no fill camera bought; the count starts again with each episode
		ep = Episode.Open(LevelOrder.Level_03, 60f);
		ep.StartShow();
		Assert.True(Host.Tap("btn_Map"));
		Assert.True(Host.Tap("btn_FillCam"));
		Assert.True(Host.Tap("cam4"));
		Assert.Equal(1, s_gen_saveData.fillCamsUsed);
		Assert.False(ep.Judge().goal3);

		ep = Episode.Open(LevelOrder.Level_03, 60f);
		ep.StartShow();
		Assert.True(ep.Judge().goal3);

		// episode 5: contestants on camera for 60 s: not with no camera, however long the show
		ep = Episode.Open(LevelOrder.Level_05, 120f);
		ep.StartShow();
		Host.Wait(61f);
		Assert.False(ep.Judge().goal2);

		// and with the four key cameras where they walk, once the cameras have seen them for 60 s
		ep = Episode.Open(LevelOrder.Level_05, 150f);
		foreach (string cam in new[] { "cam2", "cam6", "cam3", "cam5" }) Play.PlaceKeyCam(cam);
		ep.StartShow();
		float onCam = 0f;
		// Only frames in which some contestant is seen add to onCam. The loop is capped at 140 s
		// of frames and stops once 61 s are counted.
		for (int i = 0; i < 140 / Host.Step && onCam < 61f; i++)
		{
			Host.Frame();
			if (ep.units.Any(u => u.nodeBig != null && u.nodeBig.isVisableByCam)) onCam += Host.Step;
		}
		Assert.True(onCam >= 61f);
		Assert.True(ep.Judge().goal2);

		// episode 7: 15 zombies killed off camera
		ep = Episode.Open(LevelOrder.Level_07);
		// That is 14 kills off camera and 5 on camera: 19 kills, but only the off-camera ones
		// count. The 15th off-camera kill meets the goal.
		ep.Send("ZombieDied", false, 14);
		ep.Send("ZombieDied", true, 5);
		Assert.False(ep.Judge().goal3);
		ep.Send("ZombieDied", false);
		Assert.True(ep.Judge().goal3);
		Play.NoErrors();
	}

	[Fact]
	public void RatingsGoals()
	{
		Play.Start();

		// episode 2: above 60% at the end, whatever the peak
		Episode ep = Episode.Open(LevelOrder.Level_02, 60f);
		ep.StartShow();
		// Six kills lift the ratings above 60%. The wait lets them decay below it, and one more
		// kill lifts them again at the end.
		ep.Send("ZomKillCont", null, 6);
		Host.Frame();
		Assert.True(s_gen_managerEconomy.currentRatings > 60f);
		ep.WaitUntil(() => s_gen_managerEconomy.currentRatings < 60f, 20f);
		Assert.False(ep.Judge().goal2);
		ep.Send("ZomKillCont");
		Assert.True(ep.Judge().goal2);

		// episode 3: 50% reached at some time of the show
		ep = Episode.Open(LevelOrder.Level_03, 60f);
		ep.StartShow();
		// With no kills the ratings never reach 50%.
		Assert.False(ep.Judge().main);

		ep = Episode.Open(LevelOrder.Level_03, 60f);
		ep.StartShow();
		ep.Send("ZomKillCont", null, 4);
		Host.Frame();
		// The ratings have fallen back under 50%, but the peak during the show still counts.
		ep.WaitUntil(() => s_gen_managerEconomy.currentRatings < 50f, 20f);
		Assert.True(ep.Judge().main);

		// episode 8: 40% of the ratings from billboards
		ep = Episode.Open(LevelOrder.Level_08, 60f);
		ep.StartShow();
		// Two billboard kills are not yet 40% of the ratings; the third is.
		ep.Send("ZomKillContBB", null, 2);
		Assert.False(ep.Judge().goal1);
		ep.Send("ZomKillContBB");
		Assert.True(ep.Judge().goal1);
		Play.NoErrors();
	}

	// episode 6: the score screen judges the total it shows, which must be over $80,000
	[Fact]
	public void TotalScoreGoal()
	{
		Play.Start();
		foreach (int aim in new[] { 65000, 95000 })
		{
			Episode ep = Episode.Open(LevelOrder.Level_06, 60f);
			ep.StartShow();
			// rest is the score apart from the budget: ratings × 1000 + seconds left × 100 -
			// contestants × 10000. For example 30%, 60 s and 2 contestants give 30000 + 6000 -
			// 20000 = 16000, so an aim of 65000 sets the budget to 49000.
			int rest = (int)s_gen_managerEconomy.currentRatings * 1000 + (int)ep.economy.currentTime * 100 - ep.units.Count * 10000;
			s_gen_managerEconomy.currentBudget = aim - rest;
			ep.Judge();
			Host.Wait(20f);
			// Substring(1) drops the leading "$".
			int total = int.Parse(Play.Text("totalScoreText").Substring(1));
			// Ratings and time still move between the budget being set and the end, so the total
			// only has to land within $5000 of the aim.
			Assert.InRange(total, aim - 5000, aim + 5000);
			Assert.Equal(aim > 80000, Host.Find("mainGoal_Line1") != null);
			Assert.Equal(aim > 80000, s_gen_saveData.lvl_06_Complete);
		}
		Play.NoErrors();
	}

	[Fact]
	public void PlaceGoals()
	{
		Play.Start();

		// episode 4: a contestant killed in THE MARKET, the middle of the south street on the contestants' way
		Episode ep = Episode.Open(LevelOrder.Level_04, 60f);
		ep.StartShow();
		ep.Kill(0);
		Vector3 market = GameObject.Find("THE MARKET").transform.position;
		// Only x is compared: the market lies on a street that runs along x, and 3 units counts as
		// there.
		ep.WaitUntil(() => Mathf.Abs(ep.units[1].transform.position.x - market.x) < 3f, 20f);
		Assert.False(ep.Judge().goal2);
		ep.Kill(1);
		Assert.True(ep.Judge().goal2);
		Play.NoErrors();
	}

	[Fact]
	public void AnEpisodeAfterATutorialsTimeUpStartsWithItsContestantsHiddenAgain()
	{
		Play.Start();

		// tutorial 5 through Dave's five lines to its show, which runs out of time: TimeUp lifts the dark
		Play.Load(LevelOrder.Tutorial_05);
		Host.Wait(0.6f);
		// Taps go on until the proceed button is gone, at most 10 times.
		for (int i = 0; i < 10 && Host.Find("btn_TapToProceed") != null; i++) { Host.TapAt(512, 384); Host.Wait(0.6f); }
		// A 2 s show, so the 4 s wait is sure to run the time out.
		Play.Find<s_gen_managerEconomy>().episodeTime = 2f;
		Assert.True(Host.Tap("btn_Showtime"));
		Host.Wait(4f);
		Assert.True(s_gen_saveData.isGameEnded);
		// Dave's last word after the time is up, then the fade back to the menu
		for (int i = 0; i < 20 && Application.loadedLevel != (int)LevelOrder.Game; i++) { Host.TapAt(512, 384); Host.Wait(0.5f); }
		Assert.Equal((int)LevelOrder.Game, Application.loadedLevel);
		Host.Wait(0.5f);
		Assert.Equal(MenuState.EpSelect, s_menu_introManager.menuState);
		Assert.False(s_gen_saveData.lvl_05_TuteComplete);

		// the next episode: a contestant out of the cameras' sight is hidden in the dark
		Episode ep = Episode.Open(LevelOrder.Level_01, 60f);
		ep.StartShow();
		Host.Wait(2f);
		s_AStar_Unit cont = ep.units[0];
		Assert.False(cont.nodeBig.isVisableByCam);
		Assert.All(cont.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		Play.NoErrors();
	}

	// ---------------------------------------------------------------- helpers

	struct Goals
	{
		public bool main, goal1, goal2, goal3;
	}

	// An episode loaded as its Play button loads it
	class Episode
	{
		public EpisodeValues values;
		public s_gen_managerEconomy economy;
		public s_gen_episodeEnd end;
		public GameObject economyObject;
		public List<s_AStar_Unit> units;

		// after the score screen of the last one (its input ends the last show) when it was judged
		public static Episode Open(LevelOrder level, float showSeconds = 0f)
		{
			// Menu scenes below Level_01 and the score screen itself need no wait. Only a judged
			// episode that has not yet left is let run on to its score screen.
			if (Application.loadedLevel >= (int)LevelOrder.Level_01 && Application.loadedLevel != (int)LevelOrder.Score && judged)
			{
				Host.Frame();
				Assert.Equal((int)LevelOrder.Score, Application.loadedLevel);
				Host.Frame();
			}
			judged = false;
			Play.Load(level);
			Assert.Equal((int)level, Application.loadedLevel);
			Episode ep = new Episode();
			// The episode number starts at 1: Level_01 gives 1.
			ep.values = EpisodeValues.For(level - LevelOrder.Level_01 + 1);
			ep.economyObject = GameObject.Find("p_gen_managerEconomy");
			ep.economy = ep.economyObject.GetComponent<s_gen_managerEconomy>();
			ep.end = ep.economyObject.GetComponent<s_gen_episodeEnd>();
			ep.units = GameObject.Find("p_Mob_Contestants").GetComponent<s_AStar_Mob_Control>().mob.ToList();
			// 0 keeps the level's own episode time.
			if (showSeconds > 0f) ep.economy.episodeTime = showSeconds;
			return ep;
		}

		static bool judged;

		public void StartShow()
		{
			Play.Showtime();
			Assert.True(economy.isEconomyRunning);
		}

		// the blow of a zombie that kills
		public void Kill(int contestant)
		{
			s_AStar_Unit u = units[contestant];
			// The damage equals the unit's current health, so one blow kills it.
			u.TakeDamage(u.health);
		}

		/// <summary>
		/// A non-null arg is the message's value, not a count: Send("ReleasedZombies", 24) sends
		/// once, with 24.
		/// </summary>
		public void Send(string message, object arg = null, int times = 1)
		{
			for (int i = 0; i < times; i++)
				if (arg == null) economyObject.BroadcastMessage(message, SendMessageOptions.DontRequireReceiver);
				else economyObject.BroadcastMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		public void WaitUntil(Func<bool> done, float seconds)
		{
			Assert.True(Play.Until(done, seconds), "not reached in " + seconds + " s");
		}

		// the episode ended here and now
		public Goals Judge()
		{
			end.EndEpisode();
			// The flag makes the next Open wait for this episode's score screen.
			judged = true;
			return Read();
		}

		// the last contestant died: the gate ends the episode
		public Goals EndedByTheGate()
		{
			WaitUntil(() => Application.loadedLevel == (int)LevelOrder.Score, 0.1f);
			return Read();
		}

		static Goals Read()
		{
			// These are static save fields, so they hold whatever the last judged episode set.
			return new Goals { main = s_gen_saveData.mainGoal, goal1 = s_gen_saveData.goal_01, goal2 = s_gen_saveData.goal_02, goal3 = s_gen_saveData.goal_03 };
		}
	}
}
