using UnityEngine;

// Medkit pickup, placed by s_AStar_Input and collected by a contestant
public class s_medkits : MonoBehaviour
{
	public s_AStar_Node node;
	/// <summary>
	/// Neither field is set or read in this class.
	/// </summary>
	public bool isSeenByCon;
}
