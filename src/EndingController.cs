using UnityEngine;
using System;

[Serializable]
public class EndingControllerSettingsNormalEnding {
    public Transform DoorRightToAnimate;
    public Transform DoorLeftToAnimate;
    public float AnimationLength;   
}

[Serializable]
public class EndingControllerSettingStoryEnding {
	/// <summary>
	/// Settings for the story ending; the Wait values are in seconds, like the float delays used
	/// with them.
	/// </summary>
	public Transform ExitDoorToDistroy;
	public Transform ExitDoorExplosion;
	public bool SimulateAllChestFounded = false;
    public float WaitToStartFogAnimation = 0.2f;
    public float WaitToStartEraAnimation = 3f;
    public float WaitToStartGamePause = 12f;
    public float WaitToDestroyWall = 0.2f;
    public String LoadScene = String.Empty;
}
