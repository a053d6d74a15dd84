using System;
using UnityEngine;
using LitJson;

/// <summary>
/// SettingsGUI.cs
/// handles the logic of GUI Settings Screen
/// </summary>
/// 
public class SettingsGUI : MonoBehaviour 
{
	/// <summary>
	/// BackGround texture of the screen
	/// </summary>
	public Texture MenuBackGroundTexture;
	
	/// <summary>
	/// Title of the screen texture
	/// </summary>
	public Texture TitleTexture;
	
	/// <summary>
	/// return button texture
	/// </summary>
	public Texture ReturnButtonTexture;
	
	/// <summary>
	/// Green Checked Button Texture
	/// </summary>
	public Texture ButtonCheckedTexture;
	
	/// <summary>
	/// Unchecked button texture
	/// </summary>
	public Texture ButtonUncheckedTexture;

	/// <summary>
	/// The item background box texture.
	/// </summary>
	public Texture ItemBackgroundBoxTexture;
	
	#region Original UI and settings Values Osx and osy representes original size x and y
	/// <summary>
	/// This is the reference layout size. Every width, height and offset below is multiplied by
	/// targetAspect derived from it.
	/// </summary>
	private int menuBackgroundOW = 1280;
	private int menuBackgroundOH = 800;
	private int menuBackgroundNW;
	private int menuBackgroundNH;
	
	private int headerTextOW = 750;
	private int headerTextOH = 258;
	private int headerTextNW;
	private int headerTextNH;
	private int headerPosX;
	
	private int CHKButtonOW = 50;
	private int CHKButtonNW;
	
	public int ReturnButtonPaddingRight=15;
	public int ReturnButtonPaddingBottom = 15;
	private int ReturnButtonOS=120;
	private int ReturnButtonNS;
	private Rect ReturnButtonRect;
	#endregion
	
	#region Hepler Data vars
	private Vector2 mousePos;
	private float targetAspect = 1.0f;
	private float HeaderTextTopPadding = 5.0f;
	public float SettingsLabelFirstTopPadding = 40.0f;
	public float SettingsLabelNormalTopPadding = 10.0f;
	private bool loadLevelClicked;
	private float BeginPosXForSettingLabels ;
	private GUIStyle settingsLabelStyle;

	/// <summary>
	/// The first finger's ID is stored so that press and release can be matched.
	/// </summary>
	private int touchFingerID = -1; // the of the first finger
	#endregion
	
	#region settings value information vars
	private Rect enableBackgroundSoundLabelRect;
	private Rect enableSoundEffectsLabelRect;
	private Rect enableConnectToFacebook;
	private Rect enableHelpFindingHiddenObjects;
	private Rect enableAntiAliasing;
	private Rect enableExtraGraphics;
	private Rect backgroundEffectRect;

	#endregion

	#region Button Rect and values vars
	private Rect buttonEnableBackgroundSoundRect;
	private Rect buttonEnableSoundEffectsRect;
	private Rect buttonConnectToFacebookRect;
	private Rect buttonHelpFindingHiddenObjects;
	private Rect buttonEnableAntialiasingRect;
	private Rect buttonEnableExtraGraphicsRect;
	/// <summary>
	/// This is the time Start ran, used by the 2-second guard on the touch return button.
	/// </summary>
	private float levelLoadedAt;
	#endregion
	
	#region Current settings and subsystem vars
	private Texture currentBGSoundEnableTexture;
	private Texture currentSoundFXEnableTexture;
	private Texture currentFacebookConnectEnableTexture;
	private Texture currentHelpFindingHiddenObjectsEnableTexture;
	private Texture currentEnableAntialiasingTexture;
	private Texture currentEnableExtraGraphicsTexture;
	private FacebookConnector currentConnector;
	#endregion
	
	#region Temp Variables
	/// <summary>
	/// authChecked stops the per-frame polling once a login outcome is seen. authSuccess gates
	/// parsing the user details.
	/// </summary>
	private bool authChecked ;
	private bool authSuccess;
	private bool userDetailsRequested;
	/// <summary>
	/// Zero means no checkbox has been pressed yet, which lets the first press through the 0.25
	/// second guard.
	/// </summary>
	private float lastButtonTouchTime;
	#endregion
	
