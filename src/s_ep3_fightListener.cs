/*
 * Once isCamExplained is set, the first ContAttacked advances the tutorial, marks the paired
 * listener done and reroutes the parent's mob.
 */
using UnityEngine;

public class s_ep3_fightListener : MonoBehaviour 
{
	public s_ep3_tuteManager tuteManager;
	public s_ep3_fightListener fightListener;
	private bool isDone;
	
	public bool isCamExplained;
	
	public void ContAttacked()
	{
		if(!isDone && isCamExplained)
		{
			isDone = true;
			fightListener.isDone = true;
			tuteManager.Proceed();
			transform.parent.GetComponent<s_AStar_Mob_Control>().ReassignPath("_AlphaPath");
		}
	}
}
