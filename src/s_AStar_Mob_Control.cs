/*
 * Steers a group of units as one mob, either as zombies that hunt contestants or as a contestant
 * group that explores and seeks pickups. Initialise needs the grid's node check to be finished. It
 * then starts timed coroutines: every mob moves every half second, zombies check for attacks every
 * second, and contestants re-evaluate their need state every half second. GetNewTarget queues a
 * group path from the first unit to the target on the grid; Update polls that job and starts
 * movement once it completes. MoveMob boxes the mob, picks the first path node outside the box as
 * a lead, and queues a per-unit path to it. Units report deaths back here, which pays rewards,
 * spawns corpses and destroys the controller once its last unit is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * Class : s_AStar_Mob_Control
 *
 * Description : Handles all actions of mobs based on needs or requests from other mobs. If mob is Contestant will handle all behaviours,
 i.e 
        Content -> Wander around level exploring and searching for a zombie mob
        HealthNeed -> Seek out nearest Medkit and collect it
        FirearmsNeed -> Seek out nearest Firearm and collect it
        Defend -> Defend a spotted mob, the current mommand of the mob if defending takes precedence over all other states until they have no target to defend
 * 
 */
public class s_AStar_Mob_Control : MonoBehaviour
{
    [Header("PathFinding")]
    public s_AStar_Grid gridBig;
    /// <summary>
    /// Group path written by the grid's queued mob-path job; GetLeadNode trims its front as the mob
    /// advances, and OnDrawGizmos draws it.
    /// </summary>
    public List<s_AStar_Node> mobPath = new List<s_AStar_Node>();
    [Header("Unit Ref Holder")]
    public List<s_AStar_Unit> mob;
    /// <summary>
    /// On a zombie mob, the contestant controller it hunts; CheckAttack reads its units and writes
    /// its state and attackingMobs.
    /// </summary>
    public s_AStar_Mob_Control contestants;
    /// <summary>
    /// Pending group path job from gridBig.QueMobPath; Update clears it once isComplete, so a
    /// non-null value means a path is still awaited.
    /// </summary>
    public s_AStar_QueMobPath bigPathCalculating;
    public s_AStar_ZombieGate zombieGate;
    private s_AStar_Node oldLead;
    /// <summary>
    /// Set by GetLeadNode: stays true only when every node of mobPath lies inside the mob's
    /// gridMin..gridMax box.
    /// </summary>
    private bool isTargetReached = true;
    [Header("TransformReference")]
    public Transform target;
    public Transform attackTarget;
    public Transform moveTarget;
    public Transform clickTarget;
    /// <summary>
    /// First node of mobPath outside the mob box, or the last node if none is outside; every unit
    /// is pathed toward it.
    /// </summary>
    public s_AStar_Node lead;
    [Header("NodeManagement")]
    private float minX, maxX, minZ, maxZ;
    /// <summary>
    /// Grid nodes at the corners of the movement box and, for contestants, the wider sight box;
    /// used for inclusive or strict index range checks.
    /// </summary>
    private s_AStar_Node gridMin, gridMax, sightMin, sightMax;
    /// <summary>
    /// Applied twice in GetMobBounds, once to the extents and again in the node lookup, so the box
    /// reaches 6 units past the outermost units. For units at x 10 and 14, gridMin is looked up at
    /// x 4 and gridMax at x 20.
    /// </summary>
    private float margin = 3;
    /// <summary>
    /// Added on top of the already widened extents, so the sight box reaches 13 units past the
    /// outermost units.
    /// </summary>
    private float sightMargin = 10;
    public GameObject economyManager;
    public bool isSpawned = false;
    public bool isContestant = false;
    public bool isTute1or2Cont;
    public Vector3 lastContestantDeathPosition;
    [Header("StateGestion")]
    public NeedState state;
    public Vector3 nodePosition;
    public AINode currentNode;
    public AINode closestNode;
    public s_medkits nearestMedkitNode;
    public s_firearms nearestFirearmsNode;
    public s_gen_safehouseZone nearestSafehouseNode;
    public MoveState moveState = MoveState.Idle;
    public bool isTuteContestantMob = false;
    public bool isTuteZombieMob = false;
    public s_ep4_tuteManager tuteManager;
    public GameObject deadContestant;
    public s_AStar_DeadZ deadzombie;
    public ParticleSystem plus8Visual;
    public ParticleSystem plus2Visual;
    public ParticleSystem plus16BillVisual;
    public ParticleSystem plus4BillVisual;
    private s_AStar_Unit lowestHealthContestant;
    private s_AStar_Unit unarmedContestant;
    /// <summary>
    /// Waypoints the contestant mob wanders between, taken from the children of a named scene
    /// object in Start or ReassignPath.
    /// </summary>
    public AINode[] nodesInScene;

