using UnityEngine;
using System.Collections.Generic;

// A waypoint of the contestants' route, child of "_AlphaPath" or "_TutePath"
public class AINode : MonoBehaviour
{
	/// <summary>
	/// The waypoints that may follow this one on the route.
	/// </summary>
	public List<AINode> nextNode = new List<AINode>();
}
