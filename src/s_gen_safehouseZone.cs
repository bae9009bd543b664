/*
 * Collects the square block of small-grid nodes around this object's position once the grid
 * reports its nodes as checked. Start launches WaitForGrid, which polls every frame and then calls
 * PlaceRoom to find the centre node and gather the nodes around it, clipped to the grid's bounds.
 * OnDrawGizmos marks the room in the editor once the centre is known.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class s_gen_safehouseZone : MonoBehaviour
{
    public s_AStar_Grid bigGrid;
    public s_AStar_Grid smallGrid;
    public int roomSize;

    public s_AStar_Node roomCenterNode;
    public bool isSeenByCon;

    public List<s_AStar_Node> roomNodes = new List<s_AStar_Node>();

    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitForGrid());
    }

    IEnumerator WaitForGrid()
    {
        while (!smallGrid.nodesChecked)
        {
            yield return null;
        }

        PlaceRoom();
    }

    void PlaceRoom()
    {
        roomCenterNode = smallGrid.GetNode(transform.position, false);

        // The block spans roomSize indices on each side, so roomSize 2 gives 5 by 5 = 25 nodes,
        // but a centre at index (0,0) keeps only the 3 by 3 = 9 in-bounds nodes.
        for (int x = roomCenterNode.indexX - roomSize; x <= roomCenterNode.indexX + roomSize; x++)
        {
            for (int y = roomCenterNode.indexY - roomSize; y <= roomCenterNode.indexY + roomSize; y++)
            {
                if (x >= 0 && x < smallGrid.gridSize.x && y >= 0 && y < smallGrid.gridSize.y)
                    roomNodes.Add(smallGrid.grid[x, y]);
            }
        }

    }


    void OnDrawGizmos()
    {
        if (roomCenterNode != null)
        {
            Gizmos.color = Color.green;
            // The radius converts the index span to world units; roomSize 2 with gridRes 0.5 gives
            // 1.
            Gizmos.DrawWireSphere(roomCenterNode.nodePos, (roomSize * smallGrid.gridRes));
        }
    }
}
