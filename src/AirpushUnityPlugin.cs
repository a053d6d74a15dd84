/*
 * Calls two methods on an Android Java class through Unity's bridge, ignoring any exception they
 * throw.
 */
using UnityEngine;

public class AirpushUnityPlugin {
	
	public static void Test() {
		
		// public-es static adatok
		AndroidJavaClass jc = new AndroidJavaClass("com.braneno.ErasAdventures.AirpushPlugin.AirpushActivity");
		
		try {
			jc.Call("TestIntentLaunch", "alma");
			
			jc.CallStatic("Maki", "alma");
		} catch {
			
		}
	}
}