    [Header("AttackManagement")]
    public int contestantDamage = 1;
    public float individualAttackRange = 4;
    /// <summary>
    /// Filled by zombie controllers in CheckAttack; CheckState drops entries whose mob is empty or
    /// out of range, and Defend reverts to Content once it is empty.
    /// </summary>
    public List<s_AStar_Mob_Control> attackingMobs = new List<s_AStar_Mob_Control>();
    /// <summary>
    /// Lets the Content branch of CheckState pick the nearest waypoint only on the tick it is
    /// entered; cleared whenever the state is not Content.
    /// </summary>
    private bool isContent = false;
    public s_AStar_Unit closestTarget;

    /// <summary>
    /// Polled in Update: setting it true runs Initialise once and resets it, which gives a way to
    /// retry after the grid is ready.
    /// </summary>
    public bool activate = false;


    /// <summary>
    /// Only contestant mobs load waypoints: tutorial contestants use the tutorial path object and
    /// all others the main path object. Zombie mobs leave nodesInScene unset.
    /// </summary>
    void Start()
    {
        economyManager = GameObject.Find("p_gen_managerEconomy");
        if (isContestant)
        {
            if (isTuteContestantMob)
            {
                nodesInScene = GameObject.Find("_TutePath").GetComponentsInChildren<AINode>();
            }    
            else
            {
				nodesInScene = GameObject.Find("_AlphaPath").GetComponentsInChildren<AINode>();
            }
        }
	}

	/// <summary>
	/// Replaces the waypoint set, then picks the waypoint nearest the first unit and queues a path
	/// to it; the mob must hold at least one unit.
	/// </summary>
	public void ReassignPath(string path)
	{
		nodesInScene = GameObject.Find(path).GetComponentsInChildren<AINode>();
		GetClosestNode();
		GetNewTarget();
	}

	public void StartShow()
	{
		// Marks the mob as spawned so Initialise takes the full branch that binds units and starts
		// the decision loop.
		isSpawned = true;
		Initialise();
	}

	// Called on spawn and init
	// Begins The Grid Loop and Decision Loops of the mob.
	// Calls the GetNewTarget Method
	public void Initialise()
	{
		// Does nothing until the grid has finished checking its nodes; the caller can retry later
		// through activate.
		if (gridBig.nodesChecked)
		{
			if (!isSpawned)
			{
				// Stopping first keeps repeated calls from stacking loops. An unspawned mob only
				// gets movement, with no attack or state loop.
				StopAllCoroutines();
				StartCoroutine(GridLoop());
				GetNewTarget();
			}
			else
			{
				if (mob.Count > 0)
				{
					// Binds each unit back to this controller so it can report deaths through
					// ZombieDied or ContestantDeath.
					foreach (s_AStar_Unit u in mob)
					{
						u.mobControl = this;
					}
				}
				if (isContestant)
				{
					// Contestants need a current waypoint before GetNewTarget, which otherwise has
					// no target to fall back on.
					GetClosestNode();
				}
				StopAllCoroutines();
				StartCoroutine(GridLoop());
				GetNewTarget();
				// Contestants run the need-state loop; every other mob runs the attack scan
				// instead.
				if (isContestant)
				{
					StartCoroutine(StateLoop());
				}
				else
				{
					StartCoroutine(AttackLoop());
				}
			}
		}
	}

	// Methods that are sent from units to parents
	// Displays particle effects and manages player money
	public void ZombieDied(s_AStar_Unit unit)
	{
		// Whether the death happened on a node the camera sees is passed to every receiver under
		// the economy manager.
		bool isShowZomDie = false;
		if (unit != null && unit.nodeBig != null && unit.nodeBig.isVisableByCam)
		{
			isShowZomDie = true;
		}
		economyManager.BroadcastMessage("ZombieDied", isShowZomDie, SendMessageOptions.DontRequireReceiver);
		
		// Corpse is placed 1.8 units below the unit and takes over its node, grid and sight range.
		s_AStar_DeadZ dz = Instantiate(deadzombie, unit.transform.position + new Vector3(0, -1.8f, 0), unit.transform.localRotation) as s_AStar_DeadZ;
		dz.nodeBig = unit.nodeBig;
		dz.gridBig = this.gridBig;
		dz.sightRange = unit.sightRange;

		// Rewards only pay out for camera-visible deaths. A billboard-visible node gives the
		// larger effect and message. Otherwise the smaller one plays, unless this is a tutorial
		// 1/2 mob, in which case nothing is paid.
		if (unit.nodeBig != null && unit.nodeBig.isVisableByCam)
		{
			if (unit.nodeBig.isVisableByBillboard)
			{
				Instantiate(plus4BillVisual, unit.transform.position, Quaternion.identity);
				economyManager.SendMessage("ContKillZombieBB");
			}
			else if(!isTute1or2Cont)
			{
				Instantiate(plus2Visual, unit.transform.position, Quaternion.identity);
				economyManager.SendMessage("ContKillZombie");
			}
		}

		// Only units still listed lower the gate count and are destroyed, so a second report for
		// the same unit changes no counts.
		if (mob.Contains(unit))
		{
			zombieGate.totalCount--;
			unit.nodeBig = null;
			unit.ClearNodes();
			mob.Remove(unit);
			Destroy(unit.gameObject);
		}

		// Once the last unit is gone, a tutorial zombie mob advances the tutorial and the
		// controller removes itself.
		if (mob.Count == 0)
		{
			if (isTuteZombieMob && tuteManager != null)
			{
				tuteManager.Proceed();
			}

			Destroy(this.gameObject);
		}
	}

