using UnityEngine;
using System.Collections.Generic;

// The objects of the episode being played
public static class s_LevelObjectList
{
	public static List<s_medkits> medkits = new List<s_medkits>();
	public static List<s_firearms> firearms = new List<s_firearms>();
	public static List<s_gen_safehouseZone> safehouses = new List<s_gen_safehouseZone>();
	public static List<s_AStar_Mob_Control> ZombieMobs = new List<s_AStar_Mob_Control>();

	// Pre-show placements in the order they were made, undone from the end
	public static List<MonoBehaviour> placements = new List<MonoBehaviour>();

	/// <summary>
	/// Static lists outlive scene loads. Entries from an earlier episode stay until this runs.
	/// </summary>
	public static void Clear()
	{
		medkits.Clear();
		firearms.Clear();
		safehouses.Clear();
		ZombieMobs.Clear();
		placements.Clear();
	}
}
