using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Switches the level from pre-show to show time. It checks spawn points and AI path nodes against
/// the grid, places the contestants, then plays the intro and starts the other managers.
/// </summary>
public class s_gen_managerGame : MonoBehaviour {
	/// <summary>
	/// Static, so other scripts can read it without a reference. GoLive sets it before the intro
	/// plays, so it is already true during the animation.
	/// </summary>
	public static bool isShowtime = false;
	public s_gen_managerEconomy economyManager;
	public s_gen_managerButton buttonManager;
	public s_AStar_ZombieGate[] zombieGates;
	public s_AStar_Mob_Control contestantMob;
	public s_AStar_Grid grid;
	public s_MiniMapCam miniMapCam;
	public Transform mainCam;
	public GameObject camBorder;
	public AudioClip itsShowtime;	
	
	public bool isRandomContPlacement;	
	
	public int contestantCount;
	public GameObject[] contestantText;
	
	public List<Transform> spawnPosList;
	public Transform spawnPos;
	public s_AStar_Node spawnNode;
	
	public s_AStar_Input inputs;
	
	public float showtimeStaticSpeed;
	public float showtimeFlashSpeed;
	
	public GameObject staticScreen;
	public GameObject flash1;
	public GameObject flash2;
	public GameObject flash3;
	public GameObject blockingVolume;
	
	public AudioClip staticSound;
	public AudioClip flash1Sound;
	public AudioClip flash2Sound;
	public AudioClip flash3Sound;
	
	public AudioSource audioSource;
	
	public AudioSource musicSource;
	public AudioClip preshowMusic;
	public AudioClip showtimeMusic;
	
	public ParticleSystem showtimeParticle;
	
	private Vector3 camStartPos;
	
	public bool isShowtimeAnim;
	
	public bool isSearchDone;
	public bool isLevelPlayable;
	
	private void Start() {
		audioSource = mainCam.GetComponentInChildren<AudioSource>();
	
		if (mainCam != null) {
			camStartPos = mainCam.position;
		}
		
		inputs = FindObjectOfType(typeof(s_AStar_Input)) as s_AStar_Input;
		
		StartCoroutine( WaitForGrid() );
		
		musicSource.clip = preshowMusic;
		musicSource.Play();
	}	
	
    IEnumerator WaitForGrid() {
		while (!grid.nodesChecked) { yield return null; }
	}
	
	/// <summary>
	/// Both flags are reset before the search starts. Callers wait for isSearchDone, then read
	/// isLevelPlayable.
	/// </summary>
	public void CheckSpawns() {
		
		isSearchDone = false;
		isLevelPlayable = false;
		StartCoroutine(CheckValidSpawns());
	}
	
