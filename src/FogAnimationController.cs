/*
 * Fades scene fog toward a target density once another component enables it; on the first enabled
 * frame it also sets the fog and the camera background to the same color.
 */
using UnityEngine;

/*
 * Simple fog density animation.
 * Should be attached to the main camera.
 */

public class FogAnimationController : MonoBehaviour {
	
	private bool isEnabledSet=false;
	public float fogAnimSpeed= 0.01f;
	public bool Increase = true;
	public float targetFogDensity;
	public Color FogColorToSet;
	void Start () {
		// Stays idle until another component enables it.
		this.enabled = false;
	}

	void Update () {
		if(isEnabledSet == false)
		{
			RenderSettings.fogColor = FogColorToSet;
			Camera.mainCamera.clearFlags = CameraClearFlags.SolidColor;
			Camera.mainCamera.backgroundColor = RenderSettings.fogColor;
			isEnabledSet = true;
		}
		if(Increase)
		{
			// The check comes before the step, so density can pass the target by one step; speed
			// 0.01 at deltaTime 0.02 adds 0.0002.
			if(RenderSettings.fogDensity <= targetFogDensity)
				RenderSettings.fogDensity += this.fogAnimSpeed * Time.deltaTime ;
		}
		else
		{
			if(RenderSettings.fogDensity >= targetFogDensity)
				RenderSettings.fogDensity -= this.fogAnimSpeed * Time.deltaTime ;
		}
	}
}
