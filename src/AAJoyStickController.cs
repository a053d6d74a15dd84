using System.Collections;
using UnityEngine;

public enum OutputForceType
{
	Linear,
	Cubic,
	Exponential
}

/// <summary>
/// Touch joystick built from two child GUITextures, an area and a finger, reporting angle, force
/// from 0 to 1, and a unit direction.
/// </summary>
public class AAJoyStickController : MonoBehaviour
{
	public bool isActive = true;
	
	#region @ GUI Variable 
	Component[] thumbComponents;
	GUITexture 	guiThumbArea;
	GUITexture 	guiThumbFinger;
	
	Transform transformThumbArea;
	Transform transformThumbFinger;
	#endregion
	
	#region @ Public for GUI 
	public bool isDynamicLocation = true;
	public bool isThumbAreaAlwaysVisible;
	public bool isThumbFingerAlwaysVisible;
	
	/// <summary>
	/// This fraction of the screen is subtracted from touches, so (0, 0.05) on a 720 px high screen
	/// draws the thumb 36 px below the finger.
	/// </summary>
	public Vector2 touchOffsetRatio = new Vector2(0, 0);
	
	/**
	 * The areaAvailableRatio is defined relatively to the size of the screen.
	 * The terms x, y refer to the location of the first point of the rectangle
	 * while the terms width and height refer to width and height of the rectangle.
	 * 
	 * A point of reference below are LowerLeft or ( bottom left corner )
	 * 
	 * e.g create the joystick only on the left side of the screen
	 * Rect rect = new Rect(0,0,0.5f,1)
	 * 
	 * Rect rect    JoyStick     Area for touch on screen
	 *               O-------+   
	 * O----+   ->   | Ball  |   ->|--------- reference position         
	 * |    |   ->   |   ┼   |     |    Rect rect
	 * |    |   ->   |       |       |  Joystick Area
	 * +----+        +-------+       | 
	 */
	public Rect areaAvailableRatio = new Rect(0, 0, 0.5f, 1);
	/// <summary>
	/// Zero or less means the radius is taken from the area texture's scale in Start.
	/// </summary>
	public float radiusThumbAreaRatio;
	
	private Vector2 positionInitialThumbArea;
	#endregion
	
	#region @ 2 Joystick for cotnrol each joystick
	/// <summary>
	/// Releasing this joystick deactivates the other one, and moving this joystick activates it
	/// again.
	/// </summary>
	public AAJoyStickController otherJoystickToControl;
	#endregion

	//--------------------------------------------
	// Variable for Thumb Control
	//--------------------------------------------
	#region @ 2 output to control output result
	public OutputForceType forceOutputType;
	/// <summary>
	/// Angle in radians, measured clockwise from straight up, from -π to π.
	/// </summary>
	public float outputAngleRad;
	public float outputForce;
	#endregion
	
	#region @ vector 2 output for easy to use!
	public Vector2 outputXY = Vector2.zero;
	#endregion

	private Vector2 touchOffset;
	private float 	radiusThumbArea;
	private Rect 	areaAvailable;

	/// <summary>
	/// -1 means no finger owns the joystick.
	/// </summary>
	private int lastFingerId = -1;
	private Touch touch = new Touch ();
	
	//--------------------------------------------
	// For FadeFuction
	//--------------------------------------------
	#region @ temp for handle fade function
	private float alphaInitialThumbArea;
	private float alphaInitialThumbFinger;
	#endregion
	
	#region @ time inteval in Fade cotnrol !
	public float timeFadeInThumbArea    = 0.4f;
	public float timeFadeOutThumbArea   = 0.4f;
	public float timeFadeInThumbFinger  = 0.4f;
	public float timeFadeOutThumbFinger = 0.4f;
	
	public float timeReturnBackOrigin = 0.2f;
	#endregion
	
	private Rect disableJoystickArea;
	
	private Vector2 touchPositionFinger;
	
	private bool isHitOnRect;
	private bool hasTouchOnButton;
	/// <summary>
	/// This starts true so no reset runs before the first touch.
	/// </summary>
	private bool isResetPreviously = true;

