/*
 * Records one episode's statistics and, when EndEpisode runs, turns them into the level's main
 * goal and three side goals in s_gen_saveData, then loads the score scene. Start takes the
 * economy's key-cam and roadblock counts as baselines and clears some saved state of the last
 * episode. While the economy runs, Update tracks peak ratings, time with any contestant on camera,
 * and contestants wounded for 45 seconds in a row. The public methods are counters fed as events
 * happen; a kill counts as shot only if ContestantUsedAmmo came in the same frame before
 * ZombieDied.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class s_gen_episodeEnd : MonoBehaviour {
	
	// the named place of the episode: THE MARKET (episode 4), THE PLAZA (episode 6)
	public Transform namedArea;
	public float namedAreaRadius;
	
	// the episode's record
	public int zombiesKilled;
	public int zombiesKilledOffCam;
	public int zombiesKilledWithBats;
	public int zombiesReleased;
	public int contestantsKilled;
	public float firstDeathTimeLeft;
	public float lastDeathTimeLeft;
	public bool isContKilledOffCam;
	public bool isContKilledInArea;
	public int roundsUsed;
	public int contHits;
	public int contInjuries;
	public int healthPlaced;
	public int weaponsPlaced;
	public float billboardRatings;
	public float peakRatings;
	public float contOnCamTime;
	public bool isContKeptWounded;
	public bool isDawnReached;
	
	private float lastShotTime;
	private int startKeyCams;
	private int startRoadblocks;
	private Dictionary<s_AStar_Unit, float> woundedSince = new Dictionary<s_AStar_Unit, float>();
	
	private s_gen_managerEconomy economy;
	private s_gen_managerGame game;
	
	private void Start() {
		economy = GetComponent<s_gen_managerEconomy>();
		game = FindObjectOfType(typeof(s_gen_managerGame)) as s_gen_managerGame;
		
		// Goals compare the economy's counts at the end with these baselines, so they judge what
		// changed during this episode, not the totals.
		startKeyCams = economy.episodeKeyCams;
		startRoadblocks = economy.episodeRoadblocks;
		
		// a new episode: nothing of the last one carries over
		s_gen_saveData.isGameEnded = false;
		s_gen_saveData.fillCamsUsed = 0;
		s_LevelObjectList.Clear();
	}
	
	private void Update() {
		if (economy.isEconomyRunning) {
			if (s_gen_managerEconomy.currentRatings > peakRatings) {
				peakRatings = s_gen_managerEconomy.currentRatings;
			}
			
			bool isContOnCam = false;
			foreach (s_AStar_Unit cont in game.contestantMob.mob) {
				if (cont.nodeBig != null && cont.nodeBig.isVisableByCam) {
					isContOnCam = true;
				}
				
				// A contestant's wound time is stored the first frame it is seen wounded, and any
				// frame without the wound removes it, so the 45 seconds must be unbroken. Example:
				// wounded at 10 s, the flag is set from 55 s on and stays set after healing.
				if (!cont.isWounded) {
					woundedSince.Remove(cont);
				}
				else if (!woundedSince.ContainsKey(cont)) {
					woundedSince.Add(cont, Time.time);
				}
				else if (Time.time - woundedSince[cont] >= 45.0f) {
					isContKeptWounded = true;
				}
			}
			
			if (isContOnCam) {
				contOnCamTime += Time.deltaTime;
			}
		}
	}
	
	public void ZombieDied(bool isOnCam) {
		zombiesKilled++;
		
		if (!isOnCam) {
			zombiesKilledOffCam++;
		}
		
		// a contestant with ammo fires a round just before the blow lands: no round, a bat
		if (Time.time != lastShotTime) {
			// Time.time is the same throughout one frame, so only a shot in the kill's own frame
			// keeps this from counting.
			zombiesKilledWithBats++;
		}
	}
	
	public void ContestantUsedAmmo() {
		roundsUsed++;
		lastShotTime = Time.time;
	}
	
	public void ContestantDied(s_AStar_Unit cont) {
		if (contestantsKilled == 0) {
			// Both times come from economy.currentTimeF, and the goals below treat them as time
			// left, so the first death holds the larger value.
			firstDeathTimeLeft = economy.currentTimeF;
		}
		lastDeathTimeLeft = economy.currentTimeF;
		contestantsKilled++;
		
		// A contestant with no big node counts as off camera.
		if (cont.nodeBig == null || !cont.nodeBig.isVisableByCam) {
			isContKilledOffCam = true;
		}
		
		// Without a named area this flag never sets, so goals that need it fail.
		if (namedArea != null && Vector3.Distance(cont.transform.position, namedArea.position) <= namedAreaRadius) {
			isContKilledInArea = true;
		}
	}
	
	public void ReleasedZombies(int count) {
		zombiesReleased += count;
	}
	
	public void ContAttacked() {
		contHits++;
	}
	
	public void ContInjured() {
		contInjuries++;
	}
	
	public void PlacedHealth() {
		healthPlaced++;
	}
	
	public void PlacedWeapon() {
		weaponsPlaced++;
	}
	
	public void BillboardGainedRattings(float gain) {
		billboardRatings += gain;
	}
	
	public void ReachedDawn() {
		isDawnReached = true;
	}
	
	public void EndEpisode() {
		// lvlContestantCount adds the contestants counted by ContestantDied to those still in the
		// mob.
		int contestantsAlive = game.contestantMob.mob.Count;
		bool isAllKilled = contestantsAlive == 0;
		
		// Example: build index 4 minus Level_01's 2 gives Lvl.Level_03. Tutorial scenes give
		// values past Level_08 that match no case, so the goals keep whatever s_gen_saveData
		// already held.
		s_gen_saveData.levelPlayed = (Lvl) (Application.loadedLevel - (int) LevelOrder.Level_01);
		s_gen_saveData.lvlContestantCount = contestantsKilled + contestantsAlive;
		s_gen_saveData.numOfContestantsAlive = contestantsAlive;
		
		switch (s_gen_saveData.levelPlayed) {
			case Lvl.Level_01:
				s_gen_saveData.mainGoal = isAllKilled;
				// All dead, with 10 or less on the clock at the last death.
				s_gen_saveData.goal_01 = isAllKilled && lastDeathTimeLeft <= 10.0f;
				// Exactly one key camera used since Start.
				s_gen_saveData.goal_02 = startKeyCams - economy.episodeKeyCams == 1;
				s_gen_saveData.goal_03 = zombiesKilled >= 10;
				break;
				
			case Lvl.Level_02:
				s_gen_saveData.mainGoal = isAllKilled;
				// Example: an episode time of 120 with the first death at 90 left gives 30, within
				// 35.
				s_gen_saveData.goal_01 = contestantsKilled > 0 && economy.episodeTime - firstDeathTimeLeft <= 35.0f;
				s_gen_saveData.goal_02 = s_gen_managerEconomy.currentRatings > 60.0f;
				s_gen_saveData.goal_03 = isContKilledOffCam;
				break;
				
			case Lvl.Level_03:
				s_gen_saveData.mainGoal = peakRatings >= 50.0f;
				s_gen_saveData.goal_01 = roundsUsed >= 30;
				s_gen_saveData.goal_02 = healthPlaced == 0;
				s_gen_saveData.goal_03 = s_gen_saveData.fillCamsUsed == 0;
				break;
				
			case Lvl.Level_04:
				s_gen_saveData.mainGoal = s_gen_managerEconomy.currentBudget >= 20000;
				// Deaths spread over at most 10 seconds: first at 50 left and last at 42 gives 8.
				s_gen_saveData.goal_01 = isAllKilled && firstDeathTimeLeft - lastDeathTimeLeft <= 10.0f;
				s_gen_saveData.goal_02 = isContKilledInArea;
				s_gen_saveData.goal_03 = contHits >= 30;
				break;
				
			case Lvl.Level_05:
				int zombiesAlive = 0;
				foreach (s_AStar_ZombieGate gate in game.zombieGates) {
					zombiesAlive += gate.totalCount;
				}
				
				s_gen_saveData.mainGoal = isDawnReached;
				s_gen_saveData.goal_01 = zombiesAlive > 10;
				s_gen_saveData.goal_02 = contOnCamTime >= 60.0f;
				s_gen_saveData.goal_03 = zombiesKilledWithBats > 30;
				break;
				
			case Lvl.Level_06:
				// the score screen judges the total score itself
				s_gen_saveData.mainGoal = false;
				s_gen_saveData.goal_01 = isContKilledInArea;
				s_gen_saveData.goal_02 = weaponsPlaced == 0;
				// True only if episodeRoadblocks still equals its Start value; s_Roadblock.Undo is
				// one place that raises it.
				s_gen_saveData.goal_03 = economy.episodeRoadblocks == startRoadblocks;
				break;
				
			case Lvl.Level_07:
				s_gen_saveData.mainGoal = isAllKilled;
				s_gen_saveData.goal_01 = contInjuries >= 5;
				s_gen_saveData.goal_02 = zombiesReleased <= 40;
				s_gen_saveData.goal_03 = zombiesKilledOffCam >= 15;
				break;
				
			case Lvl.Level_08:
				s_gen_saveData.mainGoal = peakRatings >= 90.0f;
				s_gen_saveData.goal_01 = billboardRatings >= 40.0f;
				s_gen_saveData.goal_02 = isContKeptWounded;
				// Exactly one contestant alive at the end.
				s_gen_saveData.goal_03 = contestantsAlive == 1;
				break;
		}
		
		Application.LoadLevel((int) LevelOrder.Score);
	}
}
