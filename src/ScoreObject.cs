/*
 * Plain data holder, not a component, that pairs a level name with its high score and the current
 * run's score.
 */
using UnityEngine;
using System;

public class ScoreObject {
    private String _levelName;
    private int _score = 0; //high score
    /// <summary>
    /// Neither constructor sets this, so every new object starts its run at zero.
    /// </summary>
    private int _currentScore = 0;
    
    public ScoreObject () {        
    }

    public ScoreObject(String currentLevelName, int currentHighScore) {
        this._levelName = currentLevelName;
        this._score = currentHighScore;
    }

    public String LevelName {
        set {
            this._levelName = value;
        }

        get {
            return this._levelName;
        }
    }

    public int HighScore {
        set {
            this._score = value;
        }

        get {
            return this._score;
        }
    }

    public int CurrentScore {
        set {
            this._currentScore = value;
        }

        get {
            return this._currentScore;
        }
    }
}
