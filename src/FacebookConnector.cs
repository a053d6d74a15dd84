using UnityEngine;

/// <summary>
/// The screens' way to FacebookUnityPlugin: login, logout, the last response, requests and score posts.
/// Should be attached to the camera of the settings screen and of each level.
/// </summary>
public class FacebookConnector : MonoBehaviour {
	
	private static string[] permissions = new string[]{ "publish_stream" };
	
	void Awake () {
		// Init runs once for the whole game; later calls do nothing.
		FacebookUnityPlugin.Init(SettingsManager.Instance.GetFacebookAppID, permissions);
	}
	
	public void FacebokLogin() {
		FacebookUnityPlugin.Login();
	}
	
	public void FacebookLogout() {
		FacebookUnityPlugin.Logout();
	}
	
	public string GetFacebookResponse() {
		return FacebookUnityPlugin.response;
	}
	
	public void FacebookGenericRequest(string graphPath, string parameters, string method, string state) {
		FacebookUnityPlugin.GenericRequest(graphPath, parameters, method, state);
	}
	
	// Automatic posts are made at the end of the round, manual ones from its post button.
	public void PostScoreAuto(string levelName, int score) {
		PostScore(levelName, score);
	}
	
	public void PostHighScoreAuto(string levelName, int score) {
		PostHighScore(levelName, score);
	}
	
	public void PostScoreManual(string levelName, int score) {
		PostScore(levelName, score);
	}
	
	public void PostHighScoreManual(string levelName, int score) {
		PostHighScore(levelName, score);
	}
	
	private void PostScore(string levelName, int score) {
		FacebookUnityPlugin.PostMessage("I scored " + score + " points on level " + levelName + "!");
	}
	
	private void PostHighScore(string levelName, int score) {
		FacebookUnityPlugin.PostMessage("New high score! I scored " + score + " points on level " + levelName + "!");
	}
}
