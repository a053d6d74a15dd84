using UnityEngine;

public class Explosion3 : MonoBehaviour
{
	public float TimeToWaitToDestroy = 5.0f;
	private string FxName; // name of instanced prefab
	private GameObject exploLightObject;
	
	/// <summary>
	/// This runs in Awake so the name and light lookup are ready before the first Update.
	/// </summary>
	public void Awake()
	{
		gameObject.name = "FxExplo" + Time.frameCount;
		FxName = gameObject.name;
		// Two explosions of one frame share the name, so the light is looked up among its own children.
		Transform exploLight = transform.Find("ExploLight");
		exploLightObject = exploLight != null ? exploLight.gameObject : null;
	}
	
	public void Update()
	{
		// If there is no ExploLight child, only the timed removal happens.
		if (exploLightObject != null && exploLightObject.light != null)
		{
			exploLightObject.light.range -= 6.5F*Time.deltaTime;
		}		
		// The delay comes from the public field, 5 seconds unless set in the Inspector.
		Destroy(gameObject, TimeToWaitToDestroy);
	}
}