	//--------------------------------------------
	// Init 
	//--------------------------------------------
	void Start ()
	{
		thumbComponents = GetComponentsInChildren (typeof(GUITexture));
		// The first GUITexture found is the area and the second is the finger; with fewer than
		// two, this throws IndexOutOfRangeException.
		guiThumbArea = (GUITexture)thumbComponents [0];
		guiThumbFinger = (GUITexture)thumbComponents [1];

		// The authored alphas are kept so fading in returns to them.
		alphaInitialThumbArea = guiThumbArea.color.a;
		alphaInitialThumbFinger = guiThumbFinger.color.a;
		
		transformThumbArea = guiThumbArea.transform;
		transformThumbFinger = guiThumbFinger.transform;

		// Converts to pixels, so (0, 0, 0.5, 1) on 1280x720 gives (0, 0, 640, 720).
		areaAvailable.x = areaAvailableRatio.x * Screen.width;
		areaAvailable.y = areaAvailableRatio.y * Screen.height;
		areaAvailable.width = areaAvailableRatio.width * Screen.width;
		areaAvailable.height = areaAvailableRatio.height * Screen.height;

		touchOffset = new Vector2 (touchOffsetRatio.x * Screen.width, touchOffsetRatio.y * Screen.height);
		radiusThumbArea = radiusThumbAreaRatio * Screen.width;
		
		// Default Radius  is set according to the scale of guiThumbArea.
		if (radiusThumbArea <= 0) {
			// Half the area's width scale; for example, 0.2 on 1280 px gives a 128 px radius.
			radiusThumbArea = transformThumbArea.localScale.x * Screen.width / 2;
		}
		
		// Get Initial Position of guiThumbArea 
		// Transform returns the value in the scale of 0 to 1, not Pixel Coordinate.
		// To convert the postion to pixel coordinate, it needs to be multiply by
		// Screen.width and Screen.height
		positionInitialThumbArea = new Vector2 (
			transformThumbArea.position.x * Screen.width, 
			transformThumbArea.position.y * Screen.height);
		
		// Always Visible
		// if it is not always show , the texture color will be set to transparent color
		if (isThumbAreaAlwaysVisible == false) {
			guiThumbArea.color = new Color (
				guiThumbArea.color.r,
				guiThumbArea.color.g,
				guiThumbArea.color.b, 
				0);
		}
		
		if (isThumbFingerAlwaysVisible == false) {
			guiThumbFinger.color = new Color (
				guiThumbFinger.color.r,
				guiThumbFinger.color.g,
				guiThumbFinger.color.b, 
				0);
		}
		
		// Right half in pixels using integer division, so a 1281 px screen starts it at x = 640.
		disableJoystickArea = new Rect (Screen.width/2, 0, Screen.width/2, Screen.height);
	}

	void Disable ()
	{
		gameObject.SetActive (false);
	}

	//--------------------------------------------
	// Function in case of Touching location
	// Set defalut values
	// -------------------------------------------
	private void Reset ()
	{
		//send signal to deactivate other joystick
		if (otherJoystickToControl) {
			otherJoystickToControl.isActive = false;
		}

		StartCoroutine (ReturnBackThumbFingerToOrigin (timeReturnBackOrigin));
		outputForce = 0;
		outputAngleRad = 0;
		outputXY = Vector2.zero;
		lastFingerId = -1;	

		if (isThumbAreaAlwaysVisible == false) {
			StartCoroutine (FadeOutCoroutine (guiThumbArea, timeFadeOutThumbArea, 0));
		}
		
		if (isThumbFingerAlwaysVisible == false) {
			StartCoroutine (FadeOutCoroutine (guiThumbFinger, timeFadeOutThumbFinger, 0));
		}
	}
	
	//--------------------------------------------
	// back to original place when remove finger 
	// from the field location
	//--------------------------------------------
	IEnumerator ReturnBackThumbFingerToOrigin (float timeToReturnBack)
	{
		// Moves the finger inset linearly back to 0, its transform position. With zero duration,
		// the division gives infinity, which the clamp turns into 1, so the finger snaps home.
		float initialPositionX = guiThumbFinger.pixelInset.x;
		float initialPositionY = guiThumbFinger.pixelInset.y;
		float time = 0;
		while (time <= timeToReturnBack) {
			time += Time.deltaTime;
			float timePercent = Mathf.Clamp (time / timeToReturnBack, 0, 1);
			guiThumbFinger.pixelInset = new Rect (
				initialPositionX + (0 - initialPositionX) * timePercent, 
				initialPositionY + (0 - initialPositionY) * timePercent,
				guiThumbFinger.pixelInset.width,
				guiThumbFinger.pixelInset.height);
			yield return null;
		}
		
	}

