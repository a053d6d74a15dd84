// Stand-in for the Unity engine (UnityEngine): the Android bridge and WWW. A Java class is reached through
// the C# stand-in class whose full name is the Java class name; with none, the call is printed.
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private string javaName;
		private Type standIn;

		internal AndroidJavaObject(string javaName, bool isClass)
		{
			this.javaName = javaName;
			if (isClass)
				standIn = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(javaName)).FirstOrDefault(t => t != null);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }

		public T GetStatic<T>(string fieldName)
		{
			Console.WriteLine("[android] " + javaName + "." + fieldName);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(javaName + "." + fieldName, false);
			return default(T);
		}

		private void Invoke(string methodName, object[] args)
		{
			MethodInfo method = standIn == null ? null : standIn.GetMethods(BindingFlags.Public | BindingFlags.Static)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method != null) { method.Invoke(null, args); return; }
			Console.WriteLine("[android] " + javaName + "." + methodName + "(" + string.Join(", ", args.Select(Show)) + ")");
		}
		private static string Show(object arg)
		{
			if (arg is string) return "\"" + arg + "\"";
			if (arg is byte[]) return "byte[" + ((byte[])arg).Length + "]";
			if (arg is Array) return "[" + string.Join(", ", ((Array)arg).Cast<object>().Select(Show)) + "]";
			return Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}

	/// <summary>
	/// A real HTTP GET; the client takes the http_proxy setting. Frames here run faster than real time, so
	/// the answer is waited for a moment before the first frame asks isDone.
	/// </summary>
	public class WWW
	{
		private static HttpClient client;
		private Task<string> request;

		public WWW(string url)
		{
			if (client == null) client = new HttpClient();
			request = client.GetStringAsync(url);
			try { request.Wait(TimeSpan.FromSeconds(5)); }
			catch (AggregateException) { }
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
	}
}
