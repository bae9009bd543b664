/*
 * Snaps a horizontally dragged panel to one of three anchor positions. While a touch is down it
 * only cancels any glide. Once released, drifting more than 10 units past the current anchor
 * toward a neighbour moves the target one step and plays a whoosh, and the panel then eases toward
 * the target.
 */
using UnityEngine;

public class s_menu_ScoreTallyScroll : MonoBehaviour {

	// Position Marker
	
	public int currentPos;
	
	// Position Positions
	
	public Transform pos1;
	public Transform pos2;
	public Transform pos3;
	
	// Movement
	
	public bool isTouching;
	public bool isLerping;
	
	// Audio
	
	public AudioSource audioSource;
	public AudioClip scrollWhoosh;
	
	// Position Limits
	
	public int min = 1;
	public int max = 3;
	
	void Update () {
		// A value set outside min..max is pulled back before any check, so the branches below see
		// only 1 to 3.
		currentPos = Mathf.Clamp (currentPos, min, max);
		
		#region Touch
		isTouching = false;
		if (Input.touchCount > 0){
			isTouching = true;
			isLerping = false;
		}
		#endregion
		
		if(!isTouching){
			
			if (!isLerping){
				#region Run Checks
				
				if(currentPos == 1){
					// From anchor 1 only a rightward drift counts, and from anchor 3 only a
					// leftward one; anchor 2 can go either way.
					if(transform.position.x > pos1.position.x + 10){
						audioSource.clip = scrollWhoosh;
						audioSource.pitch = Random.Range(0.8f, 1.2f);
						audioSource.Play();
						currentPos = 2;
						isLerping = true;
					}
					
	
				}else if(currentPos == 2){
					if(transform.position.x > pos2.position.x + 10){
						audioSource.clip = scrollWhoosh;
						audioSource.pitch = Random.Range(0.8f, 1.2f);
						audioSource.Play();
						currentPos = 3;
						isLerping = true;
					}
					if(transform.position.x < pos2.position.x - 10){
						audioSource.clip = scrollWhoosh;
						audioSource.pitch = Random.Range(0.8f, 1.2f);
						audioSource.Play();
						currentPos = 1;
						isLerping = true;
					}
				}else if(currentPos == 3){
					if(transform.position.x < pos3.position.x - 10){
						audioSource.clip = scrollWhoosh;
						audioSource.pitch = Random.Range(0.8f, 1.2f);
						audioSource.Play();
						currentPos = 2;
						isLerping = true;
					}
				}
				#endregion
				
			}
			
			#region Lerping
			
			Vector3 lerpTo = transform.position;
			if(currentPos == 1){
				lerpTo = pos1.position;
			}
			if(currentPos == 2){
				lerpTo = pos2.position;
			}
			if(currentPos == 3){
				lerpTo = pos3.position;
			}
			
			// Each frame closes a deltaTime·8 share of the remaining gap, about 13% at 60 fps, so
			// the motion slows as it nears the anchor.
			transform.position = Vector3.Lerp(transform.position, lerpTo, Time.deltaTime * 8);
			
			// Within 1 unit the glide counts as done and drift checks resume, while easing toward
			// the anchor continues.
			if (Vector3.Distance(transform.position, lerpTo) < 1f){
				isLerping = false;
			}
			
			#endregion
		}
		
		
	}
	
}
