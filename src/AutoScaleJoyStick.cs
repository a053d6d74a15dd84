using UnityEngine;

[RequireComponent (typeof(GUITexture))]
public class AutoScaleJoyStick : MonoBehaviour {
	//define default ratio you are using when you tilt a joystick size
	float defaultAspectRatio = 1.50f;
	// Use this for initialization
	void Start () {
		
		// Rescales the width by 1.5 divided by the real aspect, so on 16:9 a scale of 0.2 becomes
		// about 0.169; the height is untouched.
		float orgScale = transform.localScale.x;
		// Multiplying by 1f makes this a float division instead of an integer one.
		float orgAspectRatio = Screen.width * 1f / Screen.height;
		float scaleAspectRatio = defaultAspectRatio/ orgAspectRatio;
		float scaleDelta = orgScale * scaleAspectRatio;
		
		Vector3 scaleDeltaVector3 = transform.localScale;
		scaleDeltaVector3.Set(scaleDelta, transform.localScale.y ,transform.localScale.z);
		transform.localScale = scaleDeltaVector3;
	}
}
