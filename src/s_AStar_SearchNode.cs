using UnityEngine;

// This class stores information used during AStar

[System.Serializable]
public class s_AStar_SearchNode
{
    public bool isValid;
    public int indexX;
    public int indexY;
    /// <summary>
    /// A reference, so assigning it shares the node, not a copy.
    /// </summary>
    public s_AStar_SearchNode parentNode;
    public int f, g, h; // f = final score, g = distance from start, h = heuristic(dist from end)
}
