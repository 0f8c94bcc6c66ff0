/*
 * Holds player data as public fields: best and last scores and coins, the current ship, wave,
 * track and mode, new-record flags, lifetime counters and a tutorial value. The Serializable
 * attribute lets Unity serialize these public fields.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveGame
{
	public int topScore;
    public int lastScore;
    public int currentShip;
    public int currentWave;
    public int currentTrack;
    public int currentMode;

    public bool newRecordScore = false;
    public bool newRecordCoins = false;

    public int topCoins;
    public int lastCoins;

    public int numCoins;
    public int numAsteroids;
    public int numEnemies;
    public int numAccEnemies;
    public int numItems;
    public int numExtraItems;
    public int numFireVsFire;
    public int numShieldBlows;
    public int tutorial;
    
    /// <summary>
    /// ToString covers only the two scores and the ship, wave and track fields; the rest are left
    /// out.
    /// </summary>
    public override string ToString() {
        var sv = "TopScore :" + topScore + ", ";
        sv += "LastScore :" + lastScore + ", ";
        
		sv += "currentShip :" + currentShip + ", ";
		sv += "currentWave :" + currentWave + ", ";
		sv += "currentTrack :" + currentTrack + ", ";
		return sv;
    }
}
