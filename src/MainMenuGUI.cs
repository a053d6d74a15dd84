/*
 * Runs the main menu: Start sizes and places the title and five buttons once for the current
 * screen, OnGUI draws them with the play button pulsing in width, and Update maps mouse clicks,
 * touches and Escape to actions. All layout uses one scale factor, the larger of width/1280 and
 * height/800, so artwork keeps its proportions. Hit tests use the rectangles built in Start, so
 * the play button's animated width never changes where it can be hit. The loadLevelClicked flag
 * lets only the first scene change go through.
 */
using System;
using UnityEngine;

public class MainMenuGUI : MonoBehaviour {
	public Texture TitleTexture;
	public Texture ButtonPlayTexture;
	public Texture ButtonExitTexture;
	public Texture ButtonSettingsTexture;

	public Texture ButtonMovieTexture;
	public Texture ButtonHowToTexture;
	
	public int SettingsButtonPaddingRight= 15;
	public int SettingsButtonPaddingBottom= 15;
	
	private int headerTextNW;
	private int headerTextNH;
	private int headerPosX;
	
	private int menuBackgroundOW= 1280;
	private int menuBackgroundOH= 800;
	
	private int headerTextOW= 750;
	private int headerTextOH= 258;
	
	private float buttonPlayNW;
	private int buttonPlayNH;
	private float buttonPlayPosX;
	private int buttonPlayPosY;
	private int buttonPlayOW= 400;
	private int buttonPlayOH= 200;
	private Rect buttonPlayDefaultRect;
	
	private int buttonExitNW;
	private int buttonExitNH;
	private int buttonExitPosX;
	private int buttonExitPosY;
	private int buttonExitOW= 280;
	private int buttonExitOH= 130;	
	private Rect buttonExitDefaultRect;	
	
	private int buttonSettingsNW;
	private int buttonSettingsOW= 120;
	private Rect buttonSettingsDefaultRect;	

	private Rect buttonMovieDefaultRect;	
	private Rect buttonHowToDefaultRect;
	
	private float targetAspect= 1f;
	private uint direction= 1;
	
	private Vector2 mousePos;
	
	private bool loadLevelClicked= false;
	
	private float levelLoadedAt;
	
	/// <summary>
	/// Stored as a float though it holds a finger id; -1 means no finger is being followed.
	/// </summary>
	private float touchFingerID= -1;
	