	public void ContestantDeath(s_AStar_Unit cont)
	{
		// Broadcast happens before the unit is destroyed, so receivers still get a live reference.
		economyManager.BroadcastMessage("ContestantDied",cont, SendMessageOptions.DontRequireReceiver);
		Instantiate(deadContestant, cont.transform.position + new Vector3(0,-1.6f,0), cont.transform.localRotation);
		// Death position is kept on the controller, which lives on while other contestants remain.
		lastContestantDeathPosition = cont.transform.position;
		if (cont.nodeBig != null)
		{
			// The billboard reward needs both billboard and camera visibility; the camera-only
			// reward is skipped for tutorial 1/2 mobs.
			if (cont.nodeBig.isVisableByBillboard && cont.nodeBig.isVisableByCam)
			{
				Instantiate(plus16BillVisual, cont.transform.position, Quaternion.identity);
				economyManager.SendMessage("ZomKillContBB");
			}
			else if (cont.nodeBig.isVisableByCam && !isTute1or2Cont)
			{
				Instantiate(plus8Visual, cont.transform.position, Quaternion.identity);
				economyManager.SendMessage("ZomKillCont");
			}
		}
		mob.Remove(cont);
		Destroy(cont.gameObject);
		// Controller destroys itself with its last contestant, which also stops its coroutines.
		if (mob.Count == 0)
		{
			Destroy(this.gameObject);
		}
	}

	// Update is called once per frame
	void Update()
    {
		if (activate)
		{
			activate = false;
			// Runs Initialise from the main thread on request; the flag is cleared first so it
			// fires only once.
			Initialise();
		}
		// When the pending group path is done, movement starts right away instead of waiting for
		// the next GridLoop tick, and the job reference is dropped.
		if (bigPathCalculating != null && bigPathCalculating.isComplete)
		{
			// Path is Complete
			MobPathCalculated();
			bigPathCalculating = null;
		}

    }

	// Loop to control movement of mobs
	IEnumerator GridLoop()
	{
		// Runs until StopAllCoroutines or destruction; each tick re-boxes the mob and repaths its
		// units toward the lead node.
		while (true)
		{
			MoveMob();
			yield return new WaitForSeconds(0.5f);
		}
	}
	// Loop to check if a contestant group is in range
	IEnumerator AttackLoop()
	{
		// Once a second, looks for contestants inside this zombie mob's box.
		while (true)
		{
			CheckAttack();
			yield return new WaitForSeconds(1f);
		}
	}
	// Loop executed fro contestant mobs to determine thier actions
	IEnumerator StateLoop()
	{
		// Every half second, the contestant mob re-evaluates its needs and target.
		while (true)
		{
			CheckState();
			yield return new WaitForSeconds(0.5f);
		}
	}

	// Called to determine mobs new target destination and to queue path to it
	public void GetNewTarget()
    {
        // An empty mob queues nothing. An existing target is always kept; only a null target falls
        // back to moveTarget for zombies or to the current waypoint for contestants.
        if (mob != null && mob.Count > 0)
        {
            if (!isContestant)
            {
                if (target != null)
                {

                }
                else
                {
                    target = moveTarget;
                    float threshold = 0;
                    foreach (s_AStar_Unit u in mob)
                    {
                        // The chance of playing the move visual shrinks per unit: thresholds run
                        // 0, 0.25, 0.5, 0.75, 1.0, so the first unit nearly always plays it and
                        // the fifth and later never do, since the roll cannot exceed 1.
                        float roll = Random.Range(0.0f, 1.0f);
                        if (roll > threshold)
                        {
                            u.RunMoveVisual();
                        }
                        threshold += 0.25f;
                    }
                }
            }
            else if (isContestant)
            {
                if (target != null)
                {

                }
                else if (currentNode != null)
                {
                    target = currentNode.transform;
                }
                else
                {
                    // With no waypoint, a contestant queues no path this call.
                    print("NoCurrent Node");
                    return;
                }
            }
            // Refreshes every unit's grid node, so mob[0].nodeBig below is current.
            GetMobBounds();
            // check if this mobpath is in the que, remove it to send it to front
            if (bigPathCalculating != null && bigPathCalculating.isInQue && gridBig.mobPathQue.Count > 0)
            {
                // Path in big queue remove to send to front
                int pos = gridBig.mobPathQue.IndexOf(bigPathCalculating);
                // A job that is still waiting and not at the front is taken out of the queue
                // before a new one is queued, so the mob holds only one waiting entry.
                if (pos != 0)
                {
                    gridBig.mobPathQue.RemoveAt(pos);
                }

            }
            // The new job fills mobPath from the first unit's node to the target's node; its
            // handle replaces bigPathCalculating for Update to poll.
            bigPathCalculating = gridBig.QueMobPath(mobPath, mob[0].nodeBig, gridBig.GetNode(target.position, true));
        }

    }

