using UnityEngine;
using Xunit;

// The tutorials: Dave's lines and moves as the player taps on.
public class TutorialTests
{
	static void Proceed(int taps)
	{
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
		Host.Wait(1.2f);
		Assert.Equal(dave.leftOff.position, dave.transform.position);
		Assert.True(Host.Find("btn_KeyCam").GetComponent<s_Button>().isFeedback);

		// the managers pause the game while he talks: he moves on all the same
		s_AStar_Input.isPause = true;
		Host.Frame();
		Assert.Equal(0f, Time.timeScale);
		dave.MoveDaveOnRight(1f);
		Host.Wait(0.5f);
		Assert.NotEqual(dave.rightOn.position, dave.transform.position);
		Host.Wait(0.7f);
		Assert.Equal(dave.rightOn.position, dave.transform.position);
		Play.NoErrors();
	}
}
