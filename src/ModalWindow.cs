using UnityEngine;

/// <summary>
/// Tells whether a dialog is shown on this screen; none is until something shows one.
/// </summary>
public class ModalWindow : MonoBehaviour {
	
	public bool IsWindowDisplayed = false;
}
