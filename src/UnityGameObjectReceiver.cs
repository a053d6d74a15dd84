/*
 * Every handler stores its argument in FacebookUnityPlugin.response and overwrites the previous
 * value, so the pages show only the latest message.
 */
using UnityEngine;
 
public class UnityGameObjectReceiver : MonoBehaviour 
{  	
	/// <summary>
	/// Only the method name tells success, error and cancel apart; the stored text keeps no record
	/// of which arrived.
	/// </summary>
	public void OnRequestResponse(string response)
    {
        FacebookUnityPlugin.response = response;
    }
	
	public void OnRequestError(string response)
    {
        FacebookUnityPlugin.response = response;
    }
	
	public void OnLoginSuccess(string response)
    {
		FacebookUnityPlugin.response = response;
    }
	
	public void OnLoginError(string response)
    {
        FacebookUnityPlugin.response = response;
    }
	
	public void OnLoginCancel(string response)
    {
        FacebookUnityPlugin.response = response;
    }
	
	public void OnDialogSuccess(string response)
    {
        FacebookUnityPlugin.response = response;
    }
	
	public void OnDialogError(string response)
    {
        FacebookUnityPlugin.response = response;
    }
	
	public void OnDialogCancel(string response)
    {
        FacebookUnityPlugin.response = response;
    }
}
