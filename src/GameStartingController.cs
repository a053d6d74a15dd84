/*
 * When an object tagged Player enters this trigger, it starts the animation and audio on each
 * assigned door and skips any missing door or component.
 */
using UnityEngine;

public class GameStartingController : MonoBehaviour {
	
	public Transform DoorRightToAnimate;
	public Transform DoorLeftToAnimate;
	
	void OnTriggerEnter(Collider coll) {
        if (coll.tag=="Player"){
			animateObjects();
		}
	}
	
	private void animateObjects() {
		// Each door is checked separately, so a missing door does not stop the other from playing.
		if (DoorRightToAnimate!=null && DoorRightToAnimate.animation!=null) {
			DoorRightToAnimate.animation.Play();	
		}
		
		if (DoorLeftToAnimate!=null && DoorLeftToAnimate.animation!=null) {
			DoorLeftToAnimate.animation.Play();	
		}
		
		if (DoorRightToAnimate!=null && DoorRightToAnimate.audio!=null) {
			DoorRightToAnimate.audio.Play();	
		}
		
		if (DoorLeftToAnimate!=null && DoorLeftToAnimate.audio!=null) {
			DoorLeftToAnimate.audio.Play();	
		}
	}
}
