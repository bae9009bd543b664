/*
 * Calls Proceed once when the watched camera is placed; the public latch can be cleared to make it
 * fire again.
 */
using UnityEngine;

public class s_ep2_camPlaceListener : MonoBehaviour {
	
	public s_PlaceCam camPosition;
	public s_ep2_tuteManager tuteManager;
	
	public bool isCamFired = false;
	
	void Update()
	{
		if(camPosition.isPlaced && !isCamFired)
		{
			isCamFired = true;
			tuteManager.Proceed();
		}	
	}
}
