/*
 * Game log through Unity's Debug. Warnings and errors always go out; plain Log output stays off
 * until EnableInfo is called (GameProcedure.InitStaticMemeber).
 */
using UnityEngine;

public static class LogManager
{
    private static bool infoEnabled = false;

    public static void EnableInfo()
    {
        infoEnabled = true;
    }

    public static void Log(string msg)
    {
        if (infoEnabled)
        {
            Debug.Log(msg);
        }
    }

    public static void LogWarning(string msg)
    {
        Debug.LogWarning(msg);
    }

    public static void LogError(string msg)
    {
        Debug.LogError(msg);
    }
}
