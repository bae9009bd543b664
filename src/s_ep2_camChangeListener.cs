/*
 * Advances the episode-two tutorial once, on the first frame the minimap view is open during
 * showtime.
 */
using UnityEngine;

public class s_ep2_camChangeListener : MonoBehaviour {
	
	public s_ep2_tuteManager tuteManager;
	
	private bool isButtonFired = false;
	
	void Update()
	{
		if(s_AStar_Input.isMiniMapView && s_gen_managerGame.isShowtime && !isButtonFired)
		{
			isButtonFired = true;
			tuteManager.Proceed();
		}
	}
}