	/// <summary>
	/// Start this instance.
	/// </summary>
    void Start() 
	{
		// get 2 Checked or unchecked button platforms from settings
		currentBGSoundEnableTexture   = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.BackgroundSoundsEnabled)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
		currentSoundFXEnableTexture = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
		currentFacebookConnectEnableTexture = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.IsConnectedToFacebook)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
		currentHelpFindingHiddenObjectsEnableTexture = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.HelpFindingHiddenObjects)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
		currentEnableAntialiasingTexture = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableAntiAliasing)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
		currentEnableExtraGraphicsTexture = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableExtraGraphics)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
		
		// Calculating Scaling aspect ratio which used for scaling
		float XRatio = (float)Screen.width / menuBackgroundOW;
	    float YRatio = (float)Screen.height / menuBackgroundOH;
		// The larger of the two ratios is kept so the 1280x800 background covers the whole screen.
		// On 1920x1080, X = 1.5 and Y = 1.35, so targetAspect is 1.5 and the background becomes
		// 1920x1200, running 120 pixels past the bottom edge.
		if (XRatio > YRatio)
		{
			targetAspect = XRatio;
		}
		else
		{
			targetAspect = YRatio;
		}
		
		// Apply Scaling aspect ratio to backgournd and value text
		menuBackgroundNW = Mathf.FloorToInt(menuBackgroundOW * targetAspect);
		menuBackgroundNH = Mathf.FloorToInt(menuBackgroundOH * targetAspect);
		headerTextNW = Mathf.FloorToInt(headerTextOW * targetAspect);
		headerTextNH = Mathf.FloorToInt(headerTextOH * targetAspect);
		// The header is centred horizontally using integer division. With 1.5, the width is 1125,
		// so on a 1920-wide screen x = 960 - 562 = 398.
		headerPosX = (Screen.width / 2) - (headerTextNW/2);
		
		// Apply Scaling to Backbutton
		ReturnButtonNS = Mathf.RoundToInt(ReturnButtonOS*targetAspect);
		CHKButtonNW = Mathf.RoundToInt(CHKButtonOW*targetAspect);
		// The button is anchored to the bottom-right corner, with unscaled padding. On 1920x1080,
		// x = 1920 - 180 - 15 = 1725 and y = 1080 - 180 - 15 = 885.
		ReturnButtonRect = new Rect(Screen.width - ReturnButtonNS-ReturnButtonPaddingRight,
			Screen.height - ReturnButtonNS-ReturnButtonPaddingBottom,
			ReturnButtonNS,
			ReturnButtonNS);
		
		// load a scaled text to be used to label the settings values
		Font settingsTextFont = (Font) Resources.Load("Fonts/Cookies_Middle");
		
		// initialize values label text style
		settingsLabelStyle = new GUIStyle();
		// The font is 36 at the reference size, so 54 at 1.5. FloorToInt drops fractions.
		settingsLabelStyle.fontSize = Mathf.FloorToInt(36.0f*targetAspect);
		settingsLabelStyle.font = settingsTextFont;
		settingsLabelStyle.normal.textColor = new Color(1f,1f,1f,1f);
		settingsLabelStyle.alignment = TextAnchor.MiddleLeft;
		settingsLabelStyle.stretchWidth = true;
		settingsLabelStyle.stretchHeight = false;
		settingsLabelStyle.imagePosition = ImagePosition.TextOnly;
		settingsLabelStyle.richText = true;
		
		// calulcate text label positions
		 BeginPosXForSettingLabels = Mathf.RoundToInt(Screen.width/8);
		
		// take the spaces between labels to the current aspect
		SettingsLabelFirstTopPadding = SettingsLabelFirstTopPadding * targetAspect;
		// These fields are multiplied in place, so each further pass through Start scales them again.
		SettingsLabelNormalTopPadding = SettingsLabelNormalTopPadding * targetAspect;
		
		// calculate labels position and size
		enableBackgroundSoundLabelRect = new Rect(BeginPosXForSettingLabels,
												  HeaderTextTopPadding + headerTextNH + SettingsLabelFirstTopPadding,												
												  550.0f*targetAspect,
												  CHKButtonNW);

		// Each row starts one checkbox height plus the row padding below the previous row, so the
		// six rows form a fixed-pitch column. At 1.5 with padding 10, the pitch is 75 + 15 = 90.
		enableSoundEffectsLabelRect = new Rect(BeginPosXForSettingLabels,
											   enableBackgroundSoundLabelRect.y+SettingsLabelNormalTopPadding+CHKButtonNW,												
											   550.0f*targetAspect,
											   CHKButtonNW);
		
		enableConnectToFacebook = new Rect(BeginPosXForSettingLabels,
											   enableSoundEffectsLabelRect.y+SettingsLabelNormalTopPadding+CHKButtonNW,												
											   550.0f*targetAspect,
											   CHKButtonNW);
		
		enableHelpFindingHiddenObjects = new Rect(BeginPosXForSettingLabels,
		                                              enableConnectToFacebook.y+SettingsLabelNormalTopPadding+CHKButtonNW,												
		                                              550.0f*targetAspect,
		                                              CHKButtonNW);

		enableAntiAliasing = new Rect(BeginPosXForSettingLabels,
		                                              enableHelpFindingHiddenObjects.y+SettingsLabelNormalTopPadding+CHKButtonNW,												
		                                              550.0f*targetAspect,
		                                              CHKButtonNW);

		enableExtraGraphics = new Rect(BeginPosXForSettingLabels,
                             enableAntiAliasing.y+SettingsLabelNormalTopPadding+CHKButtonNW,
                             550.0f*targetAspect,
                             CHKButtonNW);
		
		// calculate buttons position and size
		buttonEnableBackgroundSoundRect = new Rect(enableBackgroundSoundLabelRect.x+enableBackgroundSoundLabelRect.width + (10.0f*targetAspect),
		                                           enableBackgroundSoundLabelRect.y,
												   CHKButtonNW,
												   CHKButtonNW);
		
		// Each checkbox sits 10 scaled units right of its label's end. At 1.5, x = 240 + 825 + 15
		// = 1080.
		buttonEnableSoundEffectsRect = new Rect(enableSoundEffectsLabelRect.x+enableSoundEffectsLabelRect.width + (10.0f*targetAspect),
		                                        enableSoundEffectsLabelRect.y,
		                                        CHKButtonNW,
		                                        CHKButtonNW);
		
		buttonConnectToFacebookRect = new Rect(enableConnectToFacebook.x+enableConnectToFacebook.width + (10.0f*targetAspect),
		                                        enableConnectToFacebook.y,
		                                        CHKButtonNW,
		                                        CHKButtonNW);
		
		buttonHelpFindingHiddenObjects = new Rect(enableHelpFindingHiddenObjects.x+enableHelpFindingHiddenObjects.width + (10.0f*targetAspect),
		                                        enableHelpFindingHiddenObjects.y,
		                                        CHKButtonNW,
		                                        CHKButtonNW);
		buttonEnableAntialiasingRect = new Rect(enableAntiAliasing.x+enableAntiAliasing.width + (10.0f*targetAspect),
		                                      enableAntiAliasing.y,
		                                      CHKButtonNW,
		                                      CHKButtonNW);
		buttonEnableExtraGraphicsRect = new Rect(enableExtraGraphics.x+enableAntiAliasing.width + (10.0f*targetAspect),
		                                    enableExtraGraphics.y,
		                                    CHKButtonNW,
		                                    CHKButtonNW);
		

		// setup backgourd effect rect
		backgroundEffectRect = new Rect(enableBackgroundSoundLabelRect.x-(80.0f*targetAspect),
		                                enableBackgroundSoundLabelRect.y-(40.0f*targetAspect),
		                                Screen.width - (2.0f *(enableBackgroundSoundLabelRect.x-(60.0f*targetAspect))  ),
		                                (480.0f*targetAspect));

		// to prevent over-clicking of buttons after 2 seconds
		levelLoadedAt = Time.time; 
		
		// connector to facebook
		currentConnector = (FacebookConnector) GetComponent(typeof(FacebookConnector));
	}
	
	/// <summary>
	/// Raises the GU event.
	/// </summary>
	void OnGUI()
	{
		// Draw Background of the Screen
		GUI.DrawTexture(new Rect(0.0f,0.0f,menuBackgroundNW,menuBackgroundNH),MenuBackGroundTexture);
		// The title's top offset is not scaled. Only its size follows targetAspect.
		GUI.DrawTexture(new Rect(headerPosX,HeaderTextTopPadding,headerTextNW,headerTextNH),TitleTexture);
		GUI.DrawTexture(backgroundEffectRect,ItemBackgroundBoxTexture);
		
		// draw items text
		GUI.Label(enableBackgroundSoundLabelRect,"Background Sounds",settingsLabelStyle);
		GUI.Label(enableSoundEffectsLabelRect,"Sound Effects",settingsLabelStyle);
		GUI.Label(enableConnectToFacebook,"Connect To Facebook",settingsLabelStyle);
		GUI.Label(enableHelpFindingHiddenObjects,"Help Finding Hidden Objects",settingsLabelStyle);
		GUI.Label(enableAntiAliasing,"Enable MSAA (anti aliasing)",settingsLabelStyle);
		GUI.Label(enableExtraGraphics,"Enable Extra Graphics",settingsLabelStyle);

		// draw current settings as described by buttons
		GUI.DrawTexture(buttonEnableBackgroundSoundRect,currentBGSoundEnableTexture);
		GUI.DrawTexture(buttonEnableSoundEffectsRect,currentSoundFXEnableTexture);
		GUI.DrawTexture(buttonConnectToFacebookRect,currentFacebookConnectEnableTexture);
		GUI.DrawTexture(buttonHelpFindingHiddenObjects,currentHelpFindingHiddenObjectsEnableTexture);
		GUI.DrawTexture(buttonEnableAntialiasingRect, currentEnableAntialiasingTexture);
		GUI.DrawTexture(buttonEnableExtraGraphicsRect, currentEnableExtraGraphicsTexture);

		// Draw return button
		GUI.color = new Color(1f,1f,1f,0.75f);


		// The 0.75 alpha set by GUI.color applies to draw calls made after it, so the return
		// button is drawn semi-transparent.
		GUI.DrawTexture(ReturnButtonRect,ReturnButtonTexture);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		#region Handle Mouse
		// The return button is tested here, separately from DetectMouseItemClick, so the mouse
		// path has no 2-second delay after the screen loads, unlike the touch path.
		if (Input.GetMouseButtonDown(0))
		{
			mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (ReturnButtonRect.Contains(mousePos))
			{
				// leave Setting so save setting as Saving system checks auto
				clickLoadMainMenu();
			}
			// don't use else here or don't stop buttons clicking :D
		}
		#endregion
		
		#region Handle Touch
		// check if there any touch
		DetectTouchItemClick();
		#endregion
		// Mouse clicks are checked after touches in the same frame. Where a tap is also reported
		// as a mouse click, the same checkbox can reach SettingsButtonClick twice, and its 0.25
		// second guard drops the second call.
		DetectMouseItemClick();
		#region Handle Back Button on android
		
		// check if there any back button clicked on android
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			//return to main menu
			clickLoadMainMenu();
		}
		#endregion		
		
		#region handle Facebook connection if User allowed it
		// check if there any response from Facebook
		if (!authChecked)
		{
			// checking response from facebook if we are not yet checked
			if(currentConnector.GetFacebookResponse().Contains("Login Successful"))
			{
				// The response is polled every frame until one of the two known phrases appears.
				// Any other text leaves authChecked false, and polling continues.
				Debug.LogWarning("FB Login Succcess");
				// save Settings now
				authSuccess = true;
				authChecked = true;
				SettingsManager.Instance.SaveSetting(SettingsKeyEnum.IsConnectedToFacebook,true);
				currentFacebookConnectEnableTexture = ButtonCheckedTexture;

				// request USER information to be saved like first name "name"
				currentConnector.FacebookGenericRequest("me",string.Empty,"GET",string.Empty);
				currentFacebookConnectEnableTexture = ButtonCheckedTexture;			
			}
			else if (currentConnector.GetFacebookResponse().Contains("Login cancelled"))
			{
				// if user cancelled settings should saved so no thing to do
				authChecked = true;
				currentFacebookConnectEnableTexture = ButtonUncheckedTexture;
				// A cancelled login stores false, so the checkbox reflects the real connection
				// state rather than the toggle.
				SettingsManager.Instance.SaveSetting(SettingsKeyEnum.IsConnectedToFacebook,false);
				currentFacebookConnectEnableTexture = ButtonUncheckedTexture;
			}
		}
		
		// if authCheck is done, and there is a user response details for it, then it should be parsed
		// data parsing then should be only happened once
		if (!userDetailsRequested && authChecked && authSuccess && String.IsNullOrEmpty(SettingsManager.Instance.GetStringSettings(SettingsKeyEnum.CurrentFacebookUserName)))
		{
			// try pasring user response for details
			try
			{
				Debug.LogWarning("PARSING FB USER DATA");
				// This block runs every frame while no name is stored. Until the "me" reply
				// replaces the login text, the response is not JSON with a "name" field, so
				// parsing throws and is logged each frame until the reply arrives.
				JsonData fbList = JsonMapper.ToObject(currentConnector.GetFacebookResponse());
				// extract user first name
				string usernamevalue = (string) fbList["name"];
				// save it to settings
				SettingsManager.Instance.SaveStringSetting(SettingsKeyEnum.CurrentFacebookUserName,usernamevalue);
				// mark user details request as done
				// only one user details parsing only to be done
				userDetailsRequested = true;
			}
			catch(System.Exception)
			{
				// don't return user details response here
				// let the game be silent on exception, and it would fetch data next cycle
				Debug.LogError("Cannot parse FB Response:" + currentConnector.GetFacebookResponse());
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Detects the mouse item click.
	/// </summary>
	private void DetectMouseItemClick()
	{
		// Screen coordinates are flipped because Input has its origin at the bottom-left while GUI
		// has it at the top-left. The else-if chain means one click toggles at most one setting.
		if (Input.GetMouseButtonDown(0))
		{
			mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (buttonEnableBackgroundSoundRect.Contains(mousePos))
			{
				//button clicked
				SettingsButtonClick(SettingsKeyEnum.BackgroundSoundsEnabled);
			}
			else if (buttonEnableSoundEffectsRect.Contains(mousePos))
			{
				SettingsButtonClick(SettingsKeyEnum.SoundEffectsEnabled);
			}
			else if (buttonConnectToFacebookRect.Contains(mousePos))
			{
				
				SettingsButtonClick(SettingsKeyEnum.IsConnectedToFacebook);
			}
			else if (buttonHelpFindingHiddenObjects.Contains(mousePos))
			{
				SettingsButtonClick(SettingsKeyEnum.HelpFindingHiddenObjects);
			}
			else if (buttonEnableAntialiasingRect.Contains(mousePos))
			{
				SettingsButtonClick(SettingsKeyEnum.EnableAntiAliasing);
			}
			else if (buttonEnableExtraGraphicsRect.Contains(mousePos))
			{
				SettingsButtonClick(SettingsKeyEnum.EnableExtraGraphics);
			}
		}
	}
	
	/// <summary>
	/// Detects the touch item click.
	/// </summary>
	private void DetectTouchItemClick()
	{
		if (Input.touchCount > 0 )
		{
			// Touch positions are flipped the same way as the mouse before the rect tests.
			foreach (var touch in Input.touches) 
			{
				// resolve issue in some end-devices that don't pass "ended" or "canceled" while click button
				if (touch.phase == TouchPhase.Stationary)
				{
					// Returning here ends the whole scan for this frame, so any touch listed after
					// a stationary one is not looked at until a later frame.
					return; 
				}
				// if there any touch started the save the touchID to work with ending one
				if (touch.phase == TouchPhase.Began)
				{	
					// Only the finger that began a touch can later trigger a button when it ends.
					// -1 means no finger is being tracked.
					touchFingerID = touch.fingerId;
				}

				// if the touch is to return to main page and user click on Return button otherwise no matter of finger ID
				// as this move back to main menu
				if (touch.phase == TouchPhase.Ended && touch.fingerId == touchFingerID && (levelLoadedAt + 2.0f) < Time.time )
				{
					// A touch only returns to the menu once 2 seconds have passed since Start,
					// which keeps a tap carried over from the previous screen from leaving at
					// once.
					if (ReturnButtonRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
					{
						// leave Setting so save setting as Saving system checks auto
						clickLoadMainMenu();
						// clear touch ID; a touch ending anywhere else is left to the checkboxes below.
						touchFingerID = -1;
					}
				}
				
				// check if touch ended or cancelled
				if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
				{
					//make sure that finger ID is the current finger that started touch
					if (touch.fingerId == touchFingerID)
					{
						if (buttonEnableBackgroundSoundRect.Contains(new Vector2(touch.position.x, Screen.height -touch.position.y)))	
						{
							//button clicked
							SettingsButtonClick(SettingsKeyEnum.BackgroundSoundsEnabled);
							// Clearing the ID stops a second ended event from the same finger from
							// toggling again, and the return skips the remaining touches this
							// frame.
							touchFingerID = -1;
							return;
						}
						else if (buttonEnableSoundEffectsRect.Contains(new Vector2(touch.position.x, Screen.height -touch.position.y)))	
						{
							SettingsButtonClick(SettingsKeyEnum.SoundEffectsEnabled);
							touchFingerID = -1;
							return;
						}
						else if (buttonConnectToFacebookRect.Contains(new Vector2(touch.position.x, Screen.height -touch.position.y)))	
						{
							SettingsButtonClick(SettingsKeyEnum.IsConnectedToFacebook);
							touchFingerID = -1;
							return;
						}
						else if (buttonHelpFindingHiddenObjects.Contains(new Vector2(touch.position.x, Screen.height -touch.position.y)))	
						{
							SettingsButtonClick(SettingsKeyEnum.HelpFindingHiddenObjects);
							touchFingerID = -1;
							return;
						}
						else if (buttonEnableAntialiasingRect.Contains(new Vector2(touch.position.x, Screen.height -touch.position.y)))	
						{
							SettingsButtonClick(SettingsKeyEnum.EnableAntiAliasing);
							touchFingerID = -1;
							return;
						}
						else if (buttonEnableExtraGraphicsRect.Contains(new Vector2(touch.position.x, Screen.height -touch.position.y)))	
						{
							SettingsButtonClick(SettingsKeyEnum.EnableExtraGraphics);
							touchFingerID = -1;
							return;
						}
						else
						{
							// The touch ended outside every checkbox, so tracking is dropped and
							// nothing toggles.
							touchFingerID = -1;
							// nothing here as we are out of the button tocuhing(cancelled)
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Settingses the button click.
	/// </summary>
	/// <param name="currentSetting">Current setting.</param>
	private void SettingsButtonClick(SettingsKeyEnum currentSetting)
	{
		// avoid over touching
		if ( (lastButtonTouchTime + 0.25f) > Time.time && lastButtonTouchTime != 0.0f)
		{
			// wait
		}
		else
		{
			// we can serve the touch now
			lastButtonTouchTime = Time.time;
			
			// fetch current setting from manager
			bool settingValue = false;
			// The stored value is read fresh rather than inferred from the texture, so the texture
			// and the setting agree after the toggle.
			settingValue = SettingsManager.Instance.GetBoolSettings(currentSetting);
			
			// toggle the current value
			settingValue = !settingValue;
			// The toggle is saved straight away, so leaving the screen needs no separate save
			// step.
			SettingsManager.Instance.SaveSetting(currentSetting,settingValue);
			
			if (currentSetting == SettingsKeyEnum.BackgroundSoundsEnabled)
			{
				currentBGSoundEnableTexture = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.BackgroundSoundsEnabled)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
				if (settingValue)
				{
					// The AudioSource on this object plays the background music, and it follows
					// the new value at once instead of waiting for the next scene.
					audio.Play();
				}
				else
				{
					audio.Stop();
				}
			}
			
			if (currentSetting == SettingsKeyEnum.SoundEffectsEnabled)
			{
				currentSoundFXEnableTexture = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
			}
			
			// The value saved above is only provisional. Update overwrites IsConnectedToFacebook
			// with the real outcome once the connector reports success or cancel, and clearing
			// authChecked is what makes Update poll again.
			if (currentSetting == SettingsKeyEnum.IsConnectedToFacebook)
			{
				// reset auth check
				authChecked = false;
				// call facebook login api
				currentConnector.FacebookLogout();
				// Logout runs before login so that each toggle starts a fresh login, whatever
				// state the connector was in.
				currentConnector.FacebokLogin();
			}
			
			if (currentSetting == SettingsKeyEnum.HelpFindingHiddenObjects)
			{
				currentHelpFindingHiddenObjectsEnableTexture = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.HelpFindingHiddenObjects)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
			}
			
			if (currentSetting == SettingsKeyEnum.EnableAntiAliasing)
			{
				currentEnableAntialiasingTexture = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableAntiAliasing)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
			}
			if (currentSetting == SettingsKeyEnum.EnableExtraGraphics)
			{
				currentEnableExtraGraphicsTexture = (SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.EnableExtraGraphics)) ? ButtonCheckedTexture : ButtonUncheckedTexture;
			}
		}
	}
	
	/// <summary>
	/// Clicks the load main menu.
	/// </summary>
	private void clickLoadMainMenu()
	{
		// Escape, mouse and touch can all call this, in the same frame or before the scene
		// unloads. The flag makes LoadLevel run only once.
		if (!loadLevelClicked)
		{
			// only load if we have not loaded yet
			Application.LoadLevel("menu_main");
			loadLevelClicked = true;
		}
	}
}