	//--------------------------------------------
	// Send current position to set location of 
	// thumb area, which contains thumb finger
	//--------------------------------------------
	private void showThumbArea (Vector2 centerPositionThumbArea)
	{
		// GUITexture positions are 0 to 1 viewport units, so x = 320 on 1280 px becomes 0.25; z is
		// kept to preserve draw order.
		float centerPositionX = centerPositionThumbArea.x / Screen.width;
		float centerPositionY = centerPositionThumbArea.y / Screen.height;
		
		transformThumbArea.position = new Vector3 (
			centerPositionX, 
			centerPositionY, 
			transformThumbArea.position.z);
			
		transformThumbFinger.position = new Vector3 (
			centerPositionX, 
			centerPositionY, 
			transformThumbFinger.position.z);

		// Later distances and angles are measured from this new centre.
		positionInitialThumbArea = centerPositionThumbArea;
	}
	
	//--------------------------------------------
	// only change location of Thumb Finger
	// according the x,y coordinate in the filed
	//--------------------------------------------
	private void showThumbFinger (Vector2 touchPositionFinger)
	{
		float distance = Vector2.Distance (touchPositionFinger, positionInitialThumbArea);

		// The arguments are (dx, dy), so 0 is up and Sin and Cos give x and y; a touch straight
		// right gives π/2 and outputXY (1, 0). At the exact centre, outputXY is (0, 1) with zero
		// force.
		this.outputAngleRad = Mathf.Atan2 (
			touchPositionFinger.x - positionInitialThumbArea.x,
			touchPositionFinger.y - positionInitialThumbArea.y);
		
		this.outputXY = new Vector2 (
				Mathf.Sin (outputAngleRad),
				Mathf.Cos (outputAngleRad)
		);

		// All three curves give 0 at the centre and 1 at the rim; at half radius they give 0.5,
		// 0.25 and about 0.378.
		if (distance <= radiusThumbArea) {

			if (forceOutputType == OutputForceType.Linear) {
				outputForce = distance / radiusThumbArea;
			}
			else if (forceOutputType == OutputForceType.Cubic) {
				outputForce = distance * distance / (radiusThumbArea * radiusThumbArea);
			}
			else if (forceOutputType == OutputForceType.Exponential) {
				outputForce = (Mathf.Exp (distance / radiusThumbArea) - 1) / (Mathf.Exp (1) - 1);
			}
			else {
				print ("Error - Unknown output force Type " + forceOutputType);
			}

			guiThumbFinger.pixelInset = new Rect (
				touchPositionFinger.x - positionInitialThumbArea.x,
				touchPositionFinger.y - positionInitialThumbArea.y,
				guiThumbFinger.pixelInset.width,
				guiThumbFinger.pixelInset.height);
		}
		else {
			// Beyond the rim, force is pinned to 1 and the finger sits on the rim at the same
			// angle, for example (128, 0) for r = 128 at π/2.
			outputForce = 1;
			guiThumbFinger.pixelInset = new Rect (
				radiusThumbArea * Mathf.Sin (outputAngleRad),
				radiusThumbArea * Mathf.Cos (outputAngleRad),
				guiThumbFinger.pixelInset.width,
				guiThumbFinger.pixelInset.height);
		}
		
		//send signal to activate other joystick
		if (otherJoystickToControl != null && otherJoystickToControl.isActive == false) {
			otherJoystickToControl.isActive = true;
		}
	}
	
