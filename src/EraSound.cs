using UnityEngine;

/// <summary>
/// The player's sound effects by index: 0 extra speed or time, 2 fire, 3 jump, 4 key found.
/// </summary>
public class EraSound : MonoBehaviour {
	
	public AudioClip[] audioClips;
	
	public void PlayAudioClip(int clipIndex) {
		AudioSource.PlayClipAtPoint(audioClips[clipIndex], transform.position);
	}
}
