/*
 * Mirrors a text input into a hex string and a preview Image; both handlers ignore their argument
 * and read inputField.text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSet : MonoBehaviour
{
    public Image testImage;
    public Text inputField;
    public string colorHexString;

    Color newColor;

    public void OnValueChanged(string newHex)
    {
        ColorUtility.TryParseHtmlString(inputField.text, out newColor);
        // The raw text is stored even when it fails to parse; ColorPalette.SetColors later uses
        // the default for such strings.
        colorHexString = inputField.text;
        testImage.color = newColor;
    }

    public void OnEndEdit(string newHex)
    {
        ColorUtility.TryParseHtmlString(inputField.text, out newColor);
        colorHexString = inputField.text;
        testImage.color = newColor;
    }
}
