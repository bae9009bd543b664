using UnityEngine;

// Weapon pickup, placed by s_AStar_Input and collected by a contestant
public class s_firearms : MonoBehaviour
{
	public s_AStar_Node node;
	/// <summary>
	/// Starts false; nothing in this class changes it.
	/// </summary>
	public bool isSeenByCon;
}
