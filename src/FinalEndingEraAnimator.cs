using UnityEngine;

/// <summary>
/// Plays the player's ending animation once the story ending enables it.
/// Should be attached to the player.
/// </summary>
public class FinalEndingEraAnimator : MonoBehaviour {
	
	public AnimationClip endingAnimation;
	private bool isAnimationStarted = false;
	
	void Start () {
		// Stays off until GameEndingController enables it.
		this.enabled = false;
	}
	
	void Update () {
		if (isAnimationStarted) return;
		isAnimationStarted = true;
		animation.CrossFade(endingAnimation.name);
	}
}
