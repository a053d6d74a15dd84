/*
 * Holds the name of the next level to load and survives scene loads so later scenes can read it.
 */
using UnityEngine;
using System;
public class LevelStatusEngine : MonoBehaviour {

	public String NextLevelToLoad = "01-02";
	
	public void setNextLevelToLoad (String level) {
		NextLevelToLoad = level;	
	}
	
	public String getNextLevelToLoad () {
		return NextLevelToLoad;	
	}
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this);
	}
}
