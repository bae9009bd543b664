/*
 * Stores the mob passed to ZombiesLeftTheGate in the tutorial manager's zombieMob field.
 */
using UnityEngine;

public class s_ep1_ZombieListener : MonoBehaviour {
	
	public s_ep1_tuteManager tuteManager;
	
	void ZombiesLeftTheGate(s_AStar_Mob_Control  zMob)
	{
		tuteManager.zombieMob = zMob;
	}
	
}
