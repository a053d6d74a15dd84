/*
 * Draws a loading screen laid out once in Start: a fixed 512x128 loading text near the top, a
 * textured strip over the bottom sixth of the screen, a picture one third of the screen wide
 * resting on that strip, and a logo in the bottom-right corner scaled to the screen size.
 */
using UnityEngine;

public class LoadSceneGUI : MonoBehaviour {
	
	public Texture currentTexture;
	public Texture loadingTexture;
	public Texture eraTexture;
	
	// era logo
	public Texture EraLogoTexture;
	
	private const float era_picture_original_w= 562f;
	private const float era_picture_original_h= 477f;
	
	private Vector2 pivotPoint;
	
	private float EraPicW;	// era_picture.w == 562px, 477px
	private float EraPicH;
	
	private float EraPicPosX;
	private float EraPicPosY;
	
	private float brickBoxPosY;
	private float brickBoxH;
	
	//the "Target Designed Resolution"
	//this needs to be kept the same across all platforms
	//*********
	private float loadingTextureOW= 512f;
	private float loadingTextureOH= 128f;
	
	public float LogoTextureOW= 440f;
	public float LogoTextureOH= 110f;
	
	public float OriginalDesignedWidth= 1280;
	public float OrigianlDesignedHeight= 800;
	//*********	
	
	private float LogoTextureNW;
	private float LogoTextureNH;
	
	private float targetAspect= 1f;
	
	void Start() {	
		// bottom bricks
		brickBoxPosY= Screen.height-(Screen.height/6);
		brickBoxH= (Screen.height/6);
		
		// era.png
		EraPicW= (Screen.width/3);
		EraPicPosX= (Screen.width/2) - (EraPicW/2);
		// Keeps the 562x477 proportions: on a 1920x1080 screen the width is 640 and the height
		// about 543, so its top lands near y 357, just above the 180-pixel strip.
		EraPicH= era_picture_original_h * (EraPicW/era_picture_original_w);
		EraPicPosY= Screen.height-EraPicH-brickBoxH;
		
		// calculate target aspect (ratio)
		float ratioXoldToNew= (Screen.width/this.OriginalDesignedWidth);
		float ratioYoldToNew= (Screen.height/this.OrigianlDesignedHeight);
		
		// decide with aspect to use
		if(ratioXoldToNew > ratioYoldToNew) {
			// Takes the larger of the two scale factors against 1280x800, so 1920x1080 gives 1.5
			// rather than 1.35 and the logo becomes 660x165.
			this.targetAspect= ratioXoldToNew;
		} else {
			this.targetAspect= ratioYoldToNew;
		}
		
		LogoTextureNW= Mathf.FloorToInt(this.LogoTextureOW * this.targetAspect);
		LogoTextureNH= Mathf.FloorToInt(this.LogoTextureOH * this.targetAspect);
		
	}	
	
	void OnGUI () {
	
		// top loading text
		GUI.DrawTexture(new Rect((Screen.width/2)-(loadingTextureOW/2), 20, loadingTextureOW, loadingTextureOH), currentTexture);		
		
		// same width as the screen
		GUI.DrawTexture(new Rect(0, brickBoxPosY, Screen.width, brickBoxH), loadingTexture, ScaleMode.ScaleAndCrop); 
		
		// era
		GUI.DrawTexture(new Rect(EraPicPosX ,EraPicPosY, EraPicW, EraPicH),  eraTexture, ScaleMode.StretchToFill);
		
		// The logo is drawn at full opacity whatever GUI.color held before.
		GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		// draw era logo
		GUI.DrawTexture(new Rect(Screen.width-LogoTextureNW, Screen.height-LogoTextureNH, LogoTextureNW, LogoTextureNH), EraLogoTexture);		
	}
	
}
