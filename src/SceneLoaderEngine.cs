/*
 * Holds the level name to load and the Time.time it was last set, and persists across scene loads.
 */
using UnityEngine;
using System;

public class SceneLoaderEngine : MonoBehaviour {
	
	public String levelNameToLoad = "01-01";
    float addedTime;
	
	public void setLevelNameToLoad (String levelName) {
        // Records when the name was set, which getAddedTime returns.
        addedTime = Time.time;
		levelNameToLoad = levelName;	
	}
	
	public String getLevelNameToLoad () {
		return levelNameToLoad;	
	}
	
	// Use this for initialization
	void Start () {
        addedTime = Time.time;
		DontDestroyOnLoad(this);
	}
	
	public float getAddedTime () {
		return addedTime;	
	}
}
