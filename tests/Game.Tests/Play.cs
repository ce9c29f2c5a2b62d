// Test helper: the player's part, through the host's typed commands.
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
}
