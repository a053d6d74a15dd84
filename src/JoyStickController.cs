using UnityEngine;

/// <summary>
/// The jump and fire touch pads on the right half of the screen, the half AAJoyStickController leaves
/// free. A pad counts in the frame a touch begins on it, never while this controller or that pad is
/// disabled.
/// </summary>
public class JoyStickController : MonoBehaviour {
	
	public GUITexture currentJumpPad;
	public GUITexture currentFirePad;
	
	public bool getIsJump() {
		return isPadTouched(currentJumpPad);
	}
	
	public bool getIsFire() {
		return isPadTouched(currentFirePad);
	}
	
	private bool isPadTouched(GUITexture pad) {
		if (!this.enabled || pad == null || !pad.enabled) {
			return false;
		}
		
		foreach (Touch touch in Input.touches) {
			// Touch positions and the pad's screen rect both have their origin at the bottom left.
			if (touch.phase == TouchPhase.Began && pad.HitTest(touch.position)) {
				return true;
			}
		}
		return false;
	}
}
