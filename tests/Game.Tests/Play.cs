// Test helper: the player's part, through the host's typed commands.
using System;
using System.IO;
using UnityEngine;

public static class Play
{
    // Boots to the title screen and starts a new game.
    public static void NewGame()
    {
        GameHost.Boot();
        GameHost.Command("UIRoot ClickStartGame");
    }

    // Starts the level of that tile (A_0_0_1, B_1_1_1), runs the loading bar and closes the first-time help tip.
    public static void StartLevel(string tile)
    {
        GameHost.Command("UIRoot ShowLevelInfo " + tile);
        GameHost.Command("UIRoot StartLevel");
        GameHost.Command("wait 6");
        if (UIGoManager.Instance.goHelp.activeSelf) GameHost.Command("UIRoot CloseHelpMenu");
    }

    // What the game logs as errors while the action runs.
    public static string Errors(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter oldError = Console.Error;
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(oldError);
        }
        return log.ToString();
    }
}
