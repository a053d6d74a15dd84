/*
 * Draws a centred page for login, logout and posting a typed message through FacebookUnityPlugin,
 * after Start has initialised it with the app ID and permission. The Response field shows the
 * plugin's shared response string and writes edits back to it.
 */
using UnityEngine;
 
public class SimpleDemo : MonoBehaviour 
{
	public GUISkin skin;
	
	private static string 	appID = "YOUR_APP_ID";
	private static string[]	permissions = new string[]{ "publish_stream" };
	
	/// <summary>
	/// Starts empty and keeps what is typed across OnGUI calls until Post Message sends it.
	/// </summary>
	private string message = string.Empty;
	
	private void Start()
    {
		FacebookUnityPlugin.EnableLog();
        FacebookUnityPlugin.Init(appID, permissions);
    }
  
	private void OnGUI()
    {
		if(skin != null)
			GUI.skin = skin;
		
		BeginPage(Screen.width / 1.3f, Screen.height / 1.1f);
		
		if(GUILayout.Button("Login"))
			FacebookUnityPlugin.Login();
		
		if(GUILayout.Button("Logout"))
			FacebookUnityPlugin.Logout();
		
		GUILayout.Label("Post Message: ");
		message = GUILayout.TextField(message);
		
		if(GUILayout.Button("Post Message"))
			FacebookUnityPlugin.PostMessage(message);
		
		GUILayout.Label("Response: ");
		FacebookUnityPlugin.response = GUILayout.TextField(FacebookUnityPlugin.response);
		
		EndPage();
    }
	
	private void BeginPage(float width, float height)
	{
		GUILayout.BeginArea(new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height));
	}
 
	private void EndPage()
	{
		GUILayout.EndArea();
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
}
