/*
 * Advances the episode-one tutorial once when camera-placement mode becomes active, and once more
 * when the watched camera is placed.
 */
using UnityEngine;

public class s_ep1_camPlaceListener : MonoBehaviour {
	
	public s_PlaceCam camPosition;
	public s_ep1_tuteManager tuteManager;
	
	/// <summary>
	/// Each flag latches its own event, so Proceed is called a single time even though the
	/// condition stays true on later frames.
	/// </summary>
	private bool isButtonFired = false;
	private bool isCamFired = false;
	
	// Update is called once per frame
	void Update () {
		if(s_AStar_Input.buttonActive == ButtonActive.CamPlacement && !isButtonFired)
		{
			isButtonFired = true;
			tuteManager.Proceed();	
		}
		
		if(camPosition.isPlaced && !isCamFired)
		{
			isCamFired = true;
			tuteManager.Proceed();
		}
		
	}
}
