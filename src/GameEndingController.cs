/*
 * Ends a level when the player enters this trigger holding the required chest count, and runs one
 * of two sequences. The normal ending plays door animations and sounds, waits, unlocks the level
 * and reports to the camera's InGameMenuHandler. The final-group ending unlocks the level, freezes
 * player control and starts four timed coroutines that run in parallel, each timed from the same
 * moment. A debug flag can start the final-group ending without the trigger.
 */
using UnityEngine;
using System.Collections;

/*
 * Simple Component to handle level ending.
 * Has some extra features about ending game
 */
[System.Serializable]
public class EndingControllerSettingsNormalEnding
{
	
	/// <summary>
	/// Seconds between starting the door animations and unlocking the level.
	/// </summary>
	public float AnimationLength = 3f;
	public Transform DoorRightToAnimate;
	public Transform DoorLeftToAnimate;
}
[System.Serializable]
public class EndingControllerSettingStoryEnding
{
	public bool SimulateAllChestFounded = false;
	public string LoadScene = "GameSelection";
	
	public Transform ExitDoorExplosion;
	public Transform ExitDoorToDistroy;
	/// <summary>
	/// Each wait counts from when the final ending starts, not from the previous step. With these
	/// defaults the wall goes at 0.5 s, the fog starts at 1.5 s, the era animation at 3.7 s and the
	/// scene loads at 14 s.
	/// </summary>
	public float WaitToStartFogAnimation = 1.5f;
	public float WaitToStartEraAnimation = 3.7f;
	public float WaitToStartGamePause = 14f;
	public float WaitToDestroyWall = 0.5f;
	
}
[RequireComponent(typeof(BoxCollider))]
public class GameEndingController : MonoBehaviour {
	private InGameMenuHandler currentCameraGameHandler;
	
	public bool IsFinalLevelGroupEnding = false;
	public EndingControllerSettingsNormalEnding SettingsDefaultEnding;
	public EndingControllerSettingStoryEnding SettingsStoryEnding;
	private bool _areDebugChangesSet;
	private bool _isEndingStarted;
	// Use this for initialization
	
	void Start () 
	{	
		// Cached once; both ending paths call into this handler, so the main camera must carry an
		// InGameMenuHandler.
		currentCameraGameHandler = Camera.main.GetComponent(typeof(InGameMenuHandler)) as InGameMenuHandler;
		
	}
	void OnTriggerEnter(Collider coll)
	{
		// The level ends only when the found chest count equals RequiredChests exactly, and only once.
		if(coll.tag == "Player")
			if(currentCameraGameHandler.getFoundedChests() == currentCameraGameHandler.RequiredChests && !_isEndingStarted)
			{
				// Set before any coroutine starts, so further trigger contacts cannot restart the
				// ending.
				_isEndingStarted = true;
				if(!IsFinalLevelGroupEnding)
				{
					animateDefaultEndingObjects();
					StartCoroutine( EndDefaultGame() );
				}
				else
				{
					StartFinalLevelGroupEnding();
				}
			}
	}
	void Update()
	{
		if(!SettingsStoryEnding.SimulateAllChestFounded)
		{
			return ;
		}
		if(_areDebugChangesSet == true)
			return;
		// Latched so the debug ending runs only once for this component.
		_areDebugChangesSet= true;
		StartFinalLevelGroupEnding();
		
	}
	IEnumerator EndDefaultGame()
	{
		yield return new WaitForSeconds(SettingsDefaultEnding.AnimationLength);
		SettingsManager.Instance.UnlockLevel(Application.loadedLevelName);
		// Called with an empty name and this object once the door animation has had time to play.
		currentCameraGameHandler.findObject(string.Empty, this.gameObject);
	}
	void animateDefaultEndingObjects()
	{
		// Each door, and its Animation and AudioSource, may be absent; missing ones are skipped.
		if(SettingsDefaultEnding.DoorRightToAnimate != null
			&& SettingsDefaultEnding.DoorRightToAnimate.animation != null)
			SettingsDefaultEnding.DoorRightToAnimate.animation.Play();
		if(SettingsDefaultEnding.DoorLeftToAnimate != null
			&& SettingsDefaultEnding.DoorLeftToAnimate.animation != null)
			SettingsDefaultEnding.DoorLeftToAnimate.animation.Play();
		
		if(SettingsDefaultEnding.DoorRightToAnimate != null
			&& SettingsDefaultEnding.DoorRightToAnimate.audio != null)
			SettingsDefaultEnding.DoorRightToAnimate.audio.Play();
		
		if(SettingsDefaultEnding.DoorLeftToAnimate != null
			&& SettingsDefaultEnding.DoorLeftToAnimate.audio != null)
			SettingsDefaultEnding.DoorLeftToAnimate.audio.Play();
	}
	void StartFinalLevelGroupEnding()
	{
		SettingsManager.Instance.UnlockLevel(Application.loadedLevelName);
		SettingsStoryEnding.ExitDoorExplosion.gameObject.SetActive(true);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		ThirdPersonControllerAdvanced controller = player.GetComponent(typeof(ThirdPersonControllerAdvanced)) as ThirdPersonControllerAdvanced;
		JoyStickController joyStickController = player.GetComponent(typeof(JoyStickController)) as JoyStickController;
		AAJoyStickController joyStickAAController = player.GetComponent(typeof(AAJoyStickController)) as AAJoyStickController;
		// The player is crossfaded to idle before its controllers are disabled, so it stays in the
		// idle animation. The AA joystick controller may be absent; the other two are used without
		// a null check.
		controller.animation.CrossFade(controller.idleAnimation.name);
		controller.enabled = false;
		joyStickController.enabled = false;
		if(joyStickAAController != null)
			joyStickAAController.enabled = false;
		
		currentCameraGameHandler.notifyHandlerFromExtraTime(100f);
		StartCoroutine( StartFogAnimationTimed() );
		StartCoroutine( FinalEndingEraAnimationTimed(player) );
		StartCoroutine( DestroyFinalGameWall() );
		StartCoroutine( EndFinalGameTimed() );
	}
	IEnumerator StartFogAnimationTimed()
	{
		yield return new WaitForSeconds(SettingsStoryEnding.WaitToStartFogAnimation) ;
		FogAnimationController _fogController = Camera.mainCamera.GetComponent(typeof(FogAnimationController)) as FogAnimationController;
		_fogController.enabled = true;
	}
	IEnumerator FinalEndingEraAnimationTimed(GameObject era)
	{
		yield return new WaitForSeconds(SettingsStoryEnding.WaitToStartEraAnimation);
		// The player object must carry a FinalEndingEraAnimator, and this step enables it.
		FinalEndingEraAnimator ctrl = era.GetComponent(typeof(FinalEndingEraAnimator)) as FinalEndingEraAnimator;
		ctrl.enabled =true;
	}
	IEnumerator EndFinalGameTimed()
	{
		yield return new WaitForSeconds(SettingsStoryEnding.WaitToStartGamePause);
		Application.LoadLevel(SettingsStoryEnding.LoadScene);
	}
	IEnumerator DestroyFinalGameWall()
	{
		yield return new WaitForSeconds(SettingsStoryEnding.WaitToDestroyWall);
		Destroy(SettingsStoryEnding.ExitDoorToDistroy.gameObject);
	}
}
