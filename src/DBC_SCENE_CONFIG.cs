/*
 * Scene configuration row that, besides its plain fields, turns comma-separated position strings
 * into Vector3 values. GetPosByIndex maps index -1 to the player spawn string and 0 through 7 to
 * the eight numbered spawn strings, splits on commas and parses three floats. GetPlayerBornPos and
 * getAllBornPos both build on it, the latter collecting the numbered spawns in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DBC_SCENE_CONFIG
{
    public int id;
    public string name;
    public string desc;
    public string sceneLoadName;
    public string bornPos1;
    public string bornPos2;
    public string bornPos3;
    public string bornPos4;
    public string bornPos5;
    public string bornPos6;
    public string bornPos7;
    public string bornPos8;
    public string playerBornPos;
    public int dropBufIndex;

    public int autoNewMonster;
    public float NewMonsterRadius;

    /// <summary>
    /// Returns Vector3.zero when the index is outside -1..7 or the string does not split into
    /// exactly three parts; for example "1.5,0,-2" gives (1.5, 0, -2) while "1,2" gives zero. A
    /// null field at a valid index throws on Split, a non-numeric part throws from the conversion,
    /// and parsing follows the current culture's number format.
    /// </summary>
    public Vector3 GetPosByIndex(int index)
    {
        Vector3 pos = Vector3.zero;
        // The empty default lets an unknown index fall through to the zero result instead of
        // failing.
        string[] coords = new string[0];
        switch (index)
        {
            case -1:
                coords = playerBornPos.Split(new char[]{','});
                break;
            case 0:
                coords = bornPos1.Split(new char[]{','});
                break;
            case 1:
                coords = bornPos2.Split(new char[]{','});
                break;
            case 2:
                coords = bornPos3.Split(new char[]{','});
                break;
            case 3:
                coords = bornPos4.Split(new char[]{','});
                break;
            case 4:
                coords = bornPos5.Split(new char[]{','});
                break;
            case 5:
                coords = bornPos6.Split(new char[]{','});
                break;
            case 6:
                coords = bornPos7.Split(new char[]{','});
                break;
            case 7:
                coords = bornPos8.Split(new char[]{','});
                break;
            default:
                break;
        }
        if (coords.Length == 3)
        {
            pos = new Vector3(System.Convert.ToSingle(coords[0]), System.Convert.ToSingle(coords[1]), System.Convert.ToSingle(coords[2]));
        }
        return pos;
    }

    public Vector3 GetPlayerBornPos()
    {
        return this.GetPosByIndex(-1);
    }

    /// <summary>
    /// Empty or null strings are skipped, so the list can hold fewer than eight entries and a list
    /// position need not equal the spawn index; a set but malformed string still adds Vector3.zero.
    /// </summary>
    public List<Vector3> getAllBornPos()
    {
        List<Vector3> bornPositions = new List<Vector3>();
        if (!string.IsNullOrEmpty(this.bornPos1))
        {
            bornPositions.Add(this.GetPosByIndex(0));
        }
        if (!string.IsNullOrEmpty(this.bornPos2))
        {
            bornPositions.Add(this.GetPosByIndex(1));
        }
        if (!string.IsNullOrEmpty(this.bornPos3))
        {
            bornPositions.Add(this.GetPosByIndex(2));
        }
        if (!string.IsNullOrEmpty(this.bornPos4))
        {
            bornPositions.Add(this.GetPosByIndex(3));
        }
        if (!string.IsNullOrEmpty(this.bornPos5))
        {
            bornPositions.Add(this.GetPosByIndex(4));
        }
        if (!string.IsNullOrEmpty(this.bornPos6))
        {
            bornPositions.Add(this.GetPosByIndex(5));
        }
        if (!string.IsNullOrEmpty(this.bornPos7))
        {
            bornPositions.Add(this.GetPosByIndex(6));
        }
        if (!string.IsNullOrEmpty(this.bornPos8))
        {
            bornPositions.Add(this.GetPosByIndex(7));
        }
        return bornPositions;
    }
}
