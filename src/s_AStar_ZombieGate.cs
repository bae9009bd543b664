/*
 * Spawns zombies at a gate into a waiting mob and releases them onto the map when the gate opens.
 * StartShow caches references and waits until the grid has finished checking its nodes, then
 * builds the spawn row and starts a spawn loop that runs every timeTicks seconds. SpawnZombie
 * starts a new mob whenever count is zero and fills it up to zombieMaxCount, with lvlMax capping
 * the total spawned. OpenGate sends that mob to mapTarget, registers it, reports count to the
 * economy manager and resets count. Update triggers OpenGate from the openGate flag and ends the
 * episode once the contestants' mob is empty, unless this is a tutorial gate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class s_AStar_ZombieGate : MonoBehaviour
{
	/// <summary>
	/// Size of the mob still held at the gate. OpenGate sets it back to zero, which makes the next
	/// SpawnZombie build a fresh mob.
	/// </summary>
	public int count;
	public int totalCount;
	/// <summary>
	/// Caps totalCount, so once 30 zombies have spawned in the level, no more are created.
	/// </summary>
	int lvlMax = 30;
	public int zombieMaxCount = 10;
	public float timeTicks = 2;
	/// <summary>
	/// Height added to a node's position so clones appear above the ground.
	/// </summary>
	float groundOffset = 1.5f;

	public s_AStar_Unit zombie;

	public s_AStar_Mob_Control mob;
	public s_AStar_Mob_Control contestants;

	public Transform spawnAreaMin;
	public Transform spawnAreaMax;
	public Transform gateTarget;
	public Transform mapTarget;

	public List<s_AStar_Node> spawnArea = new List<s_AStar_Node>();
	public List<s_AStar_Node> spawnList;

	public s_AStar_Grid gridBig;

	public s_gen_episodeEnd episodeEndScript;

	public bool openGate = false;

	public Transform unitsGroup;
	public Transform gateCollider;

	public TextMesh zombieCountText;

	public Transform gateObj;

	public Vector3 gateStartPos;
	public AudioClip gateFull;
	public AudioClip gateOpen;
	AudioSource gateAudioSource;

	public s_AStar_DeadZ deadzombie;

	public ParticleSystem plus8Visual;
	public ParticleSystem plus2Visual;
	public ParticleSystem billPlus4Visual;
	public ParticleSystem billPlus16Visual;

	//economy manager
	private GameObject economyManager;
	private s_gen_managerEconomy economyManagerScript;

	//Tute gate and lvl 1 contestant death
	public bool isTuteGate = false;
	public bool isTute1or2 = false;
	public bool isTuteGateOpened = false;
	public bool isContestantDead = false;

	bool isGateOpening;
	
	public TextMesh gateCountText;
	bool hasStartedEnd;

	/// <summary>
	/// Must run first: OpenGateAnim needs gateAudioSource, and the end-of-episode branch in Update
	/// needs economyManagerScript.
	/// </summary>
	public void StartShow()
	{

		gateStartPos = gateObj.transform.position;

		economyManager = GameObject.Find("p_gen_managerEconomy");
		economyManagerScript = economyManager.GetComponent<s_gen_managerEconomy>();

		gateAudioSource = GetComponentInChildren<AudioSource>();

		StartCoroutine(WaitForGrid());
	}
	IEnumerator WaitForGrid()
	{
		// SetGateSettings reads gridBig through GetNode and grid, so it waits until the grid
		// reports nodesChecked.
		while (!gridBig.nodesChecked)
		{
			yield return null;
		}

		SetGateSettings();

		StartCoroutine(StartCounter());
		StartCoroutine(CheckGateCount());
	}

	IEnumerator StartCounter()
	{
		if (spawnArea.Count < zombieMaxCount)
		{
		}

		if (zombieMaxCount <= 0)
		{
			Debug.LogError ("Max Count of Zombies is not set!");
		}

		while (true)
		{
			SpawnZombie();
			yield return new WaitForSeconds(timeTicks);
		}
	}

	void SpawnZombie()
	{
		// A new mob container is made only when the gate holds no zombies. spawnList is a fresh
		// copy of spawnArea for each mob.
		if (count == 0 && totalCount < lvlMax)
		{
			GameObject newMob = new GameObject("Mob");
			mob = newMob.AddComponent<s_AStar_Mob_Control>();

			mob.gridBig = gridBig;
			mob.moveTarget = gateTarget;
			mob.target = gateTarget;
			mob.zombieGate = this;
			mob.contestants = contestants;
			mob.mob = new List<s_AStar_Unit>();
			mob.transform.parent = transform;

			spawnList = new List<s_AStar_Node>();
			spawnList.AddRange(spawnArea);

			mob.deadzombie = deadzombie;

			mob.plus8Visual = plus8Visual;
			mob.plus2Visual = plus2Visual;
			mob.plus4BillVisual = billPlus4Visual;
			mob.plus16BillVisual = billPlus16Visual;

			if (isTute1or2)
			{
				mob.isTute1or2Cont = true;
			}
		}

		// With zombieMaxCount 10, ten ticks fill the mob, and later ticks add nothing until
		// OpenGate resets count.
		if (count < zombieMaxCount && count >= 0 && totalCount < lvlMax)
		{
			int randomIndex = Random.Range(0, spawnList.Count);

			// Nodes are not removed from spawnList after use, so two zombies can be placed on the
			// same node.
			s_AStar_Unit clone = Instantiate(zombie, new Vector3(spawnList[randomIndex].nodePos.x, spawnList[randomIndex].nodePos.y + groundOffset, spawnList[randomIndex].nodePos.z), Quaternion.identity) as s_AStar_Unit;

			mob.mob.Add(clone);
			clone.gridBig = gridBig;
			clone.transform.parent = mob.transform;
			clone.mobControl = mob;
			clone.pathBig = new List<s_AStar_Node>();
			clone.unitState = UnitState.Moving;
			// The starting path is a single node at the gate target, which keeps the zombie
			// waiting at the gate.
			clone.pathBig.Add(gridBig.GetNode(gateTarget.position, true));

			totalCount++;
			count++;
		}

		if (gateCountText != null && mob != null)
		{
			gateCountText.text = mob.mob.Count.ToString();
		}
	}

	IEnumerator CheckGateCount()
	{
		while (true)
		{
			if (mob != null)
			{
				if (mob.mob.Count > 0)
				{
					if (mob.mob.Count == zombieMaxCount)
					{
						yield return new WaitForSeconds(8f);
					}


				}

			}

			yield return null;
		}
	}

	void Update()
	{
		if (openGate)
		{
			openGate = false;
			OpenGate();
		}

		if (s_gen_managerGame.isShowtime == false)
		{
			mapTarget.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mapTarget.gameObject.SetActiveRecursively(true);
		}

		if (zombieCountText != null)
		{
			zombieCountText.text = "Zombies = " + totalCount;
		}

		// Checked every frame. hasStartedEnd makes sure EndEpisode is called just once.
		if (contestants.mob.Count == 0)
		{
			s_gen_saveData.numOfContestantsAlive = 0;

			if (isTuteGate)
			{
				isContestantDead = true;
			}
			else
			{
				if (!hasStartedEnd)
				{
					economyManagerScript.isEconomyRunning = false;

					hasStartedEnd = true;

					episodeEndScript.EndEpisode();				
				}

			}
		}


	}

	void SetGateSettings()
	{
		s_AStar_Node minNode = gridBig.GetNode(spawnAreaMin.position, true);
		s_AStar_Node maxNode = gridBig.GetNode(spawnAreaMax.position, true);

		if (minNode != null && maxNode != null)
		{
			// Takes the nodes from the min X index to the max X index along min's row. Min indexX
			// 3 and max 7 give 5 nodes. If max is below min, the row is empty and an error is
			// logged.
			for (int x = minNode.indexX; x <= maxNode.indexX; x++)
			{
				spawnArea.Add(gridBig.grid[x, minNode.indexY]);
			}
		}
		else
		{
			Debug.LogError("NO MIN/MAX Assigned for GATE");
		}

		if (spawnArea.Count == 0)
		{
			Debug.LogError("NO Spawn Area Assigned for the Gate");
		}



	}

	public void OpenGate()
	{
		// Does nothing until SpawnZombie has created a mob.
		if (mob != null)
		{
			StartCoroutine(OpenGateAnim());

			if (isTuteGate)
			{
				isTuteGateOpened = true;
			}

			// Redirects the held mob from the gate to the map target and gives the zombies the
			// Zombie layer.
			mob.moveTarget = mapTarget;
			mob.target = mapTarget;
			mob.isSpawned = true;
			mob.Initialise();
			mob.transform.parent = unitsGroup;

			foreach (s_AStar_Unit unit in mob.mob)
			{
				unit.gameObject.layer = LayerMask.NameToLayer("Zombie");
			}

			SendMessage("ZombiesLeftTheGate", mob, SendMessageOptions.DontRequireReceiver);
			s_LevelObjectList.ZombieMobs.Add(mob);
			// Clearing mob before count is reset lets the next tick start a new mob.
			mob = null;

			// count is sent before it is reset to zero.
			economyManager.BroadcastMessage("ReleasedZombies", count, SendMessageOptions.DontRequireReceiver);

			string gateDetails = "OpenedGate : " + count + " / " + totalCount + " Zombies in LVL";
			s_gen_saveData.LogEvent(gateDetails);

			count = 0;
			if (gateCountText != null)
			{
				gateCountText.text = "0";
			}

		}
	}

	/// <summary>
	/// The gate rises 6 units in about 0.2 s (rate 5), holds for 2.5 s, then lowers in about 0.33 s
	/// (rate 3). isGateOpening makes calls during a run do nothing.
	/// </summary>
	IEnumerator OpenGateAnim()
	{
		if (!isGateOpening)
		{

			gateAudioSource.pitch = Random.Range(0.8f, 1.2f);
			gateAudioSource.Play();

			isGateOpening = true;
			float progress = 0;
			while (progress < 1)
			{
				progress += Time.deltaTime*5;
				gateObj.position = Vector3.Lerp(gateStartPos, gateStartPos + new Vector3(0, 6, 0), progress);
				yield return null;
			}
			progress = 1 ;
			gateObj.position = gateStartPos + new Vector3(0, 6, 0);

			yield return new WaitForSeconds(2.5f);

			while (progress > 0)
			{
				progress -= Time.deltaTime * 3;
				gateObj.position = Vector3.Lerp(gateStartPos, gateStartPos + new Vector3(0, 6, 0), progress);
				yield return null;
			}
			progress = 0;
			gateObj.position = gateStartPos;
			isGateOpening = false;
		}
	}



}
