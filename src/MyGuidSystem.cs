/*
 * Builds ID strings from the current local time text followed by a static counter that increases
 * on every call.
 */
using UnityEngine;
using System;

public class MyGuidSystem
{
    private static uint currentCount = 0 ;
    public static readonly MyGuidSystem Instance = new MyGuidSystem();
  
	public MyGuidSystem ()
    {

	}

    public string NewGuid()
    {
        string nowTimeStr = System.DateTime.Now.ToString();
        string finalStr = nowTimeStr + currentCount ++;

        return finalStr;

    }
}