	IEnumerator CheckValidSpawns() {
		
		audioSource.clip = flash1Sound;
		audioSource.Play();
		
		// The 5 s limit counts from here and includes the frames spent waiting on queued paths.
		float searchStartTime = Time.time;
		float searchDuration = 5.0f;
		
		bool spawnFound = false;			
		
		// With no "_SpawnPositions" object, the level stays unplayable but isSearchDone still ends
		// true.
		if (GameObject.Find("_SpawnPositions") != null) {		
			
			// add all the spawn positions into a list							
			spawnPosList = new List<Transform>();
			
			Transform[] objects = GameObject.Find("_SpawnPositions").GetComponentsInChildren<Transform>();
			
			// loop through all the spawn positions
			foreach( Transform t in objects) {
				// GetComponentsInChildren also returns the container itself and any grandchildren,
				// so the name check drops the container.
				if (t.name != "_SpawnPositions") spawnPosList.Add(t);				
			}
			
			if (spawnPosList != null && spawnPosList.Count > 0) {
				
				spawnPos = null;
				
				List<s_AStar_Node> output = new List<s_AStar_Node>();
				
				s_AStar_QueMobPath spawnPath = null;
				
				// get the node the gate is on, this is used as the start node for all paths created to check spawns
				s_AStar_Node gateNode = grid.GetNode(zombieGates[0].transform.position, true);
				
				// loop through all the spawn positions
				while (!spawnFound) {			
					
					// check how long we have been trying to find a valid spawn, if we have got to our time limit then break out
					if ( (Time.time - searchStartTime) > searchDuration ) {
						break;
					}
					
					// pick a random spawn position and get the node for it
					int i = Random.Range( 0, spawnPosList.Count );							
					spawnPos = spawnPosList[i];

					// create a path from the gate to the spawn position, this is a mob que so it takes multiple frames to find
					spawnPath = grid.QueMobPath( output, gateNode, grid.GetNode(spawnPos.position, true) );

					// wait until the path is done, isInQue is reset to false when the path is returned
					while ( spawnPath.isInQue ) { yield return null; }
					
					// check the number of nodes in the path list, if any exist then its a valid spawn node and we can break out of the loop
					if (output.Count > 0) {
						spawnNode = grid.GetNode(spawnPos.position, true);
						spawnFound = true;
					}
					
					// if no nodes exist then this node is not a valid node so remove it from the spawn node list
					else {
						// Dropping the failed entry means each later random pick draws only from
						// positions not yet tried.
						spawnPosList.RemoveAt(i);
					}		
					
					// if we somehow end up removing all the spawn nodes then break out
					if (spawnPosList.Count <= 0) {
						break;
					}
					
					// yield for this frame so that when the search for the spawn node fails we don't lockup unity
					yield return null;
				}
			}
			
			if (spawnFound) {
				isLevelPlayable = true;
			}
		}
		
		// Path nodes are pruned only after a reachable spawn was found.
		if (isLevelPlayable) {
			StartCoroutine(CheckNodesAreValid());
		}
		
		// Set on every exit, including timeout, an emptied list or a missing container.
		isSearchDone = true;
	}
	
	/// <summary>
	/// Destroys "_AlphaPath" nodes the first gate can't reach. It then destroys nodes left with no
	/// outgoing links and gives the survivors to the contestant mob.
	/// </summary>
	IEnumerator CheckNodesAreValid() {
		
		float searchDuration = 0.1f;
		
		bool isValid = false;			
		
		if (GameObject.Find("_AlphaPath") != null) {		
			
			List<AINode> nodeList = new List<AINode>();							
			
			AINode[] objects = GameObject.Find("_AlphaPath").GetComponentsInChildren<AINode>();
			
			foreach( AINode n in objects) {
				nodeList.Add(n);				
			}
			
			if (nodeList != null && nodeList.Count > 0) {								
							
				for(int node = 0; node < nodeList.Count; node++) {
					
					List<s_AStar_Node> output = new List<s_AStar_Node>();			
					s_AStar_QueMobPath nodePath = null;
			
					s_AStar_Node gateNode = grid.GetNode(zombieGates[0].transform.position, true);				

					nodePath = grid.QueMobPath(output, gateNode, grid.GetNode(nodeList[node].transform.position, true));

					while ( nodePath.isInQue ) { yield return null; }
					
					if (output.Count > 0) {
					}
					
					else {						
						GameObject nodeObject = nodeList[node].gameObject;
						nodeList.RemoveAt(node);
						// DestroyImmediate, not Destroy, so the object is gone before the second
						// pass. Unity's == null then reports the nextNode links to it as null.
						// With Destroy they would still compare non-null until the end of the
						// frame.
						DestroyImmediate(nodeObject);
						// Step back so the element shifted into this index is not skipped.
						node--;
					}
					
					if (nodeList.Count <= 0) {
						break;
					}
				}
			}

			// Second pass: strip links to nodes destroyed above, then destroy any node left with
			// no outgoing link.
			for (int n = 0; n < nodeList.Count; n++) {
				for (int next = 0; next < nodeList[n].nextNode.Count; next++) {
					if (nodeList[n].nextNode[next] == null) {
						nodeList[n].nextNode.RemoveAt(next);
						next--;	
					}
				}
				
				if (nodeList[n].nextNode.Count <= 0) {
					GameObject nodeObject = nodeList[n].gameObject;
					nodeList.Remove(nodeList[n]);
					DestroyImmediate(nodeObject);
					n--;
				}
			}
			
			// The tutorial mob is not re-targeted.
			if (!contestantMob.isTuteContestantMob) {
				// Re-queried after pruning, so the mob only gets the nodes that remain.
				contestantMob.nodesInScene = GameObject.Find("_AlphaPath").GetComponentsInChildren<AINode>();
				contestantMob.GetClosestNode();
				contestantMob.GetNewTarget();
			}
		}		
	}
	
