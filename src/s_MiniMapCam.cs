using UnityEngine;

// The map camera: full screen while the map is viewed, an inset during the show
public class s_MiniMapCam : MonoBehaviour
{
	// The inset's screen rectangle, in pixels from the bottom left (like Input.mousePosition)
	public float left;
	public float top;
	public float width;
	public float height;

	public void StartShow()
	{
		ChangeCamState(false);
	}

	public void ChangeCamState(bool isMap)
	{
		if(isMap)
			camera.pixelRect = new Rect(0, 0, Screen.width, Screen.height);
		else
			camera.pixelRect = new Rect(left, top, width, height);
	}
}
