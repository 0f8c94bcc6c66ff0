/*
 * Serializable record of one spawn: a type character, 'B' unless set, plus time, angle, ratio and
 * speed factor, all set together by the constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnInfo
{
    public char type = 'B';
	public float time;
	public float angle;
	public float ratio;
	public float speedFactor;

    public SpawnInfo(char ty, float ti, float an, float ra, float sp)
    {
        type = ty;
        time = ti;
        angle = an;
        ratio = ra;
        speedFactor = sp;
    }

    public override string ToString()
    {
        // Lists all five fields, each followed by a comma.
        string sv = "Type :" + type + ", ";
        sv += "Time :" + time + ", ";
        sv += "Angle :" + angle + ", ";
        sv += "Ratio :" + ratio + ", ";
        sv += "Speed :" + speedFactor + ", ";
        return sv;
    }
}
