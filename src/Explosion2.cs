using UnityEngine;

public class Explosion2 : MonoBehaviour {
	private string FxName; // name of instanced prefab
	
	public void Start () {
		// The frame number goes into the name; two explosions of one frame share it, so each looks
		// only at its own transform.
		gameObject.name = "FxExplo" + Time.frameCount;
		FxName = gameObject.name;
		// Integer Random.Range excludes 360, so the yaw is a whole degree from 0 to 359.
		transform.eulerAngles = new Vector3(0,Random.Range(0,360),0);
	}
	public void Main () {
	}
	public void Update () {
		// The light range shrinks by 6.5 units per second, 32.5 over five seconds.
		transform.Find("ExploLight").light.range -= 6.5f*Time.deltaTime;
		Destroy(gameObject,5f);
	}
}
