/*
 * Connects the color menu's five ColorSet inputs to ColorPalette: saving copies their hex text
 * into the palette, applies it and writes it to disk, while Back loads the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ColorMenuController : MonoBehaviour
{
    public ColorSet background;
    public ColorSet P1Primary;
    public ColorSet P2Primary;
    public ColorSet P1Secondary;
    public ColorSet P2Secondary;
    public ColorPalette colorPalette;

    /// <summary>
    /// Only these five slots are copied; the P3 and P4 strings keep whatever the palette already
    /// holds.
    /// </summary>
    public void SavePalette()
    {
        colorPalette.currentBackground = background.colorHexString;
        colorPalette.currentP1Primary = P1Primary.colorHexString;
        colorPalette.currentP1Secondary = P1Secondary.colorHexString;
        colorPalette.currentP2Primary = P2Primary.colorHexString;
        colorPalette.currentP2Secondary = P2Secondary.colorHexString;
        colorPalette.SetColors();
        colorPalette.Save();
    }


    public void SetDefaults()
    {
        colorPalette.SetDefaults();
    }

    public void Back()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