	#region Node tracking

	// Method to check what positions the mob currently occupies
	// used to generate a group node to calculate path from
	private void GetMobBounds()
    {
        // Builds the x/z extents over all units while reassigning each unit's grid and current
        // node as a side effect.
        if (mob.Count > 0)
        {
            if (mob[0] != null)
            {
                minX = mob[0].transform.position.x;
                maxX = mob[0].transform.position.x;
                minZ = mob[0].transform.position.z;
                maxZ = mob[0].transform.position.z;
                foreach (s_AStar_Unit u in mob)
                {
                    {
                        if (u.gridBig == null && gridBig != null)
                        {
                            u.gridBig = gridBig;
                        }
                        u.nodeBig = gridBig.GetNode(u.transform.position, true);
                        if (u.transform.position.x < minX)
                        {
                            minX = u.transform.position.x;
                        }
                        if (u.transform.position.x > maxX)
                        {
                            maxX = u.transform.position.x;
                        }
                        if (u.transform.position.z < minZ)
                        {
                            minZ = u.transform.position.z;
                        }
                        if (u.transform.position.z > maxZ)
                        {
                            maxZ = u.transform.position.z;
                        }
                    }
                }
                // First widening of the extents; the node lookups below widen again by margin or
                // sightMargin.
                minX -= margin;
                minZ -= margin;
                maxX += margin;
                maxZ += margin;
                gridMin = gridBig.GetNode(new Vector3(minX - margin, 0, minZ - margin), false);
                gridMax = gridBig.GetNode(new Vector3(maxX + margin, 0, maxZ + margin), false);
                if (isContestant)
                {
                    sightMin = gridBig.GetNode(new Vector3(minX - sightMargin, 0, minZ - sightMargin), false);
                    sightMax = gridBig.GetNode(new Vector3(maxX + sightMargin, 0, maxZ + sightMargin), false);
                    // Only contestants compute a sight box and mark pickups inside it as seen.
                    CheckSeen();
                }
            }
        }
    }

	// Check all the n=nodes to see if the occoiy an area that this contestant can see
	// Needs to expand with more object types if there are ever more than medkits and firearms
	private void CheckSeen()
    {
        // Checks are strict, so pickups on the sight box's edge nodes are not marked. The flag is
        // only ever set here, never cleared, so a pickup once seen stays seen. Grid indexY follows
        // world z.
        if (s_LevelObjectList.medkits.Count > 0)
        {
            foreach (s_medkits m in s_LevelObjectList.medkits)
            {
                if (!m.isSeenByCon && m.node.indexX > sightMin.indexX && m.node.indexX < sightMax.indexX
                    && m.node.indexY > sightMin.indexY && m.node.indexY < sightMax.indexY)
                {
                    m.isSeenByCon = true;
                }
            }
        }
        if (s_LevelObjectList.firearms.Count > 0)
        {
            foreach (s_firearms f in s_LevelObjectList.firearms)
            {
                if (!f.isSeenByCon && f.node.indexX > sightMin.indexX && f.node.indexX < sightMax.indexX
                    && f.node.indexY > sightMin.indexY && f.node.indexY < sightMax.indexY)
                {
                    f.isSeenByCon = true;
                }
            }
        }
    }

	// Get the lead node that's just outside of already calculated path to use in sending a mob path
	private void GetLeadNode()
    {
        // Walks the path from its start and stops at the first node outside the inclusive mob box;
        // if none is outside, lead ends as the last node and the target counts as reached.
        if (mobPath != null)
        {
            if (lead != null)
            {
                oldLead = lead;
            }
            isTargetReached = true;
            for (int i = 0; i < mobPath.Count; i++)
            {

                s_AStar_Node node = mobPath[i];
                lead = node;
                {
                    if (node.indexX < gridMin.indexX || node.indexX > gridMax.indexX || node.indexY < gridMin.indexY || node.indexY > gridMax.indexY) //If node is outside grid of mob
                    {
                        isTargetReached = false; // Target not reached
                        break;
                    }
                }
            }

            // Drops the front node when the lead moved, keeping at least one. For path [A,B,C,D]
            // with A and B inside and the lead moving from B to C, A is removed, leaving [B,C,D].
            if (lead != oldLead && mobPath.Count > 1)
            {
                mobPath.RemoveAt(0);
            }
        }
    }

	// Called to start moving a mob after thier path has been calculated
	public void MobPathCalculated()
    {
        // Starts movement straight after the group path arrives; an empty result leaves the mob
        // where it is.
        if (mobPath.Count > 0)
        {
            MoveMob();
        }
    }

