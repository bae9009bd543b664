/*
 * Serializable path-request records: start and end nodes, an output node list and status flags;
 * s_AStar_Que also references its requesting unit.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class s_AStar_QueMobPath{
	public List<s_AStar_Node> output;
	public s_AStar_Node start;
	public s_AStar_Node end;
	public bool isInQue;
	public bool isComplete;
}

[System.Serializable]
public class s_AStar_Que {

	public List<s_AStar_Node> output;
	public s_AStar_Node start; 
	public s_AStar_Node end;
	public s_AStar_Unit parentScript;
	public bool isInQue;
	public bool isCheckCont;
}
