/*
 * Moves one character, either a contestant or a zombie depending on isContestant, along the node
 * list pathBig by pushing its Rigidbody toward the front node, and treats the last node in that
 * list as the destination. FixedUpdate is the hub: it derives speed from the distance to that
 * destination, refreshes nodeBig from gridBig, and for contestants also updates labels, armed
 * state, defence, pickup collection and hiding, while zombies update the grid cells they can see.
 * Timed actions such as attacks, defence, pickups and fading run as coroutines, each guarded by a
 * bool flag, so the repeated starts from FixedUpdate do nothing while one is still running.
 * TakeDamage is the shared way both sides hurt each other, and events are reported to the economy
 * manager, parent objects and s_gen_saveData through Unity messages and log calls. A separate
 * coroutine samples how far the transform moved every 0.1 seconds to pick the idle or run
 * animation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Action = System.Action;
using Match = System.Text.RegularExpressions.Match;
using Random = UnityEngine.Random;

/// <summary>
/// Needs a Rigidbody on the same object, reached through the component's rigidbody property in
/// FixedUpdate and Move, and an s_gen_managerAnimation somewhere in its children.
/// </summary>
public class s_AStar_Unit : MonoBehaviour
{

    /// <summary>
    /// Used each FixedUpdate to map the world position to nodeBig; if it is null, nodeBig is not
    /// refreshed.
    /// </summary>
    public s_AStar_Grid gridBig;
    public s_AStar_Node nodeBig;
    public s_AStar_Mob_Control mobControl;
    public s_AStar_Que bigPathCalculating;
    /// <summary>
    /// Cell from an earlier physics step; zombies use it to know which sight area to clear, and
    /// contestants use it to spot when they leave a camera-visible cell.
    /// </summary>
    public s_AStar_Node oldNode;

    public bool showGizmos = false;

    /// <summary>
    /// Acts as a floor on speed in FixedUpdate. Start raises it to 3 for zombies, which is above
    /// speedCap, so a zombie with a path always ends up with speed 3, while a contestant stays
    /// between 0.8 and 1.
    /// </summary>
    private float baseSpeed = 0.8f; //!!!ZOMBIE SPEED!!!
    public float speed = 0.05f; //!!!ZOMBIE SPEED MODIFIER!!!
    private float speedCap = 1f; //!!!ZOMBIE MAX SPEED MODIFIER!!!
    /// <summary>
    /// Move is only called while the velocity is below this value, and it starts at 0, so nothing
    /// moves until a non-empty pathBig sets it.
    /// </summary>
    public float currentMaxSpeed = 0f;

    public bool isMoveing = false;

    /// <summary>
    /// A waypoint counts as reached once the unit is within this horizontal distance of it.
    /// </summary>
    float minDist = 1.26f;
    float maxSpeed = 1f;

    private bool isInSafehouse = false;

    public int maxAmmo = 12;
    /// <summary>
    /// Ammo added by each weapon pickup in ContArms.
    /// </summary>
    private int ammoAmount = 3;
    private int zombieDamage = 1;
    /// <summary>
    /// Seconds a zombie stays in its attack after dealing damage before it can attack again.
    /// </summary>
    private float attackCooldown = 1f;

    public bool isContestant = false;
    public bool isArmed = false;
    public TextMesh ammoText;
    /// <summary>
    /// Any value above zero makes the contestant armed on the next physics step.
    /// </summary>
    public int ammo = 0;
    private bool isAttacking = false;
    public Transform pickupTarget; //Contestant target for pickups (Firearms/Medkits)
    public Transform attackTarget;

    /// <summary>
    /// Replaced in Start by contestantHealth or zombieHealth; contestantHealth is also the value a
    /// heal restores and twice the wound threshold.
    /// </summary>
    public int health = 100;
    public int contestantHealth = 100;
    public int zombieHealth = 100;

    /// <summary>
    /// Set the first time health falls to half of contestantHealth or lower, and cleared only by
    /// ContHeals.
    /// </summary>
    public bool isWounded = false;
    public bool isTute1or2Cont;

    public float rotSpeed = 1.5f;
    /// <summary>
    /// Measured in cells: ClearNodes walks a square this many cells each way, then keeps only cells
    /// within sightRange * 2.5 world units.
    /// </summary>
    public int sightRange = 3;
    /// <summary>
    /// Overwritten every physics step for contestants, 10 when armed and 5 when unarmed.
    /// </summary>
    public float attackRange = 5f;
    private float unarmedAttackRange = 5f;
    private float armedAttackRange = 10f;

    //Contestant Pickup/Cure Visuals
    public ParticleSystem plus6Visual;
    public ParticleSystem plus3Visual;
    public ParticleSystem plus12BillVisual;
    public ParticleSystem plus6BillVisual;
    public ParticleSystem ammoPickUpVisual;
    public ParticleSystem healthPickUpVisual;


    /// <summary>
    /// Picked with Random.Range(0, 2), which yields index 0 or 1, so this array needs at least two
    /// entries; zombieMoveVisuals is used the same way.
    /// </summary>
    public ParticleSystem[] contestantsSpottedVisuals;
    public ParticleSystem[] zombieMoveVisuals;
	private s_gen_managerAnimation animationManager;
	/// <summary>
	/// Index 0 is the next waypoint and the last entry is the destination; Move never removes the
	/// last entry.
	/// </summary>
	public List<s_AStar_Node> pathBig = new List<s_AStar_Node>();
    public UnitState unitState = UnitState.Moving;
    public Goal unitGoal = Goal.Defend;

    /// <summary>
    /// Sampled every 0.1 seconds by CheckCurrentAnimation; a move of more than idleRunThreshold
    /// between samples counts as running.
    /// </summary>
    private Vector3 currentPos;
    private Vector3 lastPos;
    public float idleRunThreshold = 0.1f;

    // Melee & Ranged Prop Models
    public GameObject gunModel;
    public GameObject batModel;

    // Prefabs
    public GameObject bloodSpray;

    /// <summary>
    /// Colour of the first child renderer only; DamageFeedback restores every renderer to it.
    /// </summary>
    Color startMat;

    /// <summary>
    /// Once true, CheckCurrentAnimation stops changing the animation, so the death animation is
    /// kept.
    /// </summary>
    private bool isDead = false;
    private bool isRunSpottedVisual = false;


    // SFX
    public AudioClip zombieAttack;
    public AudioClip[] roamingZombieClips;
    public AudioSource contestantMeleeAttack;
    public AudioSource contestantRangedAttack;
    public AudioSource contestantFeedback;
    public AudioSource zombieAudioSource;
    public AudioClip contestantHit;
    public AudioClip contestantInjured;
    public AudioClip firearmsPickup;
    public AudioClip medkitPickup;

    // Gameplay Elements
    public Renderer weaponIcon;
    public TextMesh healthText;
    public s_AStar_Unit defendTarget;

    /// <summary>
    /// Keeps at most one Fade coroutine waiting, although FixedUpdate starts one every step while
    /// the unit is unseen.
    /// </summary>
    bool fading = false;

    /// <summary>
    /// These three flags are held by the matching coroutines and block Move for contestants while
    /// set.
    /// </summary>
    public bool isDefending = false;
    public bool isCollectingHealth = false;
    public bool isCollectingWeapon = false;

    // Use this for initialization
    private void Start()
    {
        // Set for fading
        startMat = GetComponentInChildren<Renderer>().material.color;

        // CheckCurrentAnimation, FixedUpdate and the coroutines all write to this manager, so it
        // must exist in the children.
        animationManager = GetComponentInChildren<s_gen_managerAnimation>();

        // Seeds the first movement sample with the spawn point so the first check does not read a
        // jump from the origin.
        lastPos = transform.position;
        StartCoroutine(CheckCurrentAnimation());

        if (isContestant)
        {
            health = contestantHealth;
        }
        else
        {
            health = zombieHealth;
            // Zombies get a higher speed floor than contestants and a looping ambient sound.
            baseSpeed = 3f;
            StartCoroutine(RoamingZombieSfx());
        }
    }

    IEnumerator CheckCurrentAnimation()
    {
        // Runs for the whole life of the object; the wait at the end sets the sampling interval to
        // 0.1 seconds.
        while (true)
        {
            currentPos = transform.position;

            float dist = Vector3.Distance(lastPos, currentPos);
            lastPos = currentPos;

            // Attack, defence and death animations are set elsewhere, so this loop leaves the
            // animation alone while any of those flags is on.
            if (!isAttacking && !isDefending && !isDead)
            {
                //Moving
                if (dist > idleRunThreshold)
                {
                    if (isContestant)
                    {
                        if (isWounded)
                        {
                            animationManager.currentAnimation = CurrentAnimation.WoundedRun;
                        }
                        else
                        {
                            // A running Pickup animation is not replaced; the collect coroutine
                            // sets Idle when it ends, and the extra frame yield only delays this
                            // pass.
                            if (animationManager.currentAnimation == CurrentAnimation.Pickup)
                            {
                                yield return null;
                            }
                            else
                            {
                                animationManager.currentAnimation = CurrentAnimation.Run;
                            }
                        }
                    }
                    else
                    {
                        animationManager.currentAnimation = CurrentAnimation.Run;
                    }
                }
                else
                {
                    //Standing Still
                    if (animationManager.currentAnimation != CurrentAnimation.Pickup)
                    {
                        animationManager.currentAnimation = CurrentAnimation.Idle;
                    }
                    else
                    {
                        yield return null;
                    }
                }
            }
            // Shows the gun or the bat to match isArmed, which FixedUpdate derives from ammo.
            if (isContestant)
            {
                if (isArmed)
                {
                    gunModel.SetActiveRecursively(true);
                    batModel.SetActiveRecursively(false);
                }
                else
                {
                    gunModel.SetActiveRecursively(false);
                    batModel.SetActiveRecursively(true);
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }


    /// <summary>
    /// Also runs when the object is destroyed, so the health label shows DEAD and a contestant's
    /// death position is logged.
    /// </summary>
    void OnDisable()
    {
        if (healthText != null)
        {
            healthText.text = "DEAD";
        }
        if (isContestant)
        {
            s_gen_saveData.LogEvent("Contestant Died @ " + transform.position.ToString());
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // After the game ends, renderers are switched back on so units hidden by Fade become
        // visible again.
        if (nodeBig != null && s_gen_saveData.isGameEnded)
        {
            foreach (Renderer rend in GetComponentsInChildren<Renderer>())
            {
                rend.enabled = true;
            }
        }
    }

    private void FixedUpdate()
    {
        // Reset every step and set true only when Move actually runs with a path.
        isMoveing = false;
        //---- Big Node "Move Speed" Calcs
        if (pathBig.Count > 0)
        {

            // Speed limit and push both scale with distance to the destination. For a contestant
            // 10 units away, currentMaxSpeed is 4 and speed is 0.2 * 10 * 0.8 = 1.6, capped to 1;
            // at 3 units speed is 0.48, raised to the 0.8 floor.
            currentMaxSpeed = maxSpeed * (Vector3.Distance(transform.position, pathBig[pathBig.Count - 1].nodePos) * 0.4f);
            speed = (Vector3.Distance(transform.position, pathBig[pathBig.Count - 1].nodePos) * 0.2f) * baseSpeed;
            // Pickup goals set both values to 5 before clamping, so a contestant fetching an item
            // gets the capped speed of 1 and a speed limit of 5.
            if (unitGoal == Goal.GetWeapon || unitGoal == Goal.GetHealth)
            {
                currentMaxSpeed = maxSpeed * 5f;
                speed = maxSpeed * 5f;
            }
            if (speed > speedCap)
            {
                speed = speedCap;
            }
            if (speed < baseSpeed)
            {
                speed = baseSpeed;
            }
            //-----
        }

        if (isContestant)
        {
            // UI Icon Display for Ammo
            if (ammoText != null)
            {
                // Labels are rewritten every physics step; maxAmmo appears here as the shown
                // maximum.
                ammoText.text = ammo.ToString() + " / " + maxAmmo.ToString();
            }

            // UI Display Health
            if (healthText != null)
            {
                healthText.text = health.ToString();
            }

            //Check if contestant is armed
            if (ammo > 0)
            {

                if (weaponIcon != null)
                {
                    weaponIcon.material.color = Color.white;
                }

                // Armed state and attack range follow the ammo count on every step.
                isArmed = true;
                attackRange = armedAttackRange;
            }
            else
            {
                if (weaponIcon != null)
                {
                    weaponIcon.material.color = Color.grey;
                }

                isArmed = false;
                attackRange = unarmedAttackRange;
            }


            //If contestant is trying to find a medkit or weapon crate can kill zombies on the way
            if ((unitGoal == Goal.GetHealth || unitGoal == Goal.GetWeapon) && pickupTarget != null)
            {
                // 10000 stands in for no target, so without a defendTarget the pickup always
                // counts as nearer and nothing happens here. With a target, defence starts only
                // when the zombie is at least as close as the pickup, with no attackRange check in
                // this branch.
                float defendDistance = 10000;
                if (defendTarget != null)
                {
                    defendDistance = Vector3.Distance(transform.position, defendTarget.transform.position);
                }
                // Pickup is closer than the zombie, so the contestant keeps heading for it.
                if (Vector3.Distance(transform.position, pickupTarget.position) < defendDistance)
                {
                }
                else
                {
                    if (defendTarget != null)
                    {
                        StartCoroutine(DefenceCycle());
                    }
                }
            }
            else if (defendTarget != null && Vector3.Distance(transform.position, defendTarget.transform.position) < attackRange)
            {

                // The animation is chosen here and again inside DefenceCycle; while isDefending is
                // set, DefenceCycle returns at once and only this choice applies.
                if (isArmed)
                {
                    animationManager.currentAnimation = CurrentAnimation.RangedAttack;
                }
                else
                {
                    animationManager.currentAnimation = CurrentAnimation.MeleeAttack;
                }
                StartCoroutine(DefenceCycle());
            }

            //Forget about the target if its far away
            if (defendTarget != null && Vector3.Distance(transform.position, defendTarget.transform.position) > attackRange)
            {
                // A target out of range is dropped, so it never starts defence through the branch
                // above.
                defendTarget = null;
            }

            //Start Collecting Pickups
            if (pathBig.Count > 0 && nodeBig.indexX == pathBig[pathBig.Count - 1].indexX && nodeBig.indexY == pathBig[pathBig.Count - 1].indexY)
            {
                // The destination is reached when nodeBig has the same grid indexes as the last
                // path node. nodeBig here is still the node found in the previous step, and the
                // collect coroutine is started on each step there, with its flag turning repeats
                // into no-ops.
                switch (unitGoal)
                {
                    case Goal.Defend:
                        {
                            break;
                        }

                    case Goal.GetHealth:
                        {
                            StartCoroutine(CollectHealth());
                            break;
                        }
                    case Goal.GetWeapon:
                        {
                            StartCoroutine(CollectWeapon());
                            break;
                        }
                }

            }

            // Contestants are pushed only while below the speed limit and not busy. A contestant
            // whose mob state is Defend and whose goal is also Defend holds position.
            if (rigidbody.velocity.sqrMagnitude < currentMaxSpeed * currentMaxSpeed && !isDefending && !isCollectingHealth && !isCollectingWeapon)
            {
                if ((mobControl.state != NeedState.Defend || unitGoal != Goal.Defend))
                {
                    Move();
                }
            }

            // Hide Contestants if they're in the dark
            if (nodeBig != null)
            {
                // Seen by the camera or a zombie, or the game is over: show all renderers at once.
                // Otherwise Fade hides them after a delay.
                if (nodeBig.isVisableByCam || nodeBig.isVisableByZombie || s_gen_saveData.isGameEnded)
                {
                    foreach (Renderer rend in GetComponentsInChildren<Renderer>())
                    {
                        rend.enabled = true;
                    }
                }
                else
                {
                    StartCoroutine(Fade());
                }
            }
        }

        if (gridBig != null)
        {
            // Refreshed after the contestant logic above, which therefore works with the previous
            // step's cell.
            nodeBig = gridBig.GetNode(transform.position, true);
        }

        // Zombie
        if (!isContestant)
        {
            if (nodeBig != null)
            {
                // On entering a new cell, ClearNodes moves the zombie's sight area from oldNode to
                // nodeBig. In the first cell oldNode is null, so nothing is marked until the
                // zombie first changes cells.
                if (nodeBig != oldNode)
                {
                    if (oldNode != null)
                    {
                        ClearNodes();
                    }

                    oldNode = nodeBig;
                }
            }

            if (rigidbody.velocity.sqrMagnitude < currentMaxSpeed * currentMaxSpeed && !isAttacking)
            {
                // Zombies are pushed whenever they are below the speed limit and not attacking,
                // with no defence or pickup checks.
                Move();
            }

            // Forced every step, so a zombie's goal is Kill from its first physics step on.
            unitGoal = Goal.Kill;
        }

        //Removing cells from camera
        if (isContestant)
        {
            if (nodeBig != oldNode)
            {
                if (nodeBig != null)
                {
                    // Leaving a camera-visible cell for one that is not reports the new cell to
                    // the grid through ContOnCamera.
                    if (oldNode != null && oldNode.isVisableByCam && !nodeBig.isVisableByCam)
                    {
                        gridBig.ContOnCamera(nodeBig);
                    }
                }
                oldNode = nodeBig;
            }

            // After the block above, oldNode always equals nodeBig, so it is the current cell that
            // is flagged as holding a contestant when walkable.
            if (oldNode != null)
            {
                if (oldNode.isWalkable)
                {
                    oldNode.isContestant = true;
                }
                oldNode = nodeBig;
            }

            //Cloack on corners!
            if (nodeBig != null)
            {

                // Counts the four orthogonal neighbours that lie inside the grid and are valid.
                // With three or four, for example valid cells east, west and north, the current
                // cell loses its contestant flag.
                int indX = nodeBig.indexX + 1;
                int indY = nodeBig.indexY;
                int wallSide = 0;
                if (indX >= 0 && indX < mobControl.gridBig.gridSize.x && indY >= 0 && indY < mobControl.gridBig.gridSize.y)
                {
                    if (mobControl.gridBig.grid[indX, indY].isValid)
                    {
                        wallSide += 1;
                    }
                }

                indX = nodeBig.indexX - 1;
                indY = nodeBig.indexY;
                if (indX >= 0 && indX < mobControl.gridBig.gridSize.x && indY >= 0 && indY < mobControl.gridBig.gridSize.y)
                {
                    if (mobControl.gridBig.grid[indX, indY].isValid)
                    {
                        wallSide += 1;
                    }
                }

                indX = nodeBig.indexX;
                indY = nodeBig.indexY + 1;
                if (indX >= 0 && indX < mobControl.gridBig.gridSize.x && indY >= 0 && indY < mobControl.gridBig.gridSize.y)
                {
                    if (mobControl.gridBig.grid[indX, indY].isValid)
                    {
                        wallSide += 1;
                    }
                }

                indX = nodeBig.indexX;
                indY = nodeBig.indexY - 1;
                if (indX >= 0 && indX < mobControl.gridBig.gridSize.x && indY >= 0 && indY < mobControl.gridBig.gridSize.y)
                {
                    if (mobControl.gridBig.grid[indX, indY].isValid)
                    {
                        wallSide += 1;
                    }
                }

                if (wallSide > 2)
                {
                    nodeBig.isContestant = false;
                }

                // Cells the camera sees are reported to the grid every step, not only on cell
                // changes.
                if (nodeBig.isVisableByCam)
                {
                    gridBig.ContOnCamera(nodeBig);
                }
            }
        }
    }

    /// <summary>
    /// Waits half a second and checks visibility again before hiding, so a brief loss of sight does
    /// not blink the model; FixedUpdate turns renderers back on directly.
    /// </summary>
    IEnumerator Fade()
    {
        if (fading == false)
        {
            fading = true;
            yield return new WaitForSeconds(0.5f);
            if (nodeBig != null)
            {
                if (!nodeBig.isVisableByCam && !nodeBig.isVisableByZombie)
                {
                    foreach (Renderer rend in GetComponentsInChildren<Renderer>())
                    {
                        rend.enabled = false;

                    }
                }
            }
            fading = false;
        }
    }

    /// <summary>
    /// isAttacking blocks overlapping attacks and, while set, stops zombie movement and the
    /// animation loop from overriding MeleeAttack.
    /// </summary>
    public void Attack(s_AStar_Unit target)
    {
        if (isAttacking == false)
        {
            isAttacking = true;
            animationManager.currentAnimation = CurrentAnimation.MeleeAttack;
            StartCoroutine(AttackCycle(target));
        }
    }

    public IEnumerator AttackCycle(s_AStar_Unit target)
    {
        // Damage lands at the start of the cycle; the cooldown follows, and it is still waited out
        // when the target is null.
        if (target != null)
        {
            transform.rotation = Quaternion.LookRotation(Vector3.Normalize(target.transform.position - transform.position));
            mobControl.economyManager.BroadcastMessage("zombieAttacked", SendMessageOptions.DontRequireReceiver);
            zombieAudioSource.clip = zombieAttack;
            zombieAudioSource.pitch = Random.Range(0.8f, 1.2f);
            zombieAudioSource.Play();
            target.TakeDamage(zombieDamage);
        }
        yield return new WaitForSeconds(attackCooldown);
        animationManager.currentAnimation = CurrentAnimation.Idle;
        isAttacking = false;
    }

    /// <summary>
    /// The rotation line reads defendTarget before the later null test; both starts in FixedUpdate
    /// check that it is set.
    /// </summary>
    private IEnumerator DefenceCycle()
    {
        if (isDefending == false)
        {
            isDefending = true;
            //Rotates towards the zombie
            transform.rotation = Quaternion.LookRotation(Vector3.Normalize(defendTarget.transform.position - transform.position));
            if (isArmed)
            {
                contestantRangedAttack.pitch = Random.Range(0.8f, 1.2f);
                contestantRangedAttack.Play();

                animationManager.currentAnimation = CurrentAnimation.RangedAttack;
            }
            else
            {
                contestantMeleeAttack.pitch = Random.Range(0.85f, 1.15f);
                contestantMeleeAttack.Play();

                animationManager.currentAnimation = CurrentAnimation.MeleeAttack;
            }
            s_gen_saveData.LogEvent("Contestant Killed Zombie");

            //ZOMBIE TAKES DAMAGE HERE;
            if (defendTarget != null)
            {
                // A shot uses one ammo and an unarmed hit costs nothing; the damage is
                // mobControl.contestantDamage either way.
                if (ammo > 0)
                {
                    mobControl.economyManager.BroadcastMessage("ContestantUsedAmmo", SendMessageOptions.DontRequireReceiver);
                    ammo--;
                }
                defendTarget.TakeDamage(mobControl.contestantDamage);
            }

            // One hit per second while a target stays in range.
            yield return new WaitForSeconds(1f);
            isDefending = false;
        }
    }

    /// <summary>
    /// Feedback plays at once, and after a one-second wait the heal is applied only if pickupTarget
    /// is still a medkit listed in s_LevelObjectList.medkits. Removing it from the list means
    /// another contestant who reaches it later gets nothing.
    /// </summary>
    private IEnumerator CollectHealth()
    {
        if (isCollectingHealth == false)
        {
            isCollectingHealth = true;
            animationManager.currentAnimation = CurrentAnimation.Pickup;
            contestantFeedback.clip = medkitPickup;
            contestantFeedback.Play();
            Instantiate(healthPickUpVisual, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(1f);

            if (pickupTarget != null)
            {
                if (pickupTarget.GetComponent<s_medkits>() != null)
                {
                    if (s_LevelObjectList.medkits.Contains(pickupTarget.GetComponent<s_medkits>()))
                    {
                        ContHeals();
                        s_LevelObjectList.medkits.RemoveAt(s_LevelObjectList.medkits.IndexOf(pickupTarget.GetComponent<s_medkits>()));
                        Destroy(pickupTarget.gameObject);
                    }
                }
            }
            // The state and goal go back to Content and Defend whether or not the pickup
            // succeeded.
            mobControl.state = NeedState.Content;
            unitGoal = Goal.Defend;
            animationManager.currentAnimation = CurrentAnimation.Idle;
            isCollectingHealth = false;
        }
    }

    /// <summary>
    /// Same flow as CollectHealth, but checks s_LevelObjectList.firearms and grants ammo through
    /// ContArms.
    /// </summary>
    private IEnumerator CollectWeapon()
    {
        if (isCollectingWeapon == false)
        {
            isCollectingWeapon = true;
            animationManager.currentAnimation = CurrentAnimation.Pickup;
            contestantFeedback.clip = firearmsPickup;
            contestantFeedback.Play();
            Instantiate(ammoPickUpVisual, transform.position, Quaternion.identity);
            yield return new WaitForSeconds(1f);

            if (pickupTarget != null)
            {
                if (pickupTarget.GetComponent<s_firearms>() != null)
                {
                    if (s_LevelObjectList.firearms.Contains(pickupTarget.GetComponent<s_firearms>()))
                    {
                        ContArms();
                        s_LevelObjectList.firearms.RemoveAt(s_LevelObjectList.firearms.IndexOf(pickupTarget.GetComponent<s_firearms>()));
                        Destroy(pickupTarget.gameObject);
                    }
                }
            }
            mobControl.state = NeedState.Content;
            unitGoal = Goal.Defend;
            animationManager.currentAnimation = CurrentAnimation.Idle;
            isCollectingWeapon = false;
        }
    }

    /// <summary>
    /// Clears the zombie-visible flag around oldNode, then sets it around nodeBig, so cells in both
    /// areas end up visible. With sightRange 3 it scans a 7×7 block and keeps cells within 7.5
    /// world units.
    /// </summary>
    public void ClearNodes()
    {
        if (oldNode != null)
        {
            for (int x = oldNode.indexX - sightRange; x <= oldNode.indexX + sightRange; x++)
            {
                for (int y = oldNode.indexY - sightRange; y <= oldNode.indexY + sightRange; y++)
                {
                    if (x >= 0 && x < gridBig.gridSize.x && y >= 0 && y < gridBig.gridSize.y)
                    {
                        if (Vector3.Distance(oldNode.nodePos, gridBig.grid[x, y].nodePos) <= sightRange * 2.5f)
                        {
                            gridBig.grid[x, y].isVisableByZombie = false;
                        }
                    }
                }
            }
        }

        if (nodeBig != null)
        {
            for (int x = nodeBig.indexX - sightRange; x <= nodeBig.indexX + sightRange; x++)
            {
                for (int y = nodeBig.indexY - sightRange; y <= nodeBig.indexY + sightRange; y++)
                {
                    if (x >= 0 && x < gridBig.gridSize.x && y >= 0 && y < gridBig.gridSize.y)
                    {
                        if (Vector3.Distance(nodeBig.nodePos, gridBig.grid[x, y].nodePos) <= sightRange * 2.5f)
                        {
                            gridBig.grid[x, y].isVisableByZombie = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The particle effect spawns 2 units above the unit and is parented to it so it follows the
    /// unit.
    /// </summary>
    public void RunMoveVisual()
    {
        ParticleSystem indicate;
        indicate = zombieMoveVisuals[Random.Range(0, 2)];
        indicate = Instantiate(indicate, transform.position + new Vector3(0f, 2f, 0f), Quaternion.identity) as ParticleSystem;
        indicate.transform.parent = transform;
    }

    /// <summary>
    /// Plays at most once every 5 seconds; SpottedVisualCooldown clears the flag.
    /// </summary>
    public void RunSpottedVisual()
    {
        if (isRunSpottedVisual == false)
        {
            isRunSpottedVisual = true;
            ParticleSystem indicate;
            indicate = contestantsSpottedVisuals[Random.Range(0, 2)];
            indicate = Instantiate(indicate, transform.position + new Vector3(0f, 2f, 0f), Quaternion.identity) as ParticleSystem;
            indicate.transform.parent = transform;
            StartCoroutine(SpottedVisualCooldown());
        }
    }

    private IEnumerator SpottedVisualCooldown()
    {
        yield return new WaitForSeconds(5f);
        isRunSpottedVisual = false;
    }

    public void LargePathComplete()
    {

    }

    public void PathComplete()
    {

    }

    /// <summary>
    /// Steers toward the front waypoint at the unit's own height. Slerp turns by deltaTime *
    /// rotSpeed of the remaining angle each call.
    /// </summary>
    private void Move()
    {
        if (pathBig.Count > 0)
        {
            isMoveing = true;
            Vector3 relativePos = Vector3.Normalize(new Vector3(pathBig[0].nodePos.x, transform.position.y, pathBig[0].nodePos.z) - transform.position);
            Quaternion rot = Quaternion.LookRotation(relativePos);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * rotSpeed);

            // The absolute quaternion dot is 1 when facing the waypoint and about 0.707 when 90
            // degrees off, so the push shrinks while turning. The scaled value is stored back in
            // speed.
            float rotDot = Quaternion.Dot(transform.rotation, rot);
            if (rotDot < 0)
            {
                rotDot *= -1;
            }
            speed = speed * rotDot;

            // VelocityChange adds speed to the velocity directly, ignoring mass; FixedUpdate stops
            // further pushes once the velocity passes currentMaxSpeed.
            rigidbody.AddRelativeForce(Vector3.forward * speed, ForceMode.VelocityChange);


            // The final node is never removed, so the unit keeps pushing toward it, with a speed
            // limit that shrinks as it closes in (0.4 at one unit away).
            if (Vector3.Distance(transform.position, new Vector3(pathBig[0].nodePos.x, transform.position.y, pathBig[0].nodePos.z)) < minDist)
            {
                if (pathBig.Count > 1)
                {
                    pathBig.RemoveAt(0);
                }
            }
        }
    }


    /// <summary>
    /// Shared by zombie attacks and contestant defence. Every hit spawns blood, and contestant hits
    /// also notify the economy manager, found by object name, and this object, and log the new
    /// health.
    /// </summary>
    public void TakeDamage(int damageTaken)
    {

        health -= damageTaken;
        Instantiate(bloodSpray, transform.position, Quaternion.identity);

        if (isContestant)
        {
            contestantFeedback.clip = contestantHit;
            contestantFeedback.pitch = Random.Range(0.85f, 1.15f);
            contestantFeedback.Play();
            GameObject.Find("p_gen_managerEconomy").BroadcastMessage("ContAttacked", SendMessageOptions.DontRequireReceiver);
            SendMessage("ContAttacked", SendMessageOptions.DontRequireReceiver);
            s_gen_saveData.LogEvent("Contestant Took Damage : Health = " + health);
            // With contestantHealth 100 the wound triggers at 50 or below, only once. The visual
            // and the ContWounded broadcast need a camera-visible cell; billboard cells take
            // priority, and tutorial contestants get no plain visual but still broadcast.
            if (health <= contestantHealth / 2)
            {
                if (isWounded == false)
                {
                    isWounded = true;
                    if (nodeBig != null)
                    {
                        if (nodeBig.isVisableByCam)
                        {
                            if (nodeBig.isVisableByBillboard)
                            {
                                Instantiate(plus12BillVisual, transform.position, Quaternion.identity);
                            }
                            else if (isTute1or2Cont == false)
                            {
                                Instantiate(plus6Visual, transform.position, Quaternion.identity);
                            }
                            mobControl.economyManager.BroadcastMessage("ContWounded");
                        }
                    }
                }
            }
        }

        // Death sets isDead so the animation loop leaves Death in place, and sends the event up
        // the parent chain with this unit as the argument.
        if (health <= 0)
        {
            if (isContestant)
            {
                isDead = true;
                animationManager.currentAnimation = CurrentAnimation.Death;
                SendMessageUpwards("ContestantDeath", this);
            }
            else
            {
                isDead = true;
                animationManager.currentAnimation = CurrentAnimation.Death;
                SendMessageUpwards("ZombieDied", this);
            }
        }
    }

    /// <summary>
    /// Turns every renderer red for 0.3 seconds, then sets them all to the colour stored in Start.
    /// </summary>
    IEnumerator DamageFeedback()
    {
        foreach (Renderer rend in GetComponentsInChildren<Renderer>())
        {
            rend.material.color = Color.red;
        }
        yield return new WaitForSeconds(0.3f);
        foreach (Renderer rend in GetComponentsInChildren<Renderer>())
        {
            rend.material.color = startMat;
        }
    }

    /// <summary>
    /// A unit the camera cannot see is destroyed outright; a visible one is not destroyed here, and
    /// only the economy manager is notified.
    /// </summary>
    public void SafehouseExplosion()
    {
        if (nodeBig != null)
        {
            if (!nodeBig.isVisableByCam)
            {
                Destroy(gameObject);
            }
            else
            {
                mobControl.economyManager.BroadcastMessage("SafehouseKillCont");
            }
        }
    }

    /// <summary>
    /// Restores full contestant health and clears the wound. The pickup visual and ContPickup
    /// broadcast happen only on a camera-visible cell.
    /// </summary>
    public void ContHeals()
    {
        mobControl.economyManager.BroadcastMessage("CollectHealth", SendMessageOptions.DontRequireReceiver);
        s_gen_saveData.LogEvent("Contestant Healed");
        health = contestantHealth;
        if (isWounded)
            isWounded = false;
        if (nodeBig != null)
        {
            if (nodeBig.isVisableByCam)
            {
                if (nodeBig.isVisableByBillboard)
                {
                    Instantiate(plus6BillVisual, transform.position, Quaternion.identity);
                }
                else if (isTute1or2Cont == false)
                {
                    Instantiate(plus3Visual, transform.position, Quaternion.identity);
                }
                mobControl.economyManager.BroadcastMessage("ContPickup");
            }
        }
    }

    public void ContArms()
    {
        mobControl.economyManager.BroadcastMessage("CollectWeapon", SendMessageOptions.DontRequireReceiver);
        s_gen_saveData.LogEvent("Contestant Collected Weapons");
        // Adds ammoAmount, 3 by default, to the current ammo.
        ammo += ammoAmount;
        if (nodeBig != null)
        {
            if (nodeBig.isVisableByCam)
            {
                if (nodeBig.isVisableByBillboard)
                {
                    Instantiate(plus6BillVisual, transform.position, Quaternion.identity);
                }
                else if (isTute1or2Cont == false)
                {
                    Instantiate(plus3Visual, transform.position, Quaternion.identity);
                }
                mobControl.economyManager.BroadcastMessage("ContPickup");
            }
        }
    }

    /// <summary>
    /// Started only for zombies in Start. It waits 9 to 15 seconds between sounds and picks any
    /// clip, since the integer Random.Range excludes its upper bound.
    /// </summary>
    IEnumerator RoamingZombieSfx()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(9f, 15f));
            zombieAudioSource.clip = roamingZombieClips[Random.Range(0, roamingZombieClips.Length)];
            zombieAudioSource.pitch = Random.Range(0.8f, 1.2f);
            zombieAudioSource.Play();
        }
    }

    /// <summary>
    /// Draws a wire sphere at the current cell in the editor when showGizmos is on.
    /// </summary>
    void OnDrawGizmos()
    {
        if (showGizmos)
        {
            Gizmos.color = Color.magenta;
            if (nodeBig != null)
            {
                Gizmos.DrawWireSphere(nodeBig.nodePos, 1f);
            }
        }
    }
}
