/*
 * Static state shared across scenes: game manager, control flag and user settings, with time warp
 * on by default.
 */
using UnityEngine;

public static class StaticGameManager
{
    public static GameManager gameManager;

    public static bool inControl;

    public static float volume;
    public static bool fullscreen;
    public static int resDropdownValue;
    public static bool timeWarp = true;
}