	// Called when the mobs Automoving To a pickup target is done
	private void TargetReached()
    {
        // Only acts in the two pickup states with a found pickup; Content and Defend make no
        // pickup here, since waypoint progress happens in CheckState.
        if (state == NeedState.FirearmsNeed && nearestFirearmsNode != null)
        {
            CollectFirearms();
        }
        if (state == NeedState.HealthNeed && nearestMedkitNode != null)
        {
            CollectHealth();
        }
    }

	// Finds the closest mob to a firearms pickup and orders that mob to retrieve it
	private void CollectFirearms()
    {
        // Among units below max ammo, picks the one nearest the mob target; units 10000 or more
        // away are never chosen. Every unit is set Moving either way.
        s_AStar_Unit closestMob = null;
        float closestDist = 10000;
        foreach (s_AStar_Unit u in mob)
        {
            u.unitState = UnitState.Moving;

            // Find closestUnit to target
            float tempDist = Vector3.Distance(u.transform.position, target.position);
            if (tempDist < closestDist && u.ammo < u.maxAmmo)
            {
                closestDist = tempDist;
                closestMob = u;
            }
        }
        if (closestMob != null)
        {
            // queue path for closest mob
            // Check to make sure mob is not queueing more than once
            if (closestMob.bigPathCalculating.isInQue && gridBig.PathQue.Count > 0)
            {
                // Path in small queue remove to send to front
                int pos = gridBig.PathQue.IndexOf(closestMob.bigPathCalculating);
                if (pos != 0) // If its int pos not already at 0
                {
                    gridBig.PathQue.RemoveAt(pos);
                }
            }
            // Only the chosen unit gets the weapon goal and its own path to the firearm's node.
            closestMob.pickupTarget = target;
            closestMob.unitGoal = Goal.GetWeapon;
            gridBig.QuePath(closestMob.pathBig, closestMob.nodeBig, gridBig.GetNode(nearestFirearmsNode.transform.position, true), closestMob, true);
        }
    }

	// Finds the closest mob to a medkit pickup and orders that mob to collect it
	private void CollectHealth()
    {
        // Refreshes lowestHealthContestant first; that unit is sent to the medkit and the rest
        // just keep moving.
        CheckMobHealth();
        foreach (s_AStar_Unit u in mob)
        {
            if (u == lowestHealthContestant)
            {
                // queue path to target
                if (u.bigPathCalculating.isInQue && gridBig.PathQue.Count > 0)
                {
                    // Path in small queue remove to send to front
                    int pos = gridBig.PathQue.IndexOf(u.bigPathCalculating);
                    if (pos != 0) // If its int pos not already at 0
                    {
                        gridBig.PathQue.RemoveAt(pos);
                    }
                }
                u.pickupTarget = target;
                u.unitGoal = Goal.GetHealth;
                gridBig.QuePath(u.pathBig, u.nodeBig, gridBig.GetNode(nearestMedkitNode.transform.position, true), u, true);
            }
            else
            {
                u.unitState = UnitState.Moving;
            }
        }
    }

    // Check thehealth of units in the contestant group and finds the one with the lowest amount of health
    public void CheckMobHealth()
    {
        // Starting at 500 means units with 500 or more health are never picked; ties keep the
        // earlier unit. The field is not reset, so if no unit is below 500 the previous choice
        // stays.
        float lowest = 500;
        foreach (s_AStar_Unit u in mob)
        {
            if (u.health < lowest)
            {
                lowest = u.health;
                lowestHealthContestant = u;
            }
        }
    }

	// Determines if the mob has reached its nove target or if it moves on the path it is carrying
	private void MoveMob()
    {
        // No group path means no movement this tick. Otherwise the bounds must be rebuilt before
        // GetLeadNode, which tests the path against them.
        if (mobPath.Count > 0)
        {
            GetMobBounds();
            GetLeadNode();
            if (isTargetReached)
            {
                // Every path node lies inside the mob box, so the pickup step runs instead of
                // moving toward a lead.
                TargetReached();
            }
            else
            {
                foreach (s_AStar_Unit u in mob)
                {
                    // check if this mobpath is in the que, remove it to send it to front
                    if (u.bigPathCalculating != null && u.bigPathCalculating.isInQue && gridBig.PathQue.Count > 0 && gridBig.PathQue.Contains(u.bigPathCalculating))
                    {
                        // Path in big queue remove to send to front
                        int pos = gridBig.PathQue.IndexOf(u.bigPathCalculating);
                        if (pos != 0)
                        {
                            gridBig.PathQue.RemoveAt(pos);
                        }

                    }
                    // The final QuePath argument is the only difference between contestant and
                    // zombie unit paths.
                    if(isContestant) //Contestants slow down in caves so give them a way out regardless of caverating...
                    {
                        gridBig.QuePath(u.pathBig, u.nodeBig, gridBig.GetNode(lead.nodePos, true), u, true);
                    }
                    else
                    {
                        gridBig.QuePath(u.pathBig, u.nodeBig, gridBig.GetNode(lead.nodePos, true), u, false);
                    }
                    // Units are set Moving after their new path is queued, even though the path
                    // itself is still pending.
                    u.unitState = UnitState.Moving;
                }

            }
        }
    }

