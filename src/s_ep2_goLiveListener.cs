/*
 * Advances the episode-two tutorial once, on the first physics step during showtime.
 */
using UnityEngine;

public class s_ep2_goLiveListener : MonoBehaviour {
	
	public s_ep2_tuteManager tuteManager;
	
	private bool isButtonFired = false;
	
	void FixedUpdate () {
		if(s_gen_managerGame.isShowtime && !isButtonFired)
		{
			isButtonFired = true;
			tuteManager.Proceed();	
		}
	}
}
