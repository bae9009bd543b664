/*
 * Proceeds the episode-three tutorial once, when episode roadblocks reach zero or fewer.
 */
using UnityEngine;

public class s_ep3_roadblockListener : MonoBehaviour 
{
	public s_ep3_tuteManager tuteManager;	
	public s_gen_managerEconomy economy;
	
	private bool isDone;
	

	void Update () 
	{
		if (economy.episodeRoadblocks <= 0 && !isDone)
		{
			isDone = true;
			tuteManager.Proceed();
		}
	}
}
