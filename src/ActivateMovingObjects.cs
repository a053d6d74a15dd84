using UnityEngine;
using System.Collections;

public class ActivateMovingObjects : MonoBehaviour {

	public Transform[] objectsToAnimate;

	private Vector3 originalPosition;
	private Vector3 newPosition;
	private bool playAnimation = false;
	private float calcAnimSpeed = 0.0f;
	public float AmountToRemoveFromYPos = 1.5f;
	public float animationSpeed = 0.8f;

	private bool alreadyActivated = false;
	
	void Start () {
		// The sinking starts from where the object stands.
		originalPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (playAnimation) {
			// The object sinks AmountToRemoveFromYPos at animationSpeed per second: 1.5 / 0.8 is
			// about 1.9 s.
			if ((originalPosition.y - AmountToRemoveFromYPos) > newPosition.y) {
				playAnimation = false;
			} else {
				newPosition = new Vector3(newPosition.x, newPosition.y - (Time.deltaTime * animationSpeed), newPosition.z);
			
				transform.position = newPosition;
			}
		}

	}

	void OnTriggerEnter(Collider other) {
		// The trigger fires only once, whatever enters afterwards.
		if (alreadyActivated)
			return;

		if(other.tag == "Player") {
			newPosition = originalPosition;
			playAnimation = true;
			
			alreadyActivated = true;
			
			StartCoroutine(ActivateAnimations());
		}
	}
	
	private IEnumerator ActivateAnimations() {
		// After the delay, every entry's animation and sound start in the same frame.
		yield return new WaitForSeconds(2.0f);
		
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
