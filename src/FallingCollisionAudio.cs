/*
 * Plays a clip once, at the contact point, the first time this object hits a collider with the
 * configured tag, provided sound effects are enabled in settings.
 */
using UnityEngine;

public class FallingCollisionAudio : MonoBehaviour {
	
	public AudioClip SoundToPlayOnCollision;
	public string PlayOnHitTag;
	private bool soundAlreadyPlayed = false;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnCollisionEnter(Collision collision)
    {	
		if (soundAlreadyPlayed) return;
		if (string.IsNullOrEmpty(PlayOnHitTag)) return;
		if (!SettingsManager.Instance.GetBoolSettings(SettingsKeyEnum.SoundEffectsEnabled)) return;
		
        foreach (ContactPoint contact in collision.contacts)
        {
            if (contact.otherCollider.tag == PlayOnHitTag)
            {
				// Set before playing so every later collision returns at once and the sound never
				// repeats.
				soundAlreadyPlayed = true;
				AudioSource.PlayClipAtPoint(SoundToPlayOnCollision, contact.point);
				break;
            }
        }
    }
}
