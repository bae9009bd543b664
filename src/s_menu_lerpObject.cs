using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so this component changes nothing at runtime.
/// </summary>
public class s_menu_lerpObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
