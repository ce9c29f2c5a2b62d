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

    public Vector3 GetPosByIndex(int index)
    {
        Vector3 vector = Vector3.zero;
        string[] array = new string[0];
        switch (index)
        {
            case -1:
                array = playerBornPos.Split(new char[]{','});
                break;
            case 0:
                array = bornPos1.Split(new char[]{','});
                break;
            case 1:
                array = bornPos2.Split(new char[]{','});
                break;
            case 2:
                array = bornPos3.Split(new char[]{','});
                break;
            case 3:
                array = bornPos4.Split(new char[]{','});
                break;
            case 4:
                array = bornPos5.Split(new char[]{','});
                break;
            case 5:
                array = bornPos6.Split(new char[]{','});
                break;
            case 6:
                array = bornPos7.Split(new char[]{','});
                break;
            case 7:
                array = bornPos8.Split(new char[]{','});
                break;
            default:
                break;
        }
        if (array.Length == 3)
        {
            vector = new Vector3(System.Convert.ToSingle(array[0]), System.Convert.ToSingle(array[1]), System.Convert.ToSingle(array[2]));
        }
        return vector;
    }

    public Vector3 GetPlayerBornPos()
    {
        return this.GetPosByIndex(-1);
    }

    public List<Vector3> getAllBornPos()
    {
        List<Vector3> list = new List<Vector3>();
        if (!string.IsNullOrEmpty(this.bornPos1))
        {
            list.Add(this.GetPosByIndex(0));
        }
        if (!string.IsNullOrEmpty(this.bornPos2))
        {
            list.Add(this.GetPosByIndex(1));
        }
        if (!string.IsNullOrEmpty(this.bornPos3))
        {
            list.Add(this.GetPosByIndex(2));
        }
        if (!string.IsNullOrEmpty(this.bornPos4))
        {
            list.Add(this.GetPosByIndex(3));
        }
        if (!string.IsNullOrEmpty(this.bornPos5))
        {
            list.Add(this.GetPosByIndex(4));
        }
        if (!string.IsNullOrEmpty(this.bornPos6))
        {
            list.Add(this.GetPosByIndex(5));
        }
        if (!string.IsNullOrEmpty(this.bornPos7))
        {
            list.Add(this.GetPosByIndex(6));
        }
        if (!string.IsNullOrEmpty(this.bornPos8))
        {
            list.Add(this.GetPosByIndex(7));
        }
        return list;
    }
}
