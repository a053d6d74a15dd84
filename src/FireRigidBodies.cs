/*
 * Spawns copies of a prefab at this object's position on a fixed interval, optionally with a
 * random rotation, only between StartCreatingInstances and StopCreatingInstances.
 */
using UnityEngine;

public class FireRigidBodies : MonoBehaviour {
	
	public GameObject RigidBodyPrefab;
	public float FrequencyOfInstanceGeneration = 0.5f;
	public bool RandomRotation = true;
	private bool GenerateInstances = false;
	private float LastInstanceGenerationTime = 0f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!this.GenerateInstances) {
			return;
		}
		
		// Interval gate: with 0.5, a spawn at time 2.0 blocks the next until Time.time reaches
		// 2.5.
		if (LastInstanceGenerationTime + FrequencyOfInstanceGeneration > Time.time) {
			return;	
		}
		
		LastInstanceGenerationTime = Time.time;
		
		GameObject newInstance = Instantiate(RigidBodyPrefab, transform.position, transform.rotation) as GameObject;
		
		if (RandomRotation) {
			newInstance.transform.rotation = Random.rotation;	
		}
	}
	
	public void StartCreatingInstances() {
		GenerateInstances = true;	
	}
	
	public void StopCreatingInstances() {
		GenerateInstances = false;	
	}
}