	// Checks to see if there are contestants in range of an attack, if so anounce to all mobs that are not already attacking that they hace a target
	private void CheckAttack()
    {
        // For each contestant unit whose node lies inside this zombie mob's inclusive box, the
        // zombies spot it, push the contestant mob into Defend, register as an attacker, retarget
        // the group, and let units within individualAttackRange attack.
        if (contestants != null)
        {
            if (contestants.mob.Count > 0)
            {
                for (int i = 0; i < contestants.mob.Count; i++)
                {
                    if (contestants.mob[i] != null)
                    {
                        if (contestants.mob[i].nodeBig != null)
                        {
                            if (contestants.mob[i].nodeBig.indexX >= gridMin.indexX && contestants.mob[i].nodeBig.indexX <= gridMax.indexX && contestants.mob[i].nodeBig.indexY >= gridMin.indexY && contestants.mob[i].nodeBig.indexY <= gridMax.indexY)
                            {
                                // Spotted visual chance per unit: thresholds 0, 0.5, 1.0, so the
                                // first unit nearly always plays it, the second about half the
                                // time, and later units never.
                                float threshold = 0;
                                foreach (s_AStar_Unit u in mob)
                                {
                                    float roll = Random.Range(0.0f, 1.0f);
                                    if (roll > threshold)
                                    {
                                        u.RunSpottedVisual();
                                    }
                                    threshold += 0.5f;
                                }
                                contestants.state = NeedState.Defend;
                                if (!contestants.attackingMobs.Contains(this))
                                {
                                    contestants.attackingMobs.Add(this);
                                }
                                s_gen_saveData.LogEvent("Zombie Mob Attacked : MobSize = " + mob.Count + "");
                                attackTarget = contestants.mob[i].transform;
                                target = attackTarget;
                                GetNewTarget();
                                for (int j = 0; j < mob.Count; j++)
                                {
                                    // Rechecks the contestant entry each pass before reading its
                                    // position.
                                    if (mob[j] != null && contestants != null && contestants.mob.Count > i && contestants.mob.Count > 0 && contestants.mob[i] != null)
                                    {
                                        float dist = Vector3.Distance(mob[j].transform.position, contestants.mob[i].transform.position);
                                        if (dist <= individualAttackRange)
                                        {
                                            mob[j].attackTarget = contestants.mob[i].transform;
                                            mob[j].Attack(contestants.mob[i]);
                                        }
                                    }
                                }
                            }
                            else if (attackTarget == contestants.mob[i].transform)
                            {
                                attackTarget = null;
                                target = null;
                            }
                        }
                    }
                    else
                    {
                        // Null entries are pruned in place; stepping i back keeps the following
                        // entry from being skipped.
                        contestants.mob.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        // Each contestant found in range overwrites attackTarget, so the last one in the list is
        // chased here.
        if (attackTarget != null)
        {
            target = attackTarget;
            GetNewTarget();
        }
    }

	// This is the contestant state gestion
	// Determines what acion to take based on the current state of the mob
	// States :
						//Content - go around level in pre determiend path
						//FirearmsNeed - Look for firearm and collect it
						//HealthNeed - Look for Medkit and collect it
						//Defend - Target for zombie is in close attack range, head in direction of target as a mob
	//Gets next target for movement on mob until needs are filled
	private void CheckState()
    {
        // FirearmsNeed needs some unit below max ammo, no unit already collecting, and at least
        // one firearm already seen.
        if (s_LevelObjectList.firearms.Count > 0)
        {
            bool doesntHaveWep = false;
            bool alreadyCollectWep = false;
            foreach (s_AStar_Unit u in mob)
            {
                if (u.ammo < u.maxAmmo)
                {
                    doesntHaveWep = true;
                }
                if (u.isCollectingWeapon)
                {
                    alreadyCollectWep = true;
                }
            }
            if (doesntHaveWep && !alreadyCollectWep)
            {
                foreach (s_firearms f in s_LevelObjectList.firearms)
                {
                    if (f.isSeenByCon)
                    {
                        state = NeedState.FirearmsNeed;
                    }
                }
            }
        }
        // HealthNeed needs some unit below 10 health and a seen medkit. It runs after the firearm
        // check, so it overrides FirearmsNeed. Neither check sets the state back.
        if (s_LevelObjectList.medkits.Count > 0)
        {
            bool lowHealth = false;
            foreach (s_AStar_Unit u in mob)
            {
                if (u.health < 10)
                {
                    lowHealth = true;
                }
            }
            if (lowHealth)
            {
                foreach (s_medkits m in s_LevelObjectList.medkits)
                {
                    if (m.isSeenByCon)
                    {
                        state = NeedState.HealthNeed;
                    }
                }
            }
        }

        // Prunes attackers and picks defend targets. closestDist is shared across all attacking
        // mobs, so closestTarget ends as the nearest zombie overall. A unit's defendTarget changes
        // only when a pair sets a new overall minimum within that unit's attackRange.
        if (attackingMobs.Count > 0)
        {
            float closestDist = 999999;
            for (int j = 0; j < attackingMobs.Count; j++)
            {
                bool inRange = false;
                if (attackingMobs[j].mob.Count == 0)
                {
                    // Empty zombie mobs are removed; stepping j back keeps the next one from being
                    // skipped.
                    attackingMobs.RemoveAt(j);
                    j--;
                }
                else
                {
                    // Check if target still in range of this contestant
                    for (int i = 0; i < mob.Count; i++)
                    {
                        if (mob[i] != null)
                        {
                            for (int k = 0; k < attackingMobs[j].mob.Count; k++)
                            {
                                if (attackingMobs[j].mob[k] != null)
                                {
                                    float dist = Vector3.Distance(attackingMobs[j].mob[k].transform.position, mob[i].transform.position);
                                    if (dist < closestDist)
                                    {
                                        closestDist = dist;
                                        closestTarget = attackingMobs[j].mob[k];

                                        if (dist < mob[i].attackRange)
                                        {
                                            mob[i].defendTarget = attackingMobs[j].mob[k];
                                        }
                                    }
                                    if (dist < mob[i].attackRange)
                                    {
                                        inRange = true;
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // An attacker with no unit inside any contestant's attackRange is dropped;
                    // once none remain, Defend falls back to Content.
                    if (!inRange)
                    {
                        attackingMobs.RemoveAt(j);
                        j--;
                    }
                    else
                    {

                    }
                }
            }
        }
        // Acts on the state chosen above; the pickup states are left only by other code.
        switch (state)
        {
            case NeedState.Content:
                // On entering Content, retargets the nearest waypoint once.
                if (!isContent)
                {
                    isContent = true;
                    GetClosestNode();
                    target = currentNode.transform;
                    GetNewTarget();
                }
                s_AStar_Node targetNode = gridBig.GetNode(target.position, true);
                if (currentNode != null)
                {
                    // Once the waypoint lies inside the mob box, a random successor becomes the
                    // next waypoint; dead ends or missing successor lists fall back to the nearest
                    // waypoint.
                    if (targetNode.indexX >= gridMin.indexX && targetNode.indexX <= gridMax.indexX && targetNode.indexY >= gridMin.indexY && targetNode.indexY <= gridMax.indexY)
                    {
                        if (currentNode.nextNode != null)
                        {
                            if (currentNode.nextNode.Count > 0)
                            {
                                currentNode = currentNode.nextNode[Random.Range(0, currentNode.nextNode.Count)];
                                if (currentNode != null)
                                {
                                    target = currentNode.transform;
                                }
                                GetNewTarget();
                            }
                            else
                            {
                                GetClosestNode();
                                target = currentNode.transform;
                                GetNewTarget();
                            }
                        }
                        else
                        {
                            GetClosestNode();
                            target = currentNode.transform;
                            GetNewTarget();
                        }
                    }
                    else
                    {
                        // Waypoint not yet reached: keep heading for it.
                        target = currentNode.transform;
                        GetNewTarget();
                    }
                }
                break;
            case NeedState.HealthNeed:
                if (s_LevelObjectList.medkits.Count > 0)
                {
                    // Only medkits already seen are candidates.
                    GetNearestMedkit();
                }
                target = nearestMedkitNode.transform;
                GetNewTarget();
                break;
            case NeedState.FirearmsNeed:
                if (s_LevelObjectList.firearms.Count > 0)
                {
                    // Every listed firearm is a candidate, seen or not.
                    GetNearestFirearm();
                }
				target = nearestFirearmsNode.transform;
				GetNewTarget();
                break;
            case NeedState.Defend:
                // Nothing to do while attackers remain; their units and defendTarget drive the
                // fighting.
                if (attackingMobs != null)
                {
                    if (attackingMobs.Count > 0)
                    {
                        //logics are in refreshing defend targets and in attack and we should jsut nee dto follow what we are given
                    }
                    else
                    {
                        state = NeedState.Content;
                    }
                }
                else
                {
                    state = NeedState.Content;
                }
                break;
        }
        // Requeues the group path on every tick, whatever the state.
        GetNewTarget();
        // Leaving Content clears the flag, so re-entering it picks the nearest waypoint again.
        if (state != NeedState.Content)
        {
            isContent = false;
        }
    }

	// Finds the closest exploration node to mov to on content level
	public void GetClosestNode()
    {
        // Finds the waypoint nearest the first unit. If a node within 5 units has successors, a
        // random successor is chosen so the mob does not target the spot it stands on; a later,
        // closer node can still replace it. With no node found, currentNode is kept.
        float closestDistance = 100000;
        closestNode = null;
        foreach (AINode n in nodesInScene)
        {
            if (n != null)
            {
                float tempDist = Vector3.Distance(n.transform.position, mob[0].transform.position);
                if (tempDist < closestDistance)
                {
                    closestDistance = tempDist;
                    closestNode = n;
                    if (closestDistance < 5 && n.nextNode.Count > 0)
                    {
                        closestNode = n.nextNode[Random.Range(0, n.nextNode.Count)];
                    }
                }
            }
        }
        if (closestNode != null)
        {
            currentNode = closestNode;
        }
    }

	// Gets closest medkit node that has been spotted by gameobject proximity
	private void GetNearestMedkit()
    {
        // Nearest seen medkit to the first unit; stays null when none has been seen.
        float closestDistance = 100000;
        nearestMedkitNode = null;
        if (s_LevelObjectList.medkits.Count > 0)
        {
            foreach (s_medkits m in s_LevelObjectList.medkits)
            {
                if (m.isSeenByCon)
                {
                    float tempDist = Vector3.Distance(m.transform.position, mob[0].transform.position);
                    if (tempDist < closestDistance)
                    {
                        closestDistance = tempDist;
                        nearestMedkitNode = m;
                    }
                }
            }
        }
        if (nearestMedkitNode == null)
        {
            print("No medkits seen");
        }
    }

	// Gets closest firearm pickup to mob pickups
	private void GetNearestFirearm()
    {
        // Nearest firearm to the first unit, checked without regard to isSeenByCon.
        float closestDistance = 100000;
        nearestFirearmsNode = null;
        foreach (s_firearms f in s_LevelObjectList.firearms)
        {
            float tempDist = Vector3.Distance(f.transform.position, mob[0].transform.position);
            if (tempDist < closestDistance)
            {
                closestDistance = tempDist;
                nearestFirearmsNode = f;
            }
        }
    }

	// Gets closest safehouse to the mob
	private void GetNearestSafehouse()
    {
        // Nearest safehouse to the first unit, from the shared level object list.
        float closestDistance = 100000;
        nearestSafehouseNode = null;
        foreach (s_gen_safehouseZone s in s_LevelObjectList.safehouses)
        {
            float tempDist = Vector3.Distance(s.transform.position, mob[0].transform.position);
            if (tempDist < closestDistance)
            {
                closestDistance = tempDist;
                nearestSafehouseNode = s;
            }
        }
    }

	#endregion

	#region Debug 

	/// <summary>
	/// Editor view: the group path in cyan, unit paths in green, a sphere at the lead node, and the
	/// movement and sight boxes.
	/// </summary>
	void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        if (mobPath.Count > 0)
        {
            for (int i = 0; i < mobPath.Count - 1; i++)
            {
                Gizmos.DrawLine(mobPath[i].nodePos, mobPath[i + 1].nodePos);
            }
        }
        if (mob != null&& mob.Count > 0)
        {
            for (int i = 0; i < mob.Count; i++ )
            { Gizmos.color = Color.green;
                if (mob[i].pathBig.Count > 0)
                {
                    for (int j = 0; j < mob[i].pathBig.Count - 1; j++)
                    {
                        Gizmos.DrawLine(mob[i].pathBig[j].nodePos, mob[i].pathBig[j + 1].nodePos);
                    }
                }
            }
        }
        if (lead != null)
        {
            // Same colour is reused for the sight box below, tying the lead marker to the sight
            // area visually.
            Gizmos.color = new Color(1, 0.4509804f, 0, 1);
            Gizmos.DrawWireSphere(lead.nodePos, 1);
        }
        if (gridMax != null && gridMin != null)
        {
            Gizmos.color = Color.cyan;
            // The box is drawn from two corner nodes as four lines, all at gridMax's height.
            Gizmos.DrawLine(gridMax.nodePos, new Vector3(gridMax.nodePos.x, gridMax.nodePos.y, gridMin.nodePos.z));
            Gizmos.DrawLine(gridMax.nodePos, new Vector3(gridMin.nodePos.x, gridMax.nodePos.y, gridMax.nodePos.z));
            Gizmos.DrawLine(gridMin.nodePos, new Vector3(gridMax.nodePos.x, gridMax.nodePos.y, gridMin.nodePos.z));
            Gizmos.DrawLine(gridMin.nodePos, new Vector3(gridMin.nodePos.x, gridMax.nodePos.y, gridMax.nodePos.z));
        }
        if (sightMax != null && sightMin != null)
        {
            Gizmos.color = new Color(1, 0.4509804f, 0, 1);
            // Same four-line outline as the movement box, built from the sight corner nodes.
            Gizmos.DrawLine(sightMax.nodePos, new Vector3(sightMax.nodePos.x, sightMax.nodePos.y, sightMin.nodePos.z));
            Gizmos.DrawLine(sightMax.nodePos, new Vector3(sightMin.nodePos.x, sightMax.nodePos.y, sightMax.nodePos.z));
            Gizmos.DrawLine(sightMin.nodePos, new Vector3(sightMax.nodePos.x, sightMax.nodePos.y, sightMin.nodePos.z));
            Gizmos.DrawLine(sightMin.nodePos, new Vector3(sightMin.nodePos.x, sightMax.nodePos.y, sightMax.nodePos.z));
        }
    }

	#endregion
}
