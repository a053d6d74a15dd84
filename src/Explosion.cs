/*
 * Every Update asks Unity to destroy this object five seconds later.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	
	public void Update() {
		Destroy(gameObject,5f);
	}
}
