using UnityEngine;

/// <summary>
/// Level picker overlay: draws the title and a return button, and goes back to the main menu on the
/// back key, a tap or a click on that button. A tap or a click on an open level cube loads that level
/// through the launcher.
/// </summary>
public class LevelSelectorCameraGUI : MonoBehaviour {

	public Texture GameTitleTexture;
	public Texture ReturnButtonTexture;
	
	public int ReturnButtonPaddingRight= 15;
	public int ReturnButtonPaddingBottom= 15;
	
	private int t_TitleTextureHeight= 150;
	private int t_TitleTextureWidth= 436;
	private int t_ReturnBtnTextureHeight= 75;
	private int t_ReturnBtnTextureWidth= 75;
	
	private int t_TitleTexturePosX;
	private int t_TitleTexturePosY;
	
	private int t_ReturnButtonPosX;
	private int t_ReturnButtonPosY;
	
	private Rect titleContainerRect= new Rect(0, 0, 0, 0);
	private Rect ReturnButtonContainerRect= new Rect(0, 0, 0, 0);
	
	private Vector2 mousePos;
	
	private bool loadLevelClicked= false;
	
	private ModalWindow currentModalWindow;
	
	// Use this for initialization
	void Start () {
		
		// calc the required sizes
		t_TitleTexturePosX = Screen.width/2 - t_TitleTextureWidth/2;
		// The title's Y position is never set, so it stays 0 and the title sits at the top edge.
		titleContainerRect = new Rect(t_TitleTexturePosX, t_TitleTexturePosY, t_TitleTextureWidth, t_TitleTextureHeight);
		
		// Anchors the 75x75 return button to the bottom-right corner; on 1280x800 with 15px
		// padding it lands at (1190, 710).
		t_ReturnButtonPosX = Screen.width - t_ReturnBtnTextureWidth - ReturnButtonPaddingRight;
		t_ReturnButtonPosY = Screen.height - t_ReturnBtnTextureHeight - ReturnButtonPaddingBottom;
		
		ReturnButtonContainerRect = new Rect(t_ReturnButtonPosX, t_ReturnButtonPosY, t_ReturnBtnTextureWidth, t_ReturnBtnTextureHeight);	
		
		// May be null when no ModalWindow is on this object; Update then ignores the back key
		// altogether.
		currentModalWindow = GetComponent(typeof(ModalWindow)) as ModalWindow;
	}
	
	void Update() {
	
		// The back key only leaves while no modal window is showing, so Escape can close a dialog
		// first without also leaving the screen.
		if(Input.GetKeyDown(KeyCode.Escape) && currentModalWindow != null && currentModalWindow.IsWindowDisplayed == false){
			loadMainMenu();			
		}
		
		if(Input.touchCount > 0)  {
        		foreach(Touch touch in Input.touches) {
            		if(touch.phase == TouchPhase.Ended) {
            			// check if the return button has been pressed
            			if(ReturnButtonContainerRect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y))) {		   
							loadMainMenu();
          				}
          				loadSelectedLevel(touch.position);
            		}
        		}
    		}
		
		if(Input.GetMouseButtonDown(0)) {
		
			mousePos = new Vector2(Input.mousePosition.x, (Screen.height-Input.mousePosition.y));
			
			// rect clicked
			if(ReturnButtonContainerRect.Contains(mousePos)) {		     
				loadMainMenu();		
			}			 
			loadSelectedLevel(Input.mousePosition);
            
		}
	}
	
	void OnGUI () {
	
		// Draw title			
		GUI.DrawTexture(titleContainerRect, GameTitleTexture);
			// GUI.color stays set across draw calls, so this 75% alpha applies to the return
			// button and, from the next frame on, to the title as well.
			GUI.color = new Color(1f,1f,1f,0.75f);
		// Draw return button
		GUI.DrawTexture(ReturnButtonContainerRect, ReturnButtonTexture);		
	}
	
	private void loadSelectedLevel(Vector3 screenPoint) {
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(screenPoint), out hit)) {
			LevelSelectorMenuItemBehaviour levelCube = hit.transform.GetComponent(typeof(LevelSelectorMenuItemBehaviour)) as LevelSelectorMenuItemBehaviour;
			// a locked cube does nothing
			if(levelCube != null && levelCube.getIsActive() && loadLevelClicked == false) {
				loadLevelClicked = true;
				SceneLoaderEngine loader = GameObject.FindGameObjectWithTag("LevelLoader").GetComponent(typeof(SceneLoaderEngine)) as SceneLoaderEngine;
				loader.setLevelNameToLoad(levelCube.getLevelName());
				Application.LoadLevel("launcher");
			}
		}
	}
	
	private void loadMainMenu() {
		// Guards against a double tap or a touch plus a click in one frame starting the scene load
		// twice.
		if(loadLevelClicked == false) {
			loadLevelClicked = true;
			Application.LoadLevel("menu_main");
		}
	}
}
