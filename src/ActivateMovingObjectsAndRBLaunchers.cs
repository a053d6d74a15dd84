using UnityEngine;
using System.Collections;

public class ActivateMovingObjectsAndRBLaunchers : MonoBehaviour {
	public Transform[] objectsToAnimate;
	public Transform[] RigidBodyLaunchersToActivate;
	
	// If we only want to animate endless, until sbd. hits it.
	// No big explode and things!!!
	// Plus, we want also to move the player, which hits this object, a little upwards to check
	// if he has the skill and stamina to stay on it.
	public bool ActivateOnlyMovement = false;
	
	private float originalYPos;
	public float YPosToReachWhenPushed = 4.7f;
	
	void Awake () {
		// The rest height is recorded once here; every reset returns the object to it.
		originalYPos = transform.position.y;
	}

	private bool movingObjectsAlreadyActivated = false;

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {

			// Animations start only on the first player entry; launchers start on every entry.
			if (!movingObjectsAlreadyActivated) {
				movingObjectsAlreadyActivated = true;
				StartCoroutine(ActivateAnimations());
			}
			
			if (ActivateOnlyMovement)
				return;

			foreach (Transform RigidLaunch in RigidBodyLaunchersToActivate) {
				FireRigidBodies frb = RigidLaunch.GetComponent(typeof(FireRigidBodies)) as FireRigidBodies;
				if (frb != null) {
					frb.StartCreatingInstances() ;	
				}
			}
			
			// The push sets an absolute Y, not an offset from the current height.
			transform.position = new Vector3(transform.position.x, YPosToReachWhenPushed, transform.position.z);
			
		}
	}

	void OnTriggerStay(Collider other) {
		if (ActivateOnlyMovement)
			return;

		// Any collider staying inside snaps the object back to its rest height, so the push lasts
		// only until the next stay callback.
		transform.position = new Vector3(transform.position.x, originalYPos, transform.position.z);
	}

	void OnTriggerExit(Collider other) {
		if (ActivateOnlyMovement)
			return;

		// Launchers stop only when the player leaves.
		if(other.tag == "Player") {
			foreach (Transform RigidLaunch in RigidBodyLaunchersToActivate) {
				FireRigidBodies frb = RigidLaunch.GetComponent(typeof(FireRigidBodies)) as FireRigidBodies;
				if (frb != null) {
					frb.StopCreatingInstances() ;	
				}
			}
			
			transform.position = new Vector3(transform.position.x, originalYPos, transform.position.z);
		}
	}

	private IEnumerator ActivateAnimations() {
		yield return new WaitForSeconds(0.5f);

		// They first animate up, then (because they are in an array) the other gets animated and so on...
		foreach (Transform trans in objectsToAnimate) {
			if (trans.gameObject.animation != null)
				trans.gameObject.animation.Play();
			
			if (trans.gameObject.audio != null) {
				trans.gameObject.audio.pitch = 1.0f;
				trans.gameObject.audio.Play();
			}
		}
	}
}
