using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tutorials: Dave's lines and moves as the player taps on.
public class TutorialTests
{
	static void Proceed(int taps)
	{
		// Each tap has to land on the button, or the count of stages goes off.
		for (int i = 0; i < taps; i++) Assert.True(Host.Tap("btn_TapToProceed"));
	}

	[Fact]
	public void DaveTalksOnEachTapAndSlidesOnAndOffEvenWhileTheGameIsPaused()
	{
		Play.Start();
		Play.Load(LevelOrder.Tutorial_02);
		s_gen_daveManager dave = Play.Find<s_gen_daveManager>();
		string first = dave.dialogueLine1.text;
		Proceed(1);
		Assert.NotEqual(first, dave.dialogueLine1.text);
		Proceed(4);
		Assert.Equal("You have 3 Key Cameras. These", dave.dialogueLine1.text);

		// stage 7: Dave leaves to the left and the key camera button calls for attention
		Proceed(2);
		// 1.2 seconds is long enough for the slide to finish.
		Host.Wait(1.2f);
		Assert.Equal(dave.leftOff.position, dave.transform.position);
		Assert.True(Host.Find("btn_KeyCam").GetComponent<s_Button>().isFeedback);

		// the managers pause the game while he talks: he moves on all the same
		s_AStar_Input.isPause = true;
		Host.Frame();
		Assert.Equal(0f, Time.timeScale);
		// Game time is stopped, yet a 1-second move is still under way at 0.5 seconds and done by
		// 1.2.
		dave.MoveDaveOnRight(1f);
		Host.Wait(0.5f);
		Assert.NotEqual(dave.rightOn.position, dave.transform.position);
		Host.Wait(0.7f);
		Assert.Equal(dave.rightOn.position, dave.transform.position);
		Play.NoErrors();
	}

	// tutorial 1, stages 13 to 15 tapped through at once: the camera leaves the test contestant for the gate and stays there
	[Fact]
	public void TheCameraGoesToTheGateEvenWhenTheContestantIsTappedPastAtOnce()
	{
		Play.Start();
		Play.Load(LevelOrder.Tutorial_01);
		Proceed(6);
		Play.PlaceKeyCam("cam1");
		Host.Wait(2.5f);
		Proceed(2);
		Assert.True(Host.Tap("btn_Showtime"));
		Host.Wait(4f);
		Proceed(3);
		Host.Wait(5f);
		Vector3 camera = Host.Find("Main Camera").transform.position;
		// The position is compared to 1 decimal place.
		Assert.Equal(5f, camera.x, 1);
		Assert.Equal(-70f, camera.z, 1);
		Play.NoErrors();
	}

	// a tutorial's scene with its manager's flag off plays as an episode: its last contestant's death still stops the
	// show (the manager's own objects are looked up whether the tutorial runs or not)
	[Fact]
	public void WithTheTutorialFlagOffTheLastContestantsDeathStillStopsTheShow()
	{
		Play.Start();
		// Tutorial is private and static on Scenes, so it is called through reflection.
		MethodInfo tutorial = typeof(Scenes).GetMethod("Tutorial", BindingFlags.NonPublic | BindingFlags.Static);
		foreach (int n in new[] { 3, 4, 5, 7, 8 })
		{
			// This takes the tutorial scenes to be consecutive build indices from Tutorial_01.
			LevelOrder level = LevelOrder.Tutorial_01 + n - 1;
			// The scene is registered again so that the flag is turned off as soon as the
			// tutorial's objects are built.
			Engine.RegisterScene((int)level, () =>
			{
				tutorial.Invoke(null, new object[] { n });
				MonoBehaviour m = GameObject.Find("p_tuteManager").GetComponent<MonoBehaviour>();
				m.GetType().GetField("isRunTute").SetValue(m, false);
			});
			Play.Load(level);
			Play.Showtime();
			s_gen_managerEconomy economy = Play.Find<s_gen_managerEconomy>();
			Assert.True(economy.isEconomyRunning);
			// The mob is copied, so the loop doesn't depend on the list changing as contestants
			// die.
			foreach (s_AStar_Unit u in GameObject.Find("p_Mob_Contestants").GetComponent<s_AStar_Mob_Control>().mob.ToList())
				u.TakeDamage(u.health);
			Host.Wait(1f);
			Assert.False(economy.isEconomyRunning, "tutorial " + n);
			Play.NoErrors();
		}
	}
}
