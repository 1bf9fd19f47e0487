/*
 * Static values carried between scenes: map id, player count and four player colours.
 */
using UnityEngine;

public static class Setup
{
    public static int mapid;
    public static int playerCount;
    public static Color[] playerColors = new Color[4];
}
