/*
 * Moves a runner marker from startPos toward endPos as the economy's episode time runs down. The
 * marker eases toward a computed target each frame, or snaps to it while paused.
 */
using UnityEngine;

public class s_gen_managerTimerVisual : MonoBehaviour {
	
	public Transform startPos;
	public Transform endPos;
	public Transform runnerVisual;
	public Transform lerpTarget;
	
	private bool isTimerStarted;
	
	public bool isPauseTimer;
	
	private s_gen_managerEconomy economyManager;
	
	private float i;
	
	private void Awake() {
		economyManager = GameObject.Find("p_gen_managerEconomy").GetComponent<s_gen_managerEconomy>();
		
		lerpTarget.position = startPos.position;
		runnerVisual.position = startPos.position;
	}
	
	private void Update() {
		// For example, with an episode of 300 s and 150 s left, the fraction is 0.5 and the target
		// lies midway between the ends.
		float timeLeftFraction = economyManager.currentTimeF / economyManager.episodeTime;
		lerpTarget.position = Vector3.Lerp(endPos.position, startPos.position, timeLeftFraction);
		
		if (isPauseTimer) {
			runnerVisual.position = lerpTarget.position;
		}
		
		else {
			// Lerping by deltaTime from the current position makes the runner trail its target
			// smoothly instead of jumping.
			runnerVisual.position = Vector3.Lerp(runnerVisual.position, lerpTarget.position, Time.deltaTime);
		}
		
		if (s_gen_managerGame.isShowtime && !isTimerStarted) {
			isTimerStarted = true;
		}
	}
}
