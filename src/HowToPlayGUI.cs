/*
 * Draws the How To Play screen with IMGUI: a background scaled from a 1280x800 layout to the
 * current screen, and a semi-transparent return button in the bottom-right corner. Awake computes
 * the scale and the button rectangle once. Each frame, Update checks touches, mouse clicks and the
 * Escape key. Any of them returns to the main menu scene through one guarded method.
 */
using UnityEngine;
using System;

/// <summary>
/// Class that handles the OnGUI calls (IMGUI) for the How To Play Scene
/// </summary>
public class HowToPlayGUI : MonoBehaviour {
	
	#region Private Members
	//menuBg width of screenBg the original file
	private int menuBackgroundOW = 1280;
	//menuBg height of screenBg the original file
	private int menuBackgroundOH = 800;
	//menuBg new width of menuBg to draw
	private int menuBackgroundNW;
	//menuBg new height of menuBg to draw
	private int menuBackgroundNH;
	
	
	
	private int ReturnButtonNS;	
	private Rect ReturnButtonRect;
	
	
	private Vector2 mousePos;
	
	private bool loadLevelClicked = false;
	
	#endregion
	
	#region Public Members
	
	public Texture MenuBackGroundTexture;
	public Texture TitleTexture;
	public Texture ReturnButtonTexture;
	
	public Texture ItemBackgroundBoxTexture;
	
	public int ReturnButtonPaddingRight = 15;
	public int ReturnButtonPaddingBottom = 15;
	private int ReturnButtonOS = 120;
	
	public float SettingsLabelFirstTopPadding = 40;
	public float SettingsLabelNormalTopPadding = 10;
	private float BeginPosXForSettingLabels;
	
	private GUIStyle settingsLabelStyle;
	

	
	private Rect enableBackgroundSoundLabelRect;
	private Rect enableSoundEffectsLabelRect;
	private Rect enableConnectToFacebook;
	private Rect enablePostNewScoresToFacebook;
	private Rect enablePostHighScoresToFacebook;	
	private Rect backgroundEffectRect;
	
	
	private Rect buttonEnableBackgroundSoundRect;
	private Rect buttonEnableSoundEffectsRect;
	private Rect buttonConnectToFacebookRect;
	private Rect buttonPostScoreOnFacebookRect;
	private Rect buttonPostHSocreOnFacebookRect;
	
	
	Texture currentBGSoundEnableTexture;
	Texture currentSoundFXEnableTexture;
	Texture currentFacebookConnectEnableTexture;
	Texture currentPostScoreOnFacebookEnableTexture;
	Texture currentPostHighScoreOnFacebookEnableTexture;
	
	private float targetAspect = 1f;
	
	
	#endregion
	
	#region Monobehaviour's methods
	void Awake () {
		
		float scaleX = (float)Screen.width / menuBackgroundOW;
		float scaleY = (float)Screen.height / menuBackgroundOH;
		
		// Takes the larger of the two ratios so the background covers the whole screen and crops
		// any overflow. For a 1920x1080 screen, scaleX is 1.5 and scaleY is 1.35, so targetAspect
		// is 1.5. That gives a 1920x1200 background and a 180 px button.
		if(scaleX > scaleY) {
			targetAspect = scaleX;
		}
		else {
			targetAspect = scaleY;
		}
		
		menuBackgroundNW = Mathf.FloorToInt(menuBackgroundOW * targetAspect);
		menuBackgroundNH = Mathf.FloorToInt(menuBackgroundOH * targetAspect);
		ReturnButtonNS = Mathf.RoundToInt(ReturnButtonOS * targetAspect);
		
		
		// Anchors the button to the bottom-right corner. Its size is scaled, but the padding stays
		// in unscaled pixels.
		ReturnButtonRect = new Rect(Screen.width - ReturnButtonNS - ReturnButtonPaddingRight, Screen.height - ReturnButtonNS - ReturnButtonPaddingBottom, ReturnButtonNS, ReturnButtonNS);
	}
	
	// Update is called once per frame
	void Update () 
	{
		DetectTouchItemClick ();
		DetectMouseItemClick ();
		//Go back to main menu
		if(Input.GetKeyDown(KeyCode.Escape)){
			clickLoadMainMenu();
		}
		
		
	}
	
	void OnGUI () {
		GUI.DrawTexture(new Rect(0,0,menuBackgroundNW,menuBackgroundNH),MenuBackGroundTexture);
		
		
		// Set after the background is drawn, so only the return button is tinted to 75% opacity.
		GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.75f);
		
		GUI.DrawTexture(ReturnButtonRect,ReturnButtonTexture);
	}
	#endregion
	
	#region Own's methods
	void clickLoadMainMenu () {
		
		// Escape, mouse and touch can all fire on the same or later frames, so the flag keeps
		// LoadLevel from being requested more than once.
		if (!loadLevelClicked) {
			
			Application.LoadLevel("menu_main");
			
			loadLevelClicked = true;
		}
	}
	
	
	void DetectMouseItemClick () {
		
		if (Input.GetMouseButtonDown(0)) {
			
			// Input.mousePosition has its origin at the bottom-left, while GUI rectangles start at
			// the top-left, so y is flipped before the hit test.
			mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			
			if (ReturnButtonRect.Contains(mousePos)) {
				clickLoadMainMenu();
				return;
			}
		}
	}
	
	
	void DetectTouchItemClick(){
		if(Input.touchCount > 0)
		{
			foreach(UnityEngine.Touch myTouch in Input.touches)
			{
				// Any moving touch ends the check for all touches this frame, even ones that ended
				// after it in the list.
				if(myTouch.phase == TouchPhase.Moved){
					return;
				}
				if(myTouch.phase == TouchPhase.Ended){
					// Touch positions also start at the bottom-left, so y is flipped the same way
					// as for the mouse.
					if (ReturnButtonRect.Contains(new Vector2(myTouch.position.x, (Screen.height-myTouch.position.y))))
					{
						clickLoadMainMenu();				
					}			
				}			
			}		
		}
	}
	#endregion
}
