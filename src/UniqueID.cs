/*
 * Builds a random 32-character uppercase hex string once in Start and returns it from GetID, which
 * yields null before Start runs.
 */
using UnityEngine;

public class UniqueID : MonoBehaviour 
{
	string currentID;
	
	void Start()
	{
		currentID = GenUniqueID();
	}
	
	public string GetID()
	{
		return currentID;
	}
	
	private string GenUniqueID()
	{
		string code = string.Empty;
		byte[] Codes = new byte[16];
		
		for(int i = 0; i < 16; i++)
		{
			Codes[i] =	(byte)Random.Range(0, 256);
			// Padding keeps two digits per byte, so 10 becomes "0A" and 16 bytes always give 32
			// characters.
			code+= Codes[i].ToString("X").PadLeft(2, '0');
			
		}
		
		return code;
	}
}
