/*
 * Shows the end-of-round overlay: Awake lays out a label at the top and a continue button centred
 * on screen, scaled by the larger of width/1280 and height/800, OnGUI draws both with the button
 * pulsing in width, and Update turns a click or tap on the button into loading the scene named in
 * NextLevelToLoad. Clicks and taps are ignored for the first two seconds after Awake, while Escape
 * loads menu_main at any time.
 */
using UnityEngine;

public class RoundCompleteCameraGUI : MonoBehaviour
{
    public Texture CompletedTextLabelTexture;
    public Texture ButtonContinueTexture;

    private float CompleteTextLabelNW;
    private float CompleteTextLabelNH;

    private float ButtonContinueNW;
    private float ButtonContinueNH;

    public string NextLevelToLoad;

    private Rect RectCompletedTextLabel;

    private float ButtonContinuePosX;
    private float ButtonContinuePosY;
    private Rect buttonContinueDefaultRect;

    private float CompleteTextLabelOW = 651;
    private float CompleteTextLabelOH = 238;

    private float ButtonContinueOW = 400;
    private float ButtonContinueOH = 200;

    private int menuBackgroundOW = 1280;
    private int menuBackgroundOH = 800;  

    private float targetAspect = 1f;
    private uint direction = 1;

    private Vector2 mousePos;

    /// <summary>
    /// Starts at 0, is set to the id of the last finger that touched down, and becomes -1 after a
    /// release that missed the button.
    /// </summary>
    private int touchFingerID; 

    private float levelLoadedAt;

    // Use this for initialization
    void Awake()
    {
        // calculate target aspect (ratio)
        float ratioXoldToNew = (Screen.width / (float)menuBackgroundOW);
        float ratioYoldToNew = (Screen.height / (float)menuBackgroundOH);

        // decide with aspect to use
        if (ratioXoldToNew > ratioYoldToNew)
        {
            this.targetAspect = ratioXoldToNew;
        }
        else
        {
            this.targetAspect = ratioYoldToNew;
        }

        // show you comleted text
        CompleteTextLabelNW = Mathf.FloorToInt(this.CompleteTextLabelOW * this.targetAspect);
        CompleteTextLabelNH = Mathf.FloorToInt(this.CompleteTextLabelOH * this.targetAspect);

        // The label is centred horizontally 10 pixels from the top; at 1280x800 it is 651x238, so
        // its bottom edge is at y 248.
        this.RectCompletedTextLabel = new Rect((Screen.width / 2) - CompleteTextLabelNW / 2, 10, CompleteTextLabelNW, CompleteTextLabelNH);

        // show continue      
        // ButtonContinue        
        ButtonContinueNW = Mathf.FloorToInt(this.ButtonContinueOW * this.targetAspect);
        ButtonContinueNH = Mathf.FloorToInt(this.ButtonContinueOH * this.targetAspect);

        ButtonContinuePosX = (Screen.width / 2) - ButtonContinueNW / 2;
        // Vertically centred first; at 1280x600 the factor is still 1 and this gives y 200, above
        // the label's bottom at 248, so the check below moves the button to 258.
        ButtonContinuePosY = (Screen.height / 2) - ButtonContinueNH / 2;

        // check if text and button overlap
        if (ButtonContinuePosY < (RectCompletedTextLabel.height + RectCompletedTextLabel.y))
        {
            // move down button
            ButtonContinuePosY = RectCompletedTextLabel.height + RectCompletedTextLabel.y + 10;
        }
        // The hit rectangle is fixed here, so the pulsing width drawn in OnGUI does not change
        // where a tap or click lands.
        buttonContinueDefaultRect = new Rect(ButtonContinuePosX, ButtonContinuePosY, ButtonContinueNW, ButtonContinueNH);
        
		levelLoadedAt = Time.time;
	}
	 

    void OnGUI()
    {
        // reset depth or everything will appear behind level
        GUI.depth = 0;

        // The label is drawn at 90% opacity and the button, further down, at 80%.
        GUI.color = new Color(1f,1f,1f, 0.9f);

        // show your complete text       
        GUI.DrawTexture(RectCompletedTextLabel, this.CompletedTextLabelTexture);

        // show text
        if (ButtonContinueNW <  (this.ButtonContinueOW * this.targetAspect * 1.1f) && direction == 1)
        {        
            // Same pulse as the main menu's play button: grows by deltaTime*40 per OnGUI call up
            // to 1.1 times the base width, then shrinks back to the base width and repeats.
            ButtonContinueNW += (Time.deltaTime * 40f);
            ButtonContinuePosX = (Screen.width / 2) - (ButtonContinueNW / 2);           
        }
        else if (ButtonContinueNW >= (this.ButtonContinueOW * this.targetAspect * 1.1f) && direction == 1)
        {
            direction = 0;
        }
        else if (ButtonContinueNW > (this.ButtonContinueOW * this.targetAspect * 1.0f) && direction == 0)
        { 
            ButtonContinueNW -= (Time.deltaTime * 40f);
             ButtonContinuePosX = (Screen.width / 2) - (ButtonContinueNW / 2);                    
        }
        else if (ButtonContinueNW <= (this.ButtonContinueOW * this.targetAspect * 1.0f) && direction == 0)
        {
            direction = 1;
        }
        else
        {

            ButtonContinueNW = ButtonContinueNW + 1;
        }

        GUI.color = new Color(1f,1f,1f,0.8f);
        // show continue button
        GUI.DrawTexture(new Rect(ButtonContinuePosX, ButtonContinuePosY, ButtonContinueNW, ButtonContinueNH), ButtonContinueTexture);
    }
	
	void Update() {
		
		if(Input.GetMouseButtonDown(0)) {
		
			// Flips y because mouse coordinates count from the bottom and GUI rectangles from the
			// top.
			mousePos= new Vector2(Input.mousePosition.x, (Screen.height-Input.mousePosition.y));
			
			if(buttonContinueDefaultRect.Contains(mousePos) && (levelLoadedAt+2) < Time.time) {
							clicContinue();								
			}
		}
		
		if(Input.touchCount > 0)  {
        		foreach(Touch touch in Input.touches) {
					
					if(touch.phase == TouchPhase.Began) {					
						touchFingerID= touch.fingerId;
					}
					
            		// Only the release of the finger that last touched down counts, and only once
            		// two seconds have passed since Awake.
            		if(touch.phase == TouchPhase.Ended && touch.fingerId == touchFingerID && (levelLoadedAt+2) < Time.time) {
            			
						if(buttonContinueDefaultRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) {
							clicContinue();	
							return;
						}
						
						touchFingerID= -1;
					}
        		}
    		}
				
		if(Input.GetKeyDown(KeyCode.Escape)){
			clickQuit();			
		}
		
	}

    private void clicContinue()
    {
        Application.LoadLevel(this.NextLevelToLoad);
    }

    private void clickQuit()
    {
        Application.LoadLevel("menu_main");
    }
}
