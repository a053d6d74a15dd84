/*
 * Adds a Rigidbody to parentGameObject a set delay after the player enters this trigger, so
 * physics takes over that object.
 */
using UnityEngine;
using System.Collections;

public class RigidBodyActivatorDelayed : MonoBehaviour {
	public	Transform parentGameObject;
	private Rigidbody attachedRB;
	public float TimeToDelay = 0.5f;
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player" && attachedRB == null)
		{
			StartCoroutine( WaitAndAttachRigidBody() );
		}
	}
	
	System.Collections.IEnumerator WaitAndAttachRigidBody()
	{
		if(attachedRB!= null)
		{
			yield return null;
		}
		yield return new WaitForSeconds(TimeToDelay);
		// Checked again after the wait, so overlapping entries add only one Rigidbody.
		if(attachedRB == null)
		{
			attachedRB = parentGameObject.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		}
	}
	
	
}
