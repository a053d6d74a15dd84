/*
 * Keeps a set of effects dormant unless an object tagged Player is inside this trigger. In Start
 * and on exit, particles are deactivated, listed rigidbodies are made kinematic and named
 * animations are frozen at speed 0. On entry all of them are switched on.
 */
using UnityEngine;

public class Scene14FXActivatorTrigger : MonoBehaviour {
	
	public Transform[] ParticlesToActivate;
	public Transform[] RigidBodiesToActivate;
	
	public Transform[] AnimationsToActivate;
	public string[] AnimationNamesToStartStop;
	
	// Use this for initialization
	void Start () {
		
		foreach (Transform particle in ParticlesToActivate) {
			particle.gameObject.SetActive(false);
		}
		
		foreach (Transform rigidBodyGameObject in RigidBodiesToActivate) {
			// Each listed transform needs a Rigidbody component; isKinematic true holds it still
			// until entry hands it back to physics.
			Rigidbody rigidBody = rigidBodyGameObject.GetComponent( typeof(Rigidbody) ) as Rigidbody;
			rigidBody.isKinematic = true;
		}
		
		for (int indx = 0; indx < AnimationsToActivate.Length; indx ++) {
			// Names pair with animations by index, so AnimationNamesToStartStop needs an entry for
			// each element of AnimationsToActivate. Speed 0 freezes the clip and speed 1 resumes
			// it.
			AnimationsToActivate[indx].animation[AnimationNamesToStartStop[indx]].speed = 0;			
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag != "Player") {
			return;
		}
		
		foreach (Transform particle in ParticlesToActivate) {
			particle.gameObject.SetActive(true);
		}
		
		foreach (Transform rigidBodyGameObject in RigidBodiesToActivate) {
			Rigidbody rigidBody = rigidBodyGameObject.GetComponent( typeof(Rigidbody) ) as Rigidbody;
			rigidBody.isKinematic = false;
		}
		
		for (int indx = 0; indx < AnimationsToActivate.Length; indx ++) {
			AnimationsToActivate[indx].animation[AnimationNamesToStartStop[indx]].speed = 1;			
		}

	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag != "Player") {
			return;
		}
		
		foreach (Transform particle in ParticlesToActivate) {
			particle.gameObject.SetActive(false);
		}
		
		foreach (Transform rigidBodyGameObject in RigidBodiesToActivate) {
			Rigidbody rigidBody = rigidBodyGameObject.GetComponent( typeof(Rigidbody) ) as Rigidbody;
			rigidBody.isKinematic = true;		
		}
		
		for (int indx = 0; indx < AnimationsToActivate.Length; indx ++) {
			AnimationsToActivate[indx].animation[AnimationNamesToStartStop[indx]].speed = 0;			
		}

	}
}
