/*
 * Places cameras on grid slots and marks the grid nodes within viewRadius as seen. Before the
 * show, PlaceCam spends a key camera from the episode allowance and records it in
 * s_LevelObjectList.placements so that Undo can reverse it. During the show it spends
 * fillCameraCost from the budget instead. While a camera is placed and isContOnCam is set, Update
 * reports to the economy each frame, choosing the billboard variant when a contestant stands on a
 * node this camera sees that a billboard also faces.
 */
using UnityEngine;
using System.Collections.Generic;

// A camera slot under the grid: a ghost until tapped in CamPlacement mode, then a placed camera
public class s_PlaceCam : MonoBehaviour
{
	public bool isPlaced;
	public bool isContOnCam;
	public bool isFeedback;
	public bool isHideForTute;
	public bool isKeyCam;

	public Renderer fillRadius;
	public Renderer keyRadius;

	// How far the camera sees, in world units
	public float viewRadius = 10;

	public List<s_AStar_Node> visableNodes = new List<s_AStar_Node>();

	private s_AStar_Grid grid;
	private s_gen_managerEconomy economy;

	void Awake()
	{
		grid = transform.parent.GetComponent<s_AStar_Grid>();
		economy = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerEconomy>();
	}

	void Update()
	{
		if(isPlaced && isContOnCam)
		{
			bool isBillboard = false;

			// where the contestants stand: the nodes' own contestant flag is cleared on every street node
			foreach(s_AStar_Mob_Control m in FindObjectsOfType(typeof(s_AStar_Mob_Control)))
			{
				if(!m.isContestant)
					continue;

				foreach(s_AStar_Unit u in m.mob)
				{
					// A unit counts only if its node is both billboard-faced and in this camera's
					// own list of seen nodes.
					if(u != null && u.nodeBig != null && u.nodeBig.isVisableByBillboard && visableNodes.Contains(u.nodeBig))
						isBillboard = true;
				}
			}

			if(isBillboard)
				economy.ContOnCamBB();
			else
				economy.ContOnCam();
		}
	}

	public void PlaceCam()
	{
		if(isPlaced)
			return;

		if(!s_gen_managerGame.isShowtime)
		{
			if(economy.episodeKeyCams <= 0)
			{
				s_gen_saveData.LogEvent("Placement Failed Key Camera : None left");
				return;
			}

			economy.episodeKeyCams--;
			isKeyCam = true;
			s_LevelObjectList.placements.Add(this);
			s_gen_saveData.LogEvent("Placed Key Camera @ " + transform.position.ToString());
		}
		else
		{
			if(s_gen_managerEconomy.currentBudget < economy.fillCameraCost)
			{
				s_gen_saveData.LogEvent("Placement Failed Fill Camera : Budget = " + s_gen_managerEconomy.currentBudget.ToString());
				return;
			}

			s_gen_managerEconomy.currentBudget -= economy.fillCameraCost;
			s_gen_saveData.fillCamsUsed++;
			s_gen_saveData.LogEvent("Placed Fill Camera @ " + transform.position.ToString());
		}

		isPlaced = true;
		grid.camGhosts.Remove(transform);

		foreach(s_AStar_Node n in grid.grid)
		{
			// Distance is horizontal because the node is lifted to the camera's height; node
			// (3,0,4) against a camera at (0,5,0) is 5 away, within the default radius of 10.
			if(n.isValid && Vector3.Distance(new Vector3(n.nodePos.x, transform.position.y, n.nodePos.z), transform.position) <= viewRadius)
			{
				n.isVisableByCam = true;
				visableNodes.Add(n);
			}
		}

		s_AStar_Input.buttonActive = ButtonActive.None;
	}

	public void Undo()
	{
		isPlaced = false;
		isContOnCam = false;

		foreach(s_AStar_Node n in visableNodes)
			n.isVisableByCam = false;

		visableNodes.Clear();

		// nodes that another placed camera also sees stay seen
		foreach(s_PlaceCam c in grid.GetComponentsInChildren<s_PlaceCam>())
		{
			// This camera's isPlaced is already false, so only the other placed cameras re-mark
			// their nodes.
			if(c.isPlaced)
			{
				foreach(s_AStar_Node n in c.visableNodes)
					n.isVisableByCam = true;
			}
		}

		grid.camGhosts.Add(transform);
		// Only key cameras are added to placements, so an Undo always refunds a key camera.
		economy.episodeKeyCams++;
		s_gen_saveData.LogEvent("Undo Key Camera @ " + transform.position.ToString());
	}
}
