/*
 * Advances the episode-two tutorial once, on the first physics step the tutorial gate reports its
 * contestant dead.
 */
using UnityEngine;

public class s_ep2_contestantListener : MonoBehaviour {
	
	public s_AStar_ZombieGate tuteGate;
	public s_ep2_tuteManager tuteManager;
	
	private bool isContestantKilled = false;
	
	void FixedUpdate () {
		if(tuteGate.isContestantDead && !isContestantKilled)
		{
			isContestantKilled = true;
			tuteManager.Proceed();
		}	
	}
}
