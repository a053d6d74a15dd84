/*
 * A one-shot button. When an object tagged Player enters its trigger, it sinks, either by its own
 * animation or by a scripted downward slide in Update. It then adds a Rigidbody with random mass
 * and drag to every child of each parent object and to each listed normal object, so they fall
 * under physics. alreadyActivated keeps it from firing twice.
 */
using UnityEngine;

public class PushButtonRigidButton : MonoBehaviour {

	private bool alreadyActivated = false;
	public Transform[] parentObjectsToAddRigidBody;
	public Transform[] normalObjectsToAddRigidBody;

	public bool useProgrammedAnimation = false;
	public float AmountToRemoveFromYPos = 1.5f;
	public float animationSpeed = 0.8f;
	private Vector3 originalPosition;	
	private Vector3 newPosition;
	private bool playAnimation = false;
	public float MassSizeFrom = 0.05f;
	public float MassSizeTo = 0.3f;
	private float calcAnimSpeed = 0;
				
	
	// Use this for initialization
	void Start () {
		originalPosition = transform.position;
	}
	
	void Update()
	{
		if (!useProgrammedAnimation) return;
		if (!playAnimation) return;			
		
		// The slide stops once the button is more than AmountToRemoveFromYPos below its start. For
		// example, starting at y 2 with amount 1.5, it moves down 0.8 units per second until y
		// drops below 0.5.
		if (originalPosition.y - AmountToRemoveFromYPos  > newPosition.y) {
			playAnimation = false;
		} else {
			newPosition = new Vector3(newPosition.x, newPosition.y - Time.deltaTime * animationSpeed, newPosition.z);				
			transform.position = newPosition;
		}
	}
	
	void OnTriggerEnter (Collider other) {		
		if (alreadyActivated) return;
		if (other.tag == "Player") {
			if (!useProgrammedAnimation) {
				animation.Play();
			} else {
				// The slide begins from the position recorded in Start.
				newPosition = originalPosition;
				playAnimation = true;
			}
			alreadyActivated = true;
			
			foreach (Transform parentObject in parentObjectsToAddRigidBody) {
				for (int indx=0; indx<parentObject.childCount;indx++) {
					try {
						
						Transform Child = parentObject.GetChild(indx);
						Child.rotation = Random.rotation;
						
						Rigidbody rb = Child.gameObject.AddComponent( typeof(Rigidbody) ) as Rigidbody;
						// Mass is drawn between MassSizeFrom and MassSizeTo, 0.05 to 0.3 by
						// default.
						rb.mass = Random.Range(MassSizeFrom, MassSizeTo);
						rb.drag = Random.Range(0, 0.3f);
						rb.angularDrag = 0;

					}
					catch (System.Exception e) {
						
					}
				}
			}
			
			if (normalObjectsToAddRigidBody !=null && normalObjectsToAddRigidBody.Length>0) {
				foreach (Transform normalObject in normalObjectsToAddRigidBody) {
								
				
					try {
						Rigidbody rb = normalObject.gameObject.AddComponent( typeof(Rigidbody) ) as Rigidbody;
						rb.mass = Random.Range(MassSizeFrom, MassSizeTo);
						rb.drag = Random.Range(0, 0.3f);
						rb.angularDrag = 0;
					}
					catch (System.Exception e) {
						
					}
				}
			}
			
		}
	}
}
