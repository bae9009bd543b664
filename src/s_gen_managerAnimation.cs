/*
 * Drives a unit's legacy Animation component from the currentAnimation state, which other code
 * sets. Update calls ChangeAnimation every frame. Looping states are cross-faded directly.
 * One-shot states start a coroutine guarded by a flag, and the flag is cleared once the clip has
 * had time to play. Ranged attacks also run a timed muzzle-flash effect whose objects are looked
 * up only for contestant units.
 */
using UnityEngine;
using System.Collections;

public class s_gen_managerAnimation : MonoBehaviour {	
	
	private s_AStar_Unit unit;	
	public CurrentAnimation currentAnimation;
	public Transform muzzleFlash;
	public Transform groundFlash;
	private ParticleSystem muzzleFlashLightingPS;
	public bool isMuzzleFlash;	

	private bool isDead;
	private bool isPickingUp;
	private bool isMeleeAttack;
	private bool isRangedAttack;
	
	private float muzzleFlashDelay = 0.679f;
	private float muzzleFlashVisibleTime = 0.05f;	
	
	private void Awake() {
		// The unit component sits on the parent transform. Only contestant units get muzzle-flash
		// references, so on other units muzzleFlash stays null unless it is assigned in the
		// inspector.
		unit = transform.parent.GetComponent<s_AStar_Unit>();
		if (unit.isContestant) {
			GatherMuzzleFlashObjects();
		}
	}
	
	/// <summary>
	/// Looks up the flash objects by fixed child paths under this model's rig, then hides both
	/// flashes so they show only while MuzzleFlashVisual runs.
	/// </summary>
	public void GatherMuzzleFlashObjects() {
		muzzleFlash = transform.Find("torso_ctrl/waist_ctrl/torso_bone/r_bone_shoulder/r_bone_forearm/MuzzleFlash");
		groundFlash = transform.Find("lightFlash");
		muzzleFlashLightingPS = transform.Find("torso_ctrl/waist_ctrl/torso_bone/r_bone_shoulder/r_bone_forearm/MuzzleLighting").GetComponent<ParticleSystem>();
		muzzleFlash.gameObject.SetActiveRecursively(false);
		groundFlash.gameObject.SetActiveRecursively(false);
	}
	
	IEnumerator CheckAnimation() {		
		while (true) {			
			ChangeAnimation();			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	private void Update() {
		ChangeAnimation();		
	}

	/// <summary>
	/// Idle, Run and WoundedRun re-issue CrossFade every frame, which keeps fading toward the same
	/// clip. Attack and pickup states skip the call while their flag is set. Holding such a state
	/// therefore replays the clip about once per second, when its coroutine clears the flag.
	/// </summary>
	void ChangeAnimation() {
		switch( currentAnimation ) {
			case CurrentAnimation.Idle :
				animation.CrossFade("ani_idle");
			break;
			
			case CurrentAnimation.Run :				
				animation.CrossFade("ani_run");
			break;
			
			case CurrentAnimation.WoundedRun :			
				animation.CrossFade("ani_woundedRun");
			break;
			
			case CurrentAnimation.MeleeAttack :
				if (!isMeleeAttack) {
					isMeleeAttack = true;
					StartCoroutine(MeleeAttack());
				}
			break;
			
			case CurrentAnimation.RangedAttack :
				if (!isRangedAttack) {
					isRangedAttack = true;
					StartCoroutine(RangedAttack());
				}
				// This is gated separately from the attack flag. The flash is skipped when
				// muzzleFlash is null, so non-contestant units never start this coroutine.
				if (!isMuzzleFlash) {
					isMuzzleFlash = true;
					 if (muzzleFlash != null) {					 
						StartCoroutine(MuzzleFlashVisual());
					}	
				}
			break;
			
			case CurrentAnimation.Pickup :			
				if (!isPickingUp) {				
					isPickingUp = true;
					StartCoroutine(PickupItem());
				}
			break;
			
			case CurrentAnimation.Death :
				if(!isDead) {
					DeathAnimation();
				}
			break;
		}
	}	

	IEnumerator MeleeAttack() {
		animation.CrossFade("ani_meleeAttack");
		yield return new WaitForSeconds(1.0f);
		isMeleeAttack = false;
	}	
	
	IEnumerator RangedAttack() {
		animation.CrossFade("ani_rangedAttack");
		yield return new WaitForSeconds(1.0f); 
		isRangedAttack = false;
	}	
	
	IEnumerator PickupItem() {
		animation.CrossFade("ani_pickup");
		yield return new WaitForSeconds(1.0f); 
		isPickingUp = false;
	}

	/// <summary>
	/// Each cycle shows the flash for 0.05 s and then waits 0.679 s before clearing isMuzzleFlash.
	/// A held ranged attack therefore flashes about every 0.729 s.
	/// </summary>
	IEnumerator MuzzleFlashVisual() {
		muzzleFlash.gameObject.SetActiveRecursively(true);
		groundFlash.gameObject.SetActiveRecursively(true);
		muzzleFlashLightingPS.Play();
		yield return new WaitForSeconds(muzzleFlashVisibleTime); 
		muzzleFlash.gameObject.SetActiveRecursively(false);
		groundFlash.gameObject.SetActiveRecursively(false);
		yield return new WaitForSeconds(muzzleFlashDelay); 
		isMuzzleFlash = false;
	}
	
	/// <summary>
	/// isDead is never cleared, so the death clip is cross-faded only once.
	/// </summary>
	private void DeathAnimation() {
		isDead = true;
		animation.CrossFade("ani_death");
	}	
}
