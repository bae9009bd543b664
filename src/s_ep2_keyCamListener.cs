/*
 * Advances the episode-two tutorial once, when the economy's KeyCam count drops to zero or below.
 */
using UnityEngine;

public class s_ep2_keyCamListener : MonoBehaviour {
	
	public s_ep2_tuteManager tuteManager;
	public s_gen_managerEconomy economyManager;
	
	private bool isButtonFired = false;
	
	void FixedUpdate () {
		if(economyManager.episodeKeyCams <= 0 && !isButtonFired)
		{
			isButtonFired = true;
			tuteManager.Proceed();	
		}
	}
}