	/// <summary>
	/// Same random search as CheckValidSpawns but with no time limit. It ends only when a reachable
	/// spawn is found or the list is empty.
	/// </summary>
	IEnumerator SpawnContestants() {
		// With random placement off or no container, contestants keep their scene positions and
		// only the text binding below runs.
		if( isRandomContPlacement && GameObject.Find("_SpawnPositions") != null ) {
			spawnPosList = new List<Transform>();
			
			Transform[] objects = GameObject.Find("_SpawnPositions").GetComponentsInChildren<Transform>();
			
			// loop through all the spawn positions
			foreach( Transform t in objects) {
				if (t.name != "_SpawnPositions") spawnPosList.Add(t);				
			}
			
			if( spawnPosList != null && spawnPosList.Count > 0 ) {
				
				bool spawnFound = false;
				
				spawnPos = null;	
				
				List<s_AStar_Node> output = new List<s_AStar_Node>();		
				
				s_AStar_QueMobPath spawnPath = null;
				
				s_AStar_Node gateNode = grid.GetNode( zombieGates[0].transform.position, true );
				
				
				// loop through all the spawn positions
				
				while (!spawnFound) {
					
					// pick a random spawn position and get the node for it
					int i = Random.Range( 0, spawnPosList.Count );															
					spawnPos = spawnPosList[i];	
						
					spawnPath = grid.QueMobPath( output, gateNode, grid.GetNode(spawnPos.position, true) );
			
	                while ( spawnPath.isInQue ) { yield return null; }			
					
					// check the number of nodes in the path list, if any exist then its a valid spawn node and we can break out of the loop
					if ( output.Count > 0 ) {
						spawnNode = grid.GetNode(spawnPos.position, true);
						spawnFound = true;
					}
					
					// if no nodes exist then this node is not a valid node so remove it from the spawn node list
					else {
						spawnPosList.RemoveAt(i);
					}		
					
					// if we somehow end up removing all the spawn nodes then break out
					if (spawnPosList.Count <= 0) {
						break;
					}		
					
					// yield for this frame so that when the search for the spawn node fails we don't lockup unity
					yield return null;
				}
				
				// With no reachable spawn, the contestants are not moved.
				if (spawnFound)
				for (int s = 0; s < contestantMob.mob.Count; s++) {
					if (s < 2) {
						// All contestants sit 2 units above the node. The first two are spread
						// along x: s=0 → (-1,2,0), s=1 → (1,2,0).
						contestantMob.mob[s].transform.position = spawnNode.nodePos + new Vector3(-1 + s * 2, 2, 0);										
					}
					else {
						// The rest line up along z: s=2 → (0,2,-1), s=3 → (0,2,1), s=4 → (0,2,3).
						contestantMob.mob[s].transform.position = spawnNode.nodePos + new Vector3(0, 2, -1 + (s - 2) * 2);										
					}
				}
			}
		}
		
		if( contestantText.Length > 0 ) {	
		
			for (int c = 0; c < contestantText.Length; c++) {
			
				if( c < contestantMob.mob.Count ) {					
					// Activated first because GetComponentsInChildren skips inactive objects. It
					// is deactivated again once the lookups are done.
					contestantText[c].SetActiveRecursively(true);
					
					Transform[] conts = contestantText[c].GetComponentsInChildren<Transform>();			
		
					foreach(Transform child in conts) {
						// Child names are 1-based: contestant 0 binds "Cont_WeaponAmmo1".
						if (child.name == "Cont_WeaponAmmo" + (c + 1).ToString()) {					
							contestantMob.mob[c].ammoText = child.GetComponent<TextMesh>();
						}
						if (child.name == "Cont_Health" + (c + 1).ToString()) {					
							contestantMob.mob[c].healthText = child.GetComponent<TextMesh>();
						}
						if (child.name == "Cont_WeaponIcon" + (c + 1).ToString()) {					
							contestantMob.mob[c].weaponIcon = child.GetComponent<Renderer>();
						}						
					}
					
					contestantText[c].SetActiveRecursively(false);	
				}
				
				else {
					// Text slots beyond the mob count are destroyed.
					Destroy( contestantText[c] );					
				}
			}
		}
	}
	
