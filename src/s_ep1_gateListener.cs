/*
 * On each physics step, advances the episode-one tutorial once when the tutorial gate opens and
 * once when its contestant dies.
 */
using UnityEngine;

public class s_ep1_gateListener : MonoBehaviour {
	
	public s_AStar_ZombieGate tuteGate;
	public s_ep1_tuteManager tuteManager;
	
	/// <summary>
	/// Separate latches let each gate event call Proceed a single time.
	/// </summary>
	private bool isGateOpened = false;
	private bool isContestantKilled = false;
	
	void FixedUpdate () {
		if(tuteGate.isTuteGateOpened && !isGateOpened)
		{
			isGateOpened = true;
			tuteManager.Proceed();	
		}
		
		if(tuteGate.isContestantDead && !isContestantKilled)
		{
			isContestantKilled = true;
			tuteManager.Proceed();
		}	
	}
}
