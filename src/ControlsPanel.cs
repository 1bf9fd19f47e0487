/*
 * Shows exactly one of three control panels (keyboard, Xbox, PS4), starting with keyboard; each
 * select method sets all three, so the previous choice is always hidden.
 */
using UnityEngine;

public class ControlsPanel : MonoBehaviour
{
    public GameObject KBMPanel;
    public GameObject xboxPanel;
    public GameObject ds4Panel;

    // Start is called before the first frame update
    void Start()
    {
        xboxPanel.SetActive(false);
        ds4Panel.SetActive(false);
        KBMPanel.SetActive(true);
    }

    public void KeyboardSelect()
    {
        xboxPanel.SetActive(false);
        ds4Panel.SetActive(false);
        KBMPanel.SetActive(true);
    }

    public void XboxSelect()
    {
        xboxPanel.SetActive(true);
        ds4Panel.SetActive(false);
        KBMPanel.SetActive(false);
    }

    public void PS4Select()
    {
        xboxPanel.SetActive(false);
        ds4Panel.SetActive(true);
        KBMPanel.SetActive(false);
    }
}
