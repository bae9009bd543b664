/*
 * Calls the episode-three tutorial's Proceed once when camera-placement mode first becomes active,
 * and once when camPosition is first placed.
 */
using UnityEngine;

public class s_ep3_camPlaceListener : MonoBehaviour 
{
	public s_PlaceCam camPosition;
	public s_ep3_tuteManager tuteManager;
	
	private bool isButtonFired = false;
	private bool isCamFired = false;

	void Update () 
	{
		if (s_AStar_Input.buttonActive == ButtonActive.CamPlacement && !isButtonFired)
		{
			isButtonFired = true;
			tuteManager.Proceed();
		}
		if (camPosition.isPlaced && !isCamFired)
		{
			isCamFired = true;
			tuteManager.Proceed();
		}
	}
}
