// Stand-in for the Java side of the social plug-in (com.rentarel.socialpluginunity.FacebookUnityPlugin),
// reached through the Android bridge. It answers as the plug-in does, by a message to every object of the
// scene that holds a UnityGameObjectReceiver. Its user, and whether that user cancels the login, are set
// by its caller.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace com.rentarel.socialpluginunity
{
	public static class FacebookUnityPlugin
	{
		public static string UserId = "";
		public static string UserName = "";
		public static bool CancelsLogin;
		/// <summary>What was posted: messages, and photos as their size.</summary>
		public static List<string> Feed = new List<string>();
		private static bool signedIn;

		public static void Init(string appID, string[] permissions, bool forceDialogAuth) { }
		public static void EnableLog() { }

		public static void Login()
		{
			if (CancelsLogin) { Answer("OnLoginCancel", "Login cancelled"); return; }
			signedIn = true;
			Answer("OnLoginSuccess", "Login Successful");
		}

		public static void Logout() { signedIn = false; }

		public static void PostMessage(string message) { Post(message); }
		public static void PostPhoto(byte[] bytes) { Post("photo, " + bytes.Length + " bytes"); }

		public static void GenericRequest(string graphPath, string parameters, string state)
		{
			GenericRequest(graphPath, parameters, "GET", state);
		}

		public static void GenericRequest(string graphPath, string parameters, string method, string state)
		{
			string path = graphPath.Trim('/');
			if (!signedIn) Answer("OnRequestError", "Not logged in");
			else if (path == "me" && method == "GET")
				Answer("OnRequestResponse", JsonSerializer.Serialize(new Dictionary<string, string> { { "id", UserId }, { "name", UserName } }));
			else if (path == "me/feed" && method == "GET") Answer("OnRequestResponse", JsonSerializer.Serialize(Feed));
			else if (path == "me/permissions" && method == "DELETE")
			{
				signedIn = false;
				Answer("OnRequestResponse", "true");
			}
			else Answer("OnRequestError", "Unsupported request: " + method + " /" + path);
		}

		public static void ShowDialog(string graphPath, string parameters)
		{
			if (!signedIn) Answer("OnDialogError", "Not logged in");
			else Answer("OnDialogSuccess", "Dialog " + graphPath + " closed");
		}

		private static void Post(string message)
		{
			if (!signedIn) { Answer("OnRequestError", "Not logged in"); return; }
			Feed.Add(message);
			Answer("OnRequestResponse", JsonSerializer.Serialize(new Dictionary<string, string> { { "id", UserId + "_" + Feed.Count } }));
		}

		private static void Answer(string method, string message)
		{
			foreach (GameObject go in EngineHost.AllObjects())
				if (go.GetComponent("UnityGameObjectReceiver") != null) go.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
