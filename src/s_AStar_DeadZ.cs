/*
 * Each physics step, marks grid nodes near a zombie's node as visible, and clears them when
 * disabled; a zombie flagged as dead plays a varied-pitch death clip on creation.
 */
using UnityEngine;

public class s_AStar_DeadZ : MonoBehaviour {
	
	// Node scan radius
	public int sightRange;

	// Refs 
	public s_AStar_Grid gridBig;
	public s_AStar_Node nodeBig;

	// Audio
	public AudioClip zombieDeath;
	private AudioSource audioSource;
	
	// used for the death sound
	public bool isDeadZombie;
	
	void Awake () {
		if(isDeadZombie){
			audioSource = GetComponent<AudioSource>();
			audioSource.clip = zombieDeath;
			audioSource.pitch = Random.Range(0.85f, 1.15f);
			audioSource.Play();
		}
	}
	
	void FixedUpdate () {
		if(nodeBig != null){
			// Scans a square of 2·sightRange+1 nodes per side around nodeBig and skips indices
			// outside the grid. It then keeps only nodes within sightRange·2.5 world units; for
			// example, sightRange 2 checks 5×5 nodes and marks those within 5 units.
			for (int x = nodeBig.indexX - sightRange; x <= nodeBig.indexX + sightRange; x++){
				for (int y = nodeBig.indexY - sightRange; y <= nodeBig.indexY + sightRange; y++){
					if (x >= 0 && x < (int)gridBig.gridSize.x && y >= 0 && y < (int)gridBig.gridSize.y ){ 
						if (Vector3.Distance(nodeBig.nodePos, gridBig.grid[x,y].nodePos) <= sightRange * 2.5f){
							gridBig.grid[x, y].isVisableByZombie = true;
						}
					}
				}
			}
		}
	}
	
	void OnDisable () {	
		// Repeats the same scan to clear the flags, centred on nodeBig as it is at disable time.
		if(nodeBig != null){
			for (int x = nodeBig.indexX - sightRange; x <= nodeBig.indexX + sightRange; x++){
				for (int y = nodeBig.indexY - sightRange; y <= nodeBig.indexY + sightRange; y++){
					if (x >= 0 && x < (int)gridBig.gridSize.x && y >= 0 && y < (int)gridBig.gridSize.y ){ 
						if (Vector3.Distance(nodeBig.nodePos, gridBig.grid[x,y].nodePos) <= sightRange * 2.5f){
							gridBig.grid[x, y].isVisableByZombie = false;
						}
					}
				}
			}
		}
	}
}
