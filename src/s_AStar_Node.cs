using UnityEngine;

// This class holds the information the grid needs for a node

[System.Serializable]
public class s_AStar_Node
{
    //Node Information
    public bool isValid;
    public Vector3 nodePos;
    public int indexX, indexY;
    public bool isWalkable;
    public bool isContestant; // Is there a contestant on this node?
    public bool isVisableByCam;
    public bool isVisableByBillboard;
    public bool isVisableByZombie;

    public Color fogColor;
    float fading;

	//Check if the node is valid, i.e. it is on the ground and clear of obstacles
	public void CheckValid(Vector3 raycastDir, float raycastDist, string groundLayer, string obstacleLayer)
    {
        isValid = true;
        isWalkable = true;
        // Origin sits half the distance back, so the cast spans nodePos ± raycastDist/2 along
        // raycastDir.
        Ray ray = new Ray(nodePos-raycastDir*raycastDist/2, raycastDir);
        int layerMask;
        float radius = 0.5f;

        layerMask = 1 << LayerMask.NameToLayer(groundLayer);
        if (!Physics.SphereCast(ray, radius, raycastDist, layerMask))
        {
            isValid = false;
            isWalkable = false;
        }

        // Either test failing leaves the node invalid and unwalkable.
        layerMask = 1 << LayerMask.NameToLayer(obstacleLayer);
        if (Physics.SphereCast(ray, radius, raycastDist, layerMask))
        {
            isValid = false;
            isWalkable = false;
        }
    }

    public void CheckFog()
    {
        if (isVisableByZombie || isVisableByCam || s_gen_saveData.isGameEnded)
        {
            if (fading > 0)
            {
                // At 0.8 per unit of delta, a full fade takes 1.25 units.
                fading -= s_gen_time.delta * 0.8f;
            }
        }
        else
        {
            if (fading < 1)
            {
                fading += s_gen_time.delta * 0.8f;
            }
        }

        // A step can overshoot, so clamp to 0..1.
        if (fading > 1)
        {
            fading = 1;
        }
        if (fading < 0)
        {
            fading = 0;
        }

        // fading 0.5 gives (0.25, 0.25, 0.25, 0.5).
        fogColor = Color.Lerp(Color.clear, new Color(0.5f, 0.5f, 0.5f, 1), fading);
    }
}
