using UnityEngine;

public class s_ep1_goLiveListener : MonoBehaviour {
	
	public s_ep1_tuteManager tuteManager;
	
	private bool isButtonFired = false;
	
	// Update is called once per frame
	void Update () {
		// Latch gives one Proceed however long isShowtime remains true.
		if(s_gen_managerGame.isShowtime && !isButtonFired)
		{
			isButtonFired = true;
			tuteManager.Proceed();	
		}
	}
}
