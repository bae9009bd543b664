using UnityEngine;
using System.Collections;

// Dave, the tutorials' presenter. The tutorial managers set his lines and bubbles and move him on and off.
public class s_gen_daveManager : MonoBehaviour {

	// Lines and speech bubbles: children of Dave, beside his model
	public TextMesh dialogueLine1;
	public TextMesh dialogueLine2;
	public TextMesh dialogueLine3;
	public GameObject speechBubbleLrg;
	public GameObject speechBubbleSml;

	// Dave's model, mirrored by SetDaveFacing
	public Transform daveModel;

	// Spots on and off screen on each side (not children of Dave)
	public Transform leftOn;
	public Transform rightOn;
	public Transform leftOff;
	public Transform rightOff;

	#region Movement

	public void MoveDaveOnLeft(float time) {
		Move(leftOff.position, leftOn.position, time);
	}

	public void MoveDaveOffLeft(float time) {
		// Off moves start from where Dave stands; on moves always start from the off spot.
		Move(transform.position, leftOff.position, time);
	}

	public void MoveDaveOnRight(float time) {
		Move(rightOff.position, rightOn.position, time);
	}

	public void MoveDaveOffRight(float time) {
		Move(transform.position, rightOff.position, time);
	}

	void Move(Vector3 from, Vector3 to, float time) {
		// A new move cancels any slide still running, so the latest call always wins.
		StopAllCoroutines();
		transform.position = from;
		if(!gameObject.active) {
			// a hidden Dave can't run a coroutine: put him where he is going
			transform.position = to;
			return;
		}
		StartCoroutine(Slide(from, to, time));
	}

	// Runs on real time: the game is often paused while Dave talks
	IEnumerator Slide(Vector3 from, Vector3 to, float time) {
		float t = 0f;
		while(t < 1f) {
			// A time of 0 or less sets t to 1 at once. With time 1 and a delta of 0.02 per frame,
			// the slide takes 50 frames.
			t += time > 0f ? s_gen_time.delta / time : 1f;
			// t can pass 1 on the last frame; Vector3.Lerp clamps it, so Dave ends exactly on to.
			transform.position = Vector3.Lerp(from, to, t);
			yield return null;
		}
	}

	#endregion

	#region Facing

	// true: the pose for the right side of the screen, the authored pose mirrored; false: the authored pose
	public void SetDaveFacing(bool right) {
		Mirror(daveModel, right, true);
	}

	public void SetSpeechFacing(bool right) {
		Mirror(speechBubbleLrg.transform, right, true);
		Mirror(speechBubbleSml.transform, right, true);
		Mirror(dialogueLine1.transform, right, false);
		Mirror(dialogueLine2.transform, right, false);
		Mirror(dialogueLine3.transform, right, false);
	}

	// Puts the object on Dave's left (right) or right (!right) side; text is moved, never mirrored
	void Mirror(Transform target, bool right, bool isFlipScale) {
		float side = right ? -1f : 1f;
		Vector3 pos = target.localPosition;
		// Taking Abs first means repeated calls for the same side never flip back.
		pos.x = side * Mathf.Abs(pos.x);
		target.localPosition = pos;
		if(isFlipScale) {
			Vector3 scale = target.localScale;
			scale.x = side * Mathf.Abs(scale.x);
			target.localScale = scale;
		}
	}

	#endregion
}
