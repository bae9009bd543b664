/*
 * Placing a roadblock marks each listed node invalid and unwalkable, and stores both of its
 * earlier flags at the same index. Undo writes those flags back, raises the economy's roadblock
 * count, logs the event and destroys the object, so it relies on PlaceRoadblock having run first.
 */
using UnityEngine;
using System.Collections.Generic;

// Roadblock prefab: blocks the nodes it spans so that no path crosses them
public class s_Roadblock : MonoBehaviour
{
	public List<s_AStar_Node> nodes = new List<s_AStar_Node>();

	private List<bool> wasValid = new List<bool>();
	private List<bool> wasWalkable = new List<bool>();

	public void PlaceRoadblock()
	{
		foreach(s_AStar_Node n in nodes)
		{
			wasValid.Add(n.isValid);
			wasWalkable.Add(n.isWalkable);
			n.isValid = false;
			n.isWalkable = false;
		}

		// Only placements made outside showtime are recorded in s_LevelObjectList.
		if(!s_gen_managerGame.isShowtime)
			s_LevelObjectList.placements.Add(this);
	}

	public void Undo()
	{
		for(int i = 0; i < nodes.Count; i++)
		{
			nodes[i].isValid = wasValid[i];
			nodes[i].isWalkable = wasWalkable[i];
		}

		GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerEconomy>().episodeRoadblocks++;
		s_gen_saveData.LogEvent("Undo Roadblock @ " + transform.position.ToString());

		Destroy(gameObject);
	}
}
