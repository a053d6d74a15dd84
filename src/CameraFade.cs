using UnityEngine;

/// <summary>
/// Fades the screen to black over fadeTime seconds and, if asked, loads the current level again once
/// it is black.
/// Should be attached to the main camera.
/// </summary>
public class CameraFade : MonoBehaviour {
	
	public float fadeTime = 3.0f;
	
	private Texture2D blackTexture;
	private bool isFading = false;
	private float fadeStartedAt;
	private float currentAlpha = 0f;
	private bool reloadCurrentLevelOnBlackFadeFinished = false;
	private bool levelReloaded = false;
	
	void Start () {
		blackTexture = new Texture2D(1, 1);
		blackTexture.SetPixel(0, 0, Color.black);
		blackTexture.Apply();
	}
	
	public void fadeToBlack() {
		if (isFading) return;
		isFading = true;
		// Real time is used, since the dead player's menu stops the game time.
		fadeStartedAt = Time.realtimeSinceStartup;
	}
	
	public void setReloadCurrentLevelOnBlackFadeFinished() {
		reloadCurrentLevelOnBlackFadeFinished = true;
	}
	
	void OnGUI () {
		if (!isFading) return;
		
		currentAlpha = Mathf.Clamp((Time.realtimeSinceStartup - fadeStartedAt) / fadeTime, 0f, 1f);
		
		// Drawn in front of everything, and GUI.color is put back afterwards, since it carries over.
		Color previousColor = GUI.color;
		GUI.depth = -1000;
		GUI.color = new Color(0f, 0f, 0f, currentAlpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
		GUI.color = previousColor;
		
		if (currentAlpha >= 1f && reloadCurrentLevelOnBlackFadeFinished && !levelReloaded) {
			levelReloaded = true;
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
