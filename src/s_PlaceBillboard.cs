using UnityEngine;
using System.Collections.Generic;

// A billboard slot under the grid: its ghost is tapped in BillboardPlacement mode to place it
public class s_PlaceBillboard : MonoBehaviour
{
	public bool isPlaced;
	public GameObject billboardGhost;

	// How far the billboard is seen, in world units, in front of the slot (its forward axis)
	public float viewRadius = 10;

	/// <summary>
	/// Kept so Undo can clear exactly the nodes this billboard marked.
	/// </summary>
	private List<s_AStar_Node> facedNodes = new List<s_AStar_Node>();

	private s_AStar_Grid grid;
	private s_gen_managerEconomy economy;

	void Awake()
	{
		// The slot must be a child of the grid, or grid is null.
		grid = transform.parent.GetComponent<s_AStar_Grid>();
		economy = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerEconomy>();
	}

	public void PlaceBillboard()
	{
		if(isPlaced)
			return;

		if(economy.episodeBillboards <= 0)
		{
			s_gen_saveData.LogEvent("Placement Failed Billboard : None left");
			return;
		}

		economy.episodeBillboards--;
		isPlaced = true;
		// No longer a ghost, so it cannot be placed twice. Undo adds it back.
		grid.billboardGhosts.Remove(transform);
		billboardGhost.active = true;

		foreach(s_AStar_Node n in grid.grid)
		{
			Vector3 flatPos = new Vector3(n.nodePos.x, transform.position.y, n.nodePos.z);

			// Half disc: heights are flattened to the slot's y, and the dot test keeps nodes ahead
			// or level. A node 6 to the side and 8 ahead lies 10 away and counts at viewRadius 10.
			if(n.isValid && Vector3.Distance(flatPos, transform.position) <= viewRadius && Vector3.Dot(flatPos - transform.position, transform.forward) >= 0)
			{
				n.isVisableByBillboard = true;
				facedNodes.Add(n);
			}
		}

		// Billboards placed during the show cannot be undone.
		if(!s_gen_managerGame.isShowtime)
			s_LevelObjectList.placements.Add(this);

		s_gen_saveData.LogEvent("Placed Billboard @ " + transform.position.ToString());
		// One placement per mode entry.
		s_AStar_Input.buttonActive = ButtonActive.None;
	}

	public void Undo()
	{
		isPlaced = false;

		// A node's flag is shared by all billboards, so clear it all, then re-mark from those
		// still placed.
		foreach(s_AStar_Node n in facedNodes)
			n.isVisableByBillboard = false;

		facedNodes.Clear();

		// nodes that another placed billboard also faces stay faced
		foreach(s_PlaceBillboard b in grid.GetComponentsInChildren<s_PlaceBillboard>())
		{
			if(b.isPlaced)
			{
				foreach(s_AStar_Node n in b.facedNodes)
					n.isVisableByBillboard = true;
			}
		}

		grid.billboardGhosts.Add(transform);
		// Gives back the billboard the placement took.
		economy.episodeBillboards++;
		s_gen_saveData.LogEvent("Undo Billboard @ " + transform.position.ToString());
	}
}