	void Start() {
		// calculate target aspect (ratio)
		float ratioXoldToNew= (Screen.width/(float) menuBackgroundOW);
		float ratioYoldToNew= (Screen.height/(float) menuBackgroundOH);
		
		// decide with aspect to use
		if(ratioXoldToNew > ratioYoldToNew) {
			targetAspect= ratioXoldToNew;
		} else {
			targetAspect= ratioYoldToNew;
		}
		
		buttonSettingsNW=  Mathf.FloorToInt(buttonSettingsOW * targetAspect);
		
		headerTextNW= Mathf.FloorToInt(headerTextOW * targetAspect);
		headerTextNH= Mathf.FloorToInt(headerTextOH * targetAspect);
		
		headerPosX= (Screen.width/2)-(headerTextNW/2);
				
		// play button
		buttonPlayNW= Mathf.FloorToInt(buttonPlayOW * targetAspect);
		buttonPlayNH= Mathf.FloorToInt(buttonPlayOH * targetAspect);
		buttonPlayPosX= (Screen.width/2) - (buttonPlayNW/2);
		// The title is drawn at y 5, so the play button starts 25 pixels under it; at 1920x1080
		// the factor is 1.5, the title is 1125x387 and the play button is 600x300 at y 417.
		buttonPlayPosY= 5 + headerTextNH + 25;	
		buttonPlayDefaultRect= new Rect(buttonPlayPosX, buttonPlayPosY, buttonPlayNW, buttonPlayNH);
		
		// exit button
		buttonExitNW= Mathf.FloorToInt(buttonExitOW * targetAspect);
		buttonExitNH= Mathf.FloorToInt(buttonExitOH * targetAspect);
		buttonExitPosX= (Screen.width/2) - (buttonExitNW/2);
		// Exit sits 10 pixels below the play button; at 1920x1080 it is 420x195 at y 727.
		buttonExitPosY= 5 + headerTextNH + 25 + buttonPlayNH + 10;		
		buttonExitDefaultRect= new Rect(buttonExitPosX, buttonExitPosY, buttonExitNW, buttonExitNH);
		
		// settings button		
		buttonSettingsDefaultRect= new Rect((Screen.width-buttonSettingsNW)-SettingsButtonPaddingRight, (Screen.height-buttonSettingsNW)-SettingsButtonPaddingBottom, buttonSettingsNW, buttonSettingsNW);
        // The how-to button mirrors the settings button into the bottom-left corner.
        buttonHowToDefaultRect = new Rect(SettingsButtonPaddingRight, (Screen.height - buttonSettingsNW) - SettingsButtonPaddingBottom, buttonSettingsNW, buttonSettingsNW);
     
		// Movie is a settings-sized square stacked directly above the settings square with the
		// same right padding.
		buttonMovieDefaultRect= new Rect((Screen.width-buttonSettingsNW)-SettingsButtonPaddingRight, (Screen.height-buttonSettingsNW)-SettingsButtonPaddingBottom-buttonSettingsNW, buttonSettingsNW, buttonSettingsNW);      
        		
		levelLoadedAt= Time.time;
		
		// Anti-aliasing is set to 4 samples or off from the saved setting, and only written when
		// it differs from the current value.
		if(SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableAntiAliasing) == true) {
			if(QualitySettings.antiAliasing != 4) {
				QualitySettings.antiAliasing = 4;
			} 			
		} else {
			if(QualitySettings.antiAliasing != 0) {
				QualitySettings.antiAliasing = 0;
			} 
		}
	}
	
	void OnGUI () {
		
		// reset depth or everything will appear behind level
		GUI.depth= 0;
		
		// show text
		if(buttonPlayNW < (this.buttonPlayOW * this.targetAspect * 1.1f) && direction == 1) {
			
			// Each OnGUI call, which can come more than once per frame, widens the button by
			// deltaTime*40 pixels and recentres it, until it reaches 1.1 times its base width (440
			// at factor 1).
			buttonPlayNW= buttonPlayNW+(Time.deltaTime*40f);			
			buttonPlayPosX= (Screen.width/2) - (buttonPlayNW/2);			
            
		} else if(buttonPlayNW >= (this.buttonPlayOW * this.targetAspect * 1.1f) && direction == 1) {
		
			direction= 0;
		} else if(buttonPlayNW > (this.buttonPlayOW * this.targetAspect * 1.0f) && direction == 0) {
			
			// Narrows the same way back to the base width, after which direction flips and it
			// grows again.
			buttonPlayNW= buttonPlayNW-(Time.deltaTime*40f);			
			buttonPlayPosX= (Screen.width/2) - (buttonPlayNW/2);			
			
		} else if(buttonPlayNW <= (this.buttonPlayOW * this.targetAspect * 1.0f) && direction == 0) {
			direction= 1;
		} else {
			
			buttonPlayNW= buttonPlayNW+1;
		}
		
		// title
		GUI.DrawTexture(new Rect(headerPosX, 5, headerTextNW, headerTextNH), TitleTexture);
		
		// buttons
		GUI.DrawTexture(new Rect(buttonPlayPosX, buttonPlayPosY, buttonPlayNW, buttonPlayNH), ButtonPlayTexture);
		GUI.DrawTexture(buttonExitDefaultRect, ButtonExitTexture);
		// Everything drawn after this in the pass, the three corner buttons, is 75% opaque.
		GUI.color = new Color(1f,1f,1f,0.75f);
		GUI.DrawTexture(buttonSettingsDefaultRect, ButtonSettingsTexture);
		GUI.DrawTexture(buttonMovieDefaultRect, ButtonMovieTexture);		
		GUI.DrawTexture(buttonHowToDefaultRect, ButtonHowToTexture);
	}
	
	void Update() {
	
		if(Input.GetMouseButtonDown(0)) {
		
			// Input.mousePosition counts y from the bottom while GUI rectangles count from the
			// top, so y is flipped before the hit tests.
			mousePos= new Vector2(Input.mousePosition.x, (Screen.height-Input.mousePosition.y));
			
			// The else-if chain runs at most one action per click; unlike touches, clicks are not
			// held back by the two-second delay.
			if(buttonPlayDefaultRect.Contains(mousePos)) {
			
				clickLoadLevel();				
				
			} else if(buttonExitDefaultRect.Contains(mousePos)) {
			
				clickQuit();			
				
			} else if(buttonSettingsDefaultRect.Contains(mousePos)) {
				
				clickSettings();				
			} else if (buttonMovieDefaultRect.Contains(mousePos)) {
				
				clickMovie();
				
			} else if (buttonHowToDefaultRect.Contains(mousePos)) {
				
				clickHowTo();
			}            
		}
		
		if(Input.touchCount > 0)  {
        		foreach(Touch touch in Input.touches) {
					
					// The most recent finger to touch down becomes the one whose release counts.
					if(touch.phase == TouchPhase.Began) {					
						touchFingerID= touch.fingerId;
					}
					
            		// A release counts only for that finger and only more than two seconds after
            		// Start.
            		if(touch.phase == TouchPhase.Ended && touch.fingerId == touchFingerID && (levelLoadedAt+2) < Time.time) {
            			
						if(buttonPlayDefaultRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) {
			
							clickLoadLevel();
							return;
								
						} else if(buttonExitDefaultRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) {
						
							clickQuit();
							return;
						
						} else if(buttonSettingsDefaultRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) {
							
							clickSettings();					
							return;
						} else if (buttonMovieDefaultRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) {
							clickMovie();
							return;
						} else if (buttonHowToDefaultRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) {
							clickHowTo();
							return;
						}
						
						// A release that hit no button stops following the finger, so another
						// touch must begin before a release counts.
						touchFingerID= -1;
					}
        		}
    		}		
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape quits directly without checking loadLevelClicked.
			clickQuit();			
		}
	}
	
	private void clickLoadLevel() {
		// Guarded by loadLevelClicked so repeated clicks before the scene changes start only one
		// load; the settings, how-to and movie actions share the same flag.
		if(loadLevelClicked == false) {
			Application.LoadLevel("menu_level_selector");	
			loadLevelClicked = true;
		}
	}

    private void clickQuit()
    {
        Application.Quit();
    }
	
	
	private void clickSettings() {
		if(loadLevelClicked == false) {
			Application.LoadLevel("settings");	
			loadLevelClicked = true;
		}		
	}
	
	private void clickHowTo() {
		if(loadLevelClicked == false) {
			Application.LoadLevel("how_to_play");	
			loadLevelClicked = true;
		}		
	}
	
	private void clickMovie() {
		if(loadLevelClicked == false) {
			// Raises a flag on the SettingsManager singleton before the story scene is loaded.
			SettingsManager.Instance.TempIsLoadedFromMainMenu= true;
			Application.LoadLevel("story_level");
			loadLevelClicked = true;
		}
	}
	
}