	/// <summary>
	/// Each StartCoroutine runs synchronously up to its first yield. So GoLive's first flash starts
	/// before the spawn search begins, and with no intro animation GoLive finishes before it.
	/// </summary>
	public void StartShow() {
		StartCoroutine(GoLive());
		CheckSpawns();
		StartCoroutine(SpawnContestants());	
	}
	
	IEnumerator GoLive() {
		isShowtime = true;
		
		// The intro lasts 3 × showtimeFlashSpeed + 3 × showtimeStaticSpeed; 0.2 and 0.5 give 2.1
		// s. blockingVolume stays active for that whole span.
		if (isShowtimeAnim) {
		
			blockingVolume.SetActiveRecursively(true);
			
			// Pitch is set to 1 so the intro sounds play at normal speed whatever it was left at.
			audioSource.pitch = 1.0f;
	
			flash1.SetActiveRecursively(true);
			audioSource.audio.clip = flash1Sound;
			audioSource.audio.Play();
			yield return new WaitForSeconds(showtimeFlashSpeed);
			
			audioSource.audio.clip = staticSound;
			audioSource.audio.Play();			
			staticScreen.SetActiveRecursively(true);
			flash1.SetActiveRecursively(false);
			flash2.SetActiveRecursively(true);
			yield return new WaitForSeconds(showtimeStaticSpeed);
			
			audioSource.audio.clip = flash2Sound;
			audioSource.audio.Play();
			staticScreen.SetActiveRecursively(false);			
			yield return new WaitForSeconds(showtimeFlashSpeed);
			audioSource.audio.clip = staticSound;
			audioSource.audio.Play();
			
			staticScreen.SetActiveRecursively(true);
			flash2.SetActiveRecursively(false);
			flash3.SetActiveRecursively(true);
			yield return new WaitForSeconds(showtimeStaticSpeed);

			audioSource.audio.clip = flash3Sound;
			audioSource.audio.Play();
			staticScreen.SetActiveRecursively(false);			
			yield return new WaitForSeconds(showtimeFlashSpeed);
			audioSource.audio.clip = staticSound;
			audioSource.audio.Play();
			
			staticScreen.SetActiveRecursively(true);
			flash3.SetActiveRecursively(false);
			yield return new WaitForSeconds(showtimeStaticSpeed);
			staticScreen.SetActiveRecursively(false);
			audioSource.audio.Stop();
			
			blockingVolume.SetActiveRecursively(false);
		}
		
		musicSource.clip = showtimeMusic;
		musicSource.Play();
		
		if( showtimeParticle != null ) {
			showtimeParticle.Play();
		}
		
		// The other managers start only after the intro has finished.
		economyManager.StartShow();
		buttonManager.StartShow();
		contestantMob.StartShow();
		miniMapCam.StartShow();
		
		// Puts the camera back where it was in Start.
		mainCam.position = camStartPos;
		camBorder.SetActiveRecursively(true);
		
		// create the first queue event to start zombies moving
		grid.StartShow();
		inputs.StartShow();	
	
		s_gen_saveData.LogEvent("Started Show Time");
		
		// Gates start last, after the grid has created its first queue event.
		foreach(s_AStar_ZombieGate gate in zombieGates) {
			gate.StartShow();
		}	
	}
}
