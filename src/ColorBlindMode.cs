/// <summary>
/// Lists colour vision types: normal vision and eight deficiency forms.
/// </summary>
public enum ColorBlindMode
{
    Normal, // 0
    Protanopia, // 1
    Protanomaly, // 2
    Deuteranopia, // 3
    Deuteranomaly, // 4
    Tritanopia, // 5
    Tritanomaly, // 6
    Achromatopsia, // 7
    Achromatomaly // 8
}
