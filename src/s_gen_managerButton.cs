/*
 * Switches the screen between three mutually exclusive UI groups. The pre-show group is active at
 * start, the show group after StartShow, and the camera-placement group while a camera is being
 * placed.
 */
using UnityEngine;

public class s_gen_managerButton : MonoBehaviour {
	public GameObject ShowHealthPlacement;
	public GameObject ShowWeaponPlacement;
	
	public GameObject preShow;
	public GameObject showTime;
	public GameObject showPlacement;
	
	private void Start() {
		preShow.SetActiveRecursively(true);
		showTime.SetActiveRecursively(false);
		showPlacement.SetActiveRecursively(false);
	}	
	
	public void StartShow() {		
		preShow.SetActiveRecursively(false);
		showTime.SetActiveRecursively(true);
		showPlacement.SetActiveRecursively(false);	
	}
	
	/// <summary>
	/// Leaving placement always returns to the show group and never to the pre-show group.
	/// </summary>
	public void CamPlacementState(bool isPlacingCam) {
		if (isPlacingCam) {
			preShow.SetActiveRecursively(false);
			showTime.SetActiveRecursively(false);
			showPlacement.SetActiveRecursively(true);
		} else {
			
			preShow.SetActiveRecursively(false);
			showTime.SetActiveRecursively(true);
			showPlacement.SetActiveRecursively(false);
		}
	}
}
