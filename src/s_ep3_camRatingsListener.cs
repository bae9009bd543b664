/*
 * Advances the episode-three tutorial once, the first time the sibling s_PlaceCam reports
 * isContOnCam, after unlocking both fight listeners. It then broadcasts CamRatingsDetected under
 * its parent, which marks every listener there done.
 */
using UnityEngine;
using System.Collections;

public class s_ep3_camRatingsListener : MonoBehaviour 
{
	public s_ep3_tuteManager tuteManager;
	private s_PlaceCam Cam;

	public s_ep3_fightListener fight1;
	public s_ep3_fightListener fight2;
	
	public s_AStar_Mob_Control contestants;
	

	private bool isDone;
	
	public void Start()
	{
		Cam = this.GetComponent<s_PlaceCam>();
	}
	
	public void Update() 
	{
		if (Cam != null && !isDone && Cam.isContOnCam)
		{
			isDone = true;
			fight1.isCamExplained = true;
			fight2.isCamExplained = true;
			tuteManager.Proceed();
			
			// ratings received, remove message box so tute can tell user about deaths
			transform.parent.BroadcastMessage("CamRatingsDetected", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void CamRatingsDetected()
	{
		isDone = true;
	}
	
	/// <summary>
	/// Waits 4 s and then sends the contestants down "_AlphaPath". It runs only when started as a
	/// coroutine.
	/// </summary>
	public IEnumerator SetNewPath()
	{
		yield return new WaitForSeconds(4);
		contestants.ReassignPath("_AlphaPath");
	}
}