	//--------------------------------------------
	// Function for Fade area 
	//--------------------------------------------
	IEnumerator FadeInCoroutine (GUITexture guiTextureForFadeIn, float timeFadeIn, float alphaAfterFadeIn)
	{
		float alphaInitial = guiTextureForFadeIn.color.a;
		float time = 0;
		while (time <= timeFadeIn) {
			time += Time.deltaTime;
			// timePercent can exceed 1 on the last step, so the assignment after the loop pins the
			// exact target alpha.
			float timePercent = time / timeFadeIn;
			guiTextureForFadeIn.color = new Color (
				guiTextureForFadeIn.color.r, 
				guiTextureForFadeIn.color.g,
				guiTextureForFadeIn.color.b,
				alphaInitial + (alphaAfterFadeIn - alphaInitial) * timePercent);
				
			yield return new WaitForSeconds (0.01f);
		}

		//just a guarantee that alpha will have the visible
		guiTextureForFadeIn.color = new Color (
				guiTextureForFadeIn.color.r,
				guiTextureForFadeIn.color.g,
				guiTextureForFadeIn.color.b,
				alphaAfterFadeIn);		
	}
	//--------------------------------------------
	IEnumerator FadeOutCoroutine (GUITexture guiTextureForFadeOut, float timeFadeOut, float alphaAfterFadeOut)
	{
		float alphaInitial = guiTextureForFadeOut.color.a;
		float time = 0;
		while (time <= timeFadeOut) {
			time += Time.deltaTime;
			float timePercent = time / timeFadeOut;
			guiTextureForFadeOut.color = new Color (
				guiTextureForFadeOut.color.r, 
				guiTextureForFadeOut.color.g,
				guiTextureForFadeOut.color.b,
				alphaInitial - (alphaInitial - alphaAfterFadeOut) * timePercent);
				
			yield return null;
		}
		
		//just a guarantee that alpha will have the visible
		guiTextureForFadeOut.color = new Color (
				guiTextureForFadeOut.color.r,
				guiTextureForFadeOut.color.g,
				guiTextureForFadeOut.color.b,
				alphaAfterFadeOut);		
	}
	
	//--------------------------------------------
	// Main Function
	//--------------------------------------------
	void Update ()
	{
		if (isActive == false) 
		{
			// Reset starts coroutines, so the flag keeps it to once per deactivation.
			if(isResetPreviously == false)
			{
				Reset ();
				isResetPreviously = true;
			}
		} 
		else 
		{
			TouchControlForJoystick ();
		}
	}
	
	//--------------------------------------------
	private void TouchControlForJoystick ()
	{
		int touchCount = Input.touchCount;
		if (touchCount > 0) {
			// Any touch marks state as dirty so that a later release triggers one reset.
			isResetPreviously = false;
			hasTouchOnButton = false;

			for (int i = 0; i < touchCount; i++) {
				touch = Input.GetTouch (i);
				// The offset applies only to the output position; hit tests use the raw touch
				// position.
				touchPositionFinger = touch.position - touchOffset; 
				isHitOnRect = areaAvailable.Contains (touch.position);

				// only left side of the screen can control joystick
				if(disableJoystickArea.Contains(touch.position))
				{
					continue;
				}
				// Touch on button	
				if (isHitOnRect && lastFingerId == -1) 
				{
					hasTouchOnButton = true;
					lastFingerId = touch.fingerId;

					if (isThumbAreaAlwaysVisible == false) {
						StartCoroutine (FadeInCoroutine (guiThumbArea, timeFadeInThumbArea, alphaInitialThumbArea));
					}

					if (isThumbFingerAlwaysVisible == false) {
						StartCoroutine (FadeInCoroutine (guiThumbFinger, timeFadeInThumbFinger, alphaInitialThumbFinger));
					}

					// In dynamic mode the area re-centres under the finger, so the first frame
					// reports no direction.
					if (isDynamicLocation == true) {
						showThumbArea (touchPositionFinger);
					} 
					else 
					{
						showThumbFinger (touchPositionFinger);
					}
				} 
				// increases the consistency 
				// for wandering finger out of control area
				else if (isHitOnRect && lastFingerId == touch.fingerId) {
					hasTouchOnButton = true;
					showThumbFinger (touchPositionFinger);
				} 
				else if (lastFingerId == touch.fingerId)
				{
					Reset ();
					isResetPreviously = true;
				}
			}

			// A frame with touches but none claimed or owned inside the area resets the stick once.
			if (hasTouchOnButton == false && lastFingerId != -1) {
				Reset ();
				isResetPreviously = true;
			}
		} 
		else if (isResetPreviously == false)  
		{
		    //Cases of Releasing Mouse Button
			Reset ();
			isResetPreviously = true;
		}
	}


}
