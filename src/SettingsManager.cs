using UnityEngine;
using System;

public enum SettingsKeyEnum : int
{
	BackgroundSoundsEnabled,
	SoundEffectsEnabled,
	EnableExtraGraphics,
	HelpFindingHiddenObjects,
	PlayerUniqueID,
	EnableAntiAliasing,
	IsConnectedToFacebook,
	CurrentFacebookUserName
}

public enum GameVersion : int {AdVersion, FullVersion};
public class SettingsManager
{
	public bool TempIsLoadedFromMainMenu {
		get {
			return _tempIsLoadedFromMainMenu;
		}
		set {
			_tempIsLoadedFromMainMenu = value;
		}
	}
	private const string UNLOCKED_LEVEL_SETTINGS_PREFIX = "LEVEL_UNLOCKED_";
	
    private static volatile SettingsManager _instance;
    private static object _lock;
	bool _tempIsLoadedFromMainMenu;
    private SettingsManager() 
    {
    }
	
	static SettingsManager()
    {
         _lock = new object();  
    }
	
	public static SettingsManager Instance
    {
        get
        {
            if(_instance == null)
            {
                lock (_lock)
                {
                    if(_instance == null)
                        _instance = new SettingsManager();
                }            
            }
            
            return _instance;
        }
    }
	
	public string GetFacebookAppID
	{
		get
		{
			return "YOUR_FACEBOOK_APP_ID";
		}
	}
	
	public void SaveSetting(SettingsKeyEnum Setting, bool Value)
	{
		PlayerPrefs.SetInt(Setting.ToString(), Convert.ToInt16(Value));
	}
	
	public void SaveStringSetting(SettingsKeyEnum Setting, string Value)
	{
		PlayerPrefs.SetString(Setting.ToString(), Value);
	}
	
	public string GetStringSettings(SettingsKeyEnum Setting)
	{
		return PlayerPrefs.GetString(Setting.ToString(), string.Empty);
	}
	
	public bool GetBoolSettings(SettingsKeyEnum Setting)
	{
		int defaultValue = 0;
		switch (Setting) {
		case SettingsKeyEnum.BackgroundSoundsEnabled:
			defaultValue = 1;
			break;
		case SettingsKeyEnum.SoundEffectsEnabled:
			defaultValue = 1;
			break;
		case SettingsKeyEnum.HelpFindingHiddenObjects:
			defaultValue = 1;
			break;
		case SettingsKeyEnum.EnableExtraGraphics:
			defaultValue = 1;
			break;
		default:
			defaultValue = 0;
			break;
		}
		return Convert.ToBoolean(PlayerPrefs.GetInt(Setting.ToString(), defaultValue));
	}
	
	public string GetPlayerID()
	{
		string userID = GetStringSettings(SettingsKeyEnum.PlayerUniqueID);
		if(string.IsNullOrEmpty(userID))
		{
			userID = Guid.NewGuid().ToString ("N");
			SaveStringSetting(SettingsKeyEnum.PlayerUniqueID, userID);
		}
		
		return userID;
	}
	
	public bool IsLevelUnlocked(string LevelName)
	{
		int val = PlayerPrefs.GetInt(UNLOCKED_LEVEL_SETTINGS_PREFIX + LevelName, 0);
		
		if(val > 0)
			return true;
		
		return false;
	}
	
	public void UnlockLevel(string LevelName)
	{
		PlayerPrefs.SetInt(UNLOCKED_LEVEL_SETTINGS_PREFIX + LevelName, 1);
	}
	
	public string FensaDexHostURL
	{
		get
		{
			return "http://scores.example/services/ScoreHandler.ashx";
		}
	}
	
	public string BuildGetRankURL(string LevelName)
	{
		LevelName = LevelName.Replace(" ", string.Empty);
		string IsAndroid = string.Empty;
		#if UNITY_ANDROID
		IsAndroid = "True";
		#endif
		
		return FensaDexHostURL + "?Action=GetScore&UserID=" + GetPlayerID() + "&LevelName=" + LevelName + "&Android=" + IsAndroid;
	}
	
	public string BuildSetRankURL(string LevelName, int Score)
	{
		LevelName = LevelName.Replace(" ", string.Empty);
		string IsAndroid = string.Empty;
		#if UNITY_ANDROID
		IsAndroid = "True";
		#endif
		
		return FensaDexHostURL + "?Action=AddScore&UserID=" + GetPlayerID() + "&LevelName=" + LevelName + "&Android=" + IsAndroid + "&Score=" + Score;
	}
	
	public GameVersion GetCurrentGameVersion()
	{
		return GameVersion.AdVersion;
	}
}
