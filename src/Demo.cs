/*
 * Draws a centred test page that sends login, logout, photo, graph request and dialog calls to
 * FacebookUnityPlugin, after Start has initialised it with the app ID and permission list. Graph
 * path, parameters and state are text fields kept between OnGUI calls and passed on as typed when
 * a button is pressed. The Response field shows the plugin's shared response string and writes any
 * edit back to it.
 */
using UnityEngine;
using System.Collections;
 
public class Demo : MonoBehaviour 
{
	public GUISkin skin;
	
	private static string 	appID = "YOUR_APP_ID";
	private static string[]	permissions = new string[]{ "publish_stream", "manage_pages" };
	
	private string graphPath = "search";
	/// <summary>
	/// Kept and passed as a plain string; this class never parses it.
	/// </summary>
	private string parameters = "{ \"q\" : \"facebook\"}";
	private string state = "searching";
	
	private void Start()
    {
		FacebookUnityPlugin.EnableLog();
        FacebookUnityPlugin.Init(appID, permissions);
    }
  
	private void OnGUI()
    {
		if(skin != null)
			GUI.skin = skin;
		
		// For an 800x600 screen the page is about 615x545 and starts near (92, 27), so it sits
		// centred.
		BeginPage(Screen.width / 1.3f, Screen.height / 1.1f);
		
		if(GUILayout.Button("Login"))
			FacebookUnityPlugin.Login();
		
		if(GUILayout.Button("Logout"))
			FacebookUnityPlugin.Logout();
		
		if(GUILayout.Button("Post Photo"))
			StartCoroutine("PostPhoto");
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Graph Path: ");
		graphPath = GUILayout.TextField(graphPath);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Parameters: ");
		parameters = GUILayout.TextField(parameters);
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("State: ");
		state = GUILayout.TextField(state);
		GUILayout.EndHorizontal();
		
		if(GUILayout.Button("GenericRequest"))
			FacebookUnityPlugin.GenericRequest(graphPath, parameters, state);
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Response: ");
		FacebookUnityPlugin.response = GUILayout.TextField(FacebookUnityPlugin.response);
		GUILayout.EndHorizontal();
		
		if(GUILayout.Button("ShowDialog"))
			FacebookUnityPlugin.ShowDialog(graphPath, parameters);
		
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
	
	/// <summary>
	/// Started by name from OnGUI. Only the PNG bytes reach the plugin, so the texture is destroyed
	/// right after encoding.
	/// </summary>
	IEnumerator PostPhoto()
	{
		
		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		// Actually apply the changes.
		yield return null;
		tex.Apply();
		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);

		FacebookUnityPlugin.PostPhoto(bytes);
	}
}
