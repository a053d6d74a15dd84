/*
 * Keeps per-level high scores in PlayerPrefs behind a lazily created singleton. Construction lists
 * fifteen level names and loads each stored score into a cache; saving writes one key and reloads
 * the whole cache. Static helpers map level names to display form and turn times into scores.
 */
using UnityEngine;
using System.Collections;

public class ScoreHandler {
	
	private const string highScorePrefPrefix = "highscore_";
	
	
	#region Singleton Stuff
	private static volatile ScoreHandler _instance;
	private static object _lock = new object();
	#endregion
	
	private ArrayList levelNames;
	private ArrayList levelHighScores;
	
	/// <summary>
	/// Double-checked locking: the second null test stops two threads that both passed the first
	/// test from each constructing an instance.
	/// </summary>
	public static ScoreHandler Instance
	{
		get{
			if(_instance == null)
			{
				lock(_lock)
				{
					if(_instance == null)
						_instance = new ScoreHandler();
				}
			}
			return _instance;
		}
	}
	public static string GetFixedLevelName(string normalLevelName)
	{
		switch(normalLevelName)
		{
		case "01_01":
			return "01-01";
		case "01_02":
			return "01-02";
		case "01_03":
			return "01-03";
		case "01_04":
			return "01-04";
		case "01_05":
			return "01-05";
		case "01_06":
			return "01-06";
		case "01_07":
			return "01-07";
		case "01_08":
			return "01-08";
		case "01_09":
			return "01-09";
		case "01_10":
			return "01-10";
		case "01_11":
			return "01-11";
		case "01_12":
			return "01-12";
		case "01_13":
			return "01-13";
		case "01_14":
			return "01-14";
		case "01_15":
			return "01-15";
		default:
			// Any name outside the fifteen known ones maps to an empty string.
			return string.Empty;	
		}
	}
	
	private ScoreHandler()
	{
		levelHighScores = new ArrayList();
		levelNames = new ArrayList();
		
		levelNames.Add("01_01");
		levelNames.Add("01_02");
		levelNames.Add("01_03");
		levelNames.Add("01_04");
		levelNames.Add("01_05");
		levelNames.Add("01_06");
		levelNames.Add("01_07");
		levelNames.Add("01_08");
		levelNames.Add("01_09");
		levelNames.Add("01_10");
		levelNames.Add("01_11");
		levelNames.Add("01_12");
		levelNames.Add("01_13");
		levelNames.Add("01_14");
		levelNames.Add("01_15");
		LoadHighScoreDatas();
	}
	
	private void LoadHighScoreDatas()
	{
		levelHighScores.Clear();
		foreach(string levelName in levelNames)
		{
			levelHighScores.Add(new ScoreObject(levelName, GetHighScoreDataForLevel(levelName)));
		}
	}
	
	private int GetHighScoreDataForLevel(string levelName)
	{
		// Keys are the prefix plus the level name, e.g. highscore_01_03; a level that was never
		// saved reads as 0.
		return PlayerPrefs.GetInt(highScorePrefPrefix +levelName,0);
	}
	
	public ScoreObject GetHighScoreForLevel(string levelName)
	{
		foreach(ScoreObject scoreObj in levelHighScores)
		{
			if(scoreObj.LevelName == levelName)
				return scoreObj;	
		}
		// Unknown names get a default ScoreObject rather than null.
		return new ScoreObject();
		
	}
	public void SaveScore(ScoreObject score)
	{
		// Writes the given score without comparing it to the stored one.
		PlayerPrefs.SetInt(highScorePrefPrefix +score.LevelName,score.HighScore);
		LoadHighScoreDatas();
	}
	public static int CalculateScore(float TotalAvailableTime,float EllapsedSeconds)
	{
			// The fraction of time left, scaled to 100000: total 120 with 30 elapsed gives 75000,
			// and elapsed time past the total gives a negative score.
			return Mathf.RoundToInt( ((TotalAvailableTime - EllapsedSeconds)/TotalAvailableTime)*100000);
	}
}
