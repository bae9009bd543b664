using UnityEngine;

public class s_ZombieSight : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnTriggerStay(Collider col)
	{
		if(col.tag == "Survivor")
		{
			// Repeats each physics step while inside; missing receivers raise no error.
			SendMessageUpwards("ContestantSeen", col, SendMessageOptions.DontRequireReceiver);	
		}	
	}
	
}
