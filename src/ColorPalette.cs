/*
 * Keeps the game's color scheme as nine hex strings (background plus primary and secondary for
 * four players), applies them to shared materials and UI elements, and stores them in a text file
 * under Application.dataPath. At startup Load fills the strings from the file, or builds and
 * writes the defaults when there is none, and SetColors then paints every target. Each slot falls
 * back to its default Color when its string cannot be parsed as an HTML color. SetDefaults
 * rewrites all nine strings from the default Colors, saves and repaints, so the file and the
 * screen agree afterwards.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ColorPalette : MonoBehaviour
{
    /// <summary>
    /// Hex color strings such as "#FF00FF", as read from and written to the palette file; any text
    /// that TryParseHtmlString rejects makes SetColors use the matching default.
    /// </summary>
    public string currentBackground;
    public string currentP1Primary;
    public string currentP1Secondary;
    public string currentP2Primary;
    public string currentP2Secondary;
    public string currentP3Primary;
    public string currentP3Secondary;
    public string currentP4Primary;
    public string currentP4Secondary;

    /// <summary>
    /// Fallback colors set in the Inspector, used directly by SetColors on bad strings and turned
    /// into hex strings by SetDefaults.
    /// </summary>
    public Color defaultBackground;
    public Color defaultP1Primary;
    public Color defaultP1Secondary;
    public Color defaultP2Primary;
    public Color defaultP2Secondary;
    public Color defaultP3Primary;
    public Color defaultP3Secondary;
    public Color defaultP4Primary;
    public Color defaultP4Secondary;

    public Color[] playerColors;
    /// <summary>
    /// Setting a material's color changes every renderer that shares that material, so one
    /// assignment recolors all such sprites at once.
    /// </summary>
    public Material backgroundSprite;
    public Image[] backgroundImages;

    /// <summary>
    /// Each player slot has one material plus Image and Text lists; SetColors writes the same color
    /// into all three.
    /// </summary>
    public Material P1PrimaryMaterial;
    public Image[] P1PrimaryImages;
    public Text[] P1PrimaryTexts;

    public Material P2PrimaryMaterial;
    public Image[] P2PrimaryImages;
    public Text[] P2PrimaryTexts;

    public Material P3PrimaryMaterial;
    public Image[] P3PrimaryImages;
    public Text[] P3PrimaryTexts;

    public Material P4PrimaryMaterial;
    public Image[] P4PrimaryImages;
    public Text[] P4PrimaryTexts;

    public Material P1SecondaryMaterial;
    public Image[] P1SecondaryImages;
    public Text[] P1SecondaryTexts;

    public Material P2SecondaryMaterial;
    public Image[] P2SecondaryImages;
    public Text[] P2SecondaryTexts;

    public Material P3SecondaryMaterial;
    public Image[] P3SecondaryImages;
    public Text[] P3SecondaryTexts;

    public Material P4SecondaryMaterial;
    public Image[] P4SecondaryImages;
    public Text[] P4SecondaryTexts;




    // Start is called before the first frame update
    void Start()
    {
        // Load runs first so SetColors paints the loaded strings; with no file, Load's SetDefaults
        // has already painted once and this call repeats it.
        Load();
        SetColors();

    }


    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Changing the current strings alone recolors nothing; this must be called afterwards.
    /// </summary>
    public void SetColors()
    {
        // Each TryParseHtmlString call overwrites this through its out parameter, and the parsed
        // value is used only on the success branch.
        Color newColor = new Color(0f, 0f, 0f);

        // The background slot has no Text list, so only the material and the Images are recolored.
        if (ColorUtility.TryParseHtmlString(currentBackground, out newColor))
        {
            backgroundSprite.color = newColor;
            foreach (Image image in backgroundImages)
            {
                image.color = newColor;
            }

        }
        else
        {
            backgroundSprite.color = defaultBackground;
            foreach (Image image in backgroundImages)
            {
                image.color = defaultBackground;
            }
        }

        // Every player slot repeats the background pattern: on a parse failure all of the slot's
        // targets get the default Color instead, so a slot is never painted half new and half
        // default.
        if (ColorUtility.TryParseHtmlString(currentP1Primary, out newColor))
        {
            P1PrimaryMaterial.color = newColor;
            foreach (Image image in P1PrimaryImages)
            {
                image.color = newColor;
            }

            foreach (Text text in P1PrimaryTexts)
            {
                text.color = newColor;
            }
        }
        else
        {
            P1PrimaryMaterial.color = defaultP1Primary;
            foreach (Image image in P1PrimaryImages)
            {
                image.color = defaultP1Primary;
            }

            foreach (Text text in P1PrimaryTexts)
            {
                text.color = defaultP1Primary;
            }
        }

        if (ColorUtility.TryParseHtmlString(currentP2Primary, out newColor))
        {
            P2PrimaryMaterial.color = newColor;
            foreach (Image image in P2PrimaryImages)
            {
                image.color = newColor;
            }

            foreach (Text text in P2PrimaryTexts)
            {
                text.color = newColor;
            }
        }
        else
        {
            P2PrimaryMaterial.color = defaultP2Primary;
            foreach (Image image in P2PrimaryImages)
            {
                image.color = defaultP2Primary;
            }

            foreach (Text text in P2PrimaryTexts)
            {
                text.color = defaultP2Primary;
            }
        }

        if (ColorUtility.TryParseHtmlString(currentP3Primary, out newColor))
        {
            P3PrimaryMaterial.color = newColor;
            foreach (Image image in P3PrimaryImages)
            {
                image.color = newColor;
            }

            foreach (Text text in P3PrimaryTexts)
            {
                text.color = newColor;
            }
        }
        else
        {
            P3PrimaryMaterial.color = defaultP3Primary;
            foreach (Image image in P3PrimaryImages)
            {
                image.color = defaultP3Primary;
            }

            foreach (Text text in P3PrimaryTexts)
            {
                text.color = defaultP3Primary;
            }
        }

        if (ColorUtility.TryParseHtmlString(currentP4Primary, out newColor))
        {
            P4PrimaryMaterial.color = newColor;
            foreach (Image image in P4PrimaryImages)
            {
                image.color = newColor;
            }

            foreach (Text text in P4PrimaryTexts)
            {
                text.color = newColor;
            }
        }
        else
        {
            P4PrimaryMaterial.color = defaultP4Primary;
            foreach (Image image in P4PrimaryImages)
            {
                image.color = defaultP4Primary;
            }

            foreach (Text text in P4PrimaryTexts)
            {
                text.color = defaultP4Primary;
            }
        }

        if (ColorUtility.TryParseHtmlString(currentP1Secondary, out newColor))
        {
            P1SecondaryMaterial.color = newColor;
            foreach (Image image in P1SecondaryImages)
            {
                image.color = newColor;
            }

            foreach (Text text in P1SecondaryTexts)
            {
                text.color = newColor;
            }
        }
        else
        {
            P1SecondaryMaterial.color = defaultP1Secondary;
            foreach (Image image in P1SecondaryImages)
            {
                image.color = defaultP1Secondary;
            }

            foreach (Text text in P1SecondaryTexts)
            {
                text.color = defaultP1Secondary;
            }
        }

        if (ColorUtility.TryParseHtmlString(currentP2Secondary, out newColor))
        {
            P2SecondaryMaterial.color = newColor;
            foreach (Image image in P2SecondaryImages)
            {
                image.color = newColor;
            }

            foreach (Text text in P2SecondaryTexts)
            {
                text.color = newColor;
            }
        }
        else
        {
            P2SecondaryMaterial.color = defaultP2Secondary;
            foreach (Image image in P2SecondaryImages)
            {
                image.color = defaultP2Secondary;
            }

            foreach (Text text in P2SecondaryTexts)
            {
                text.color = defaultP2Secondary;
            }
        }

        if (ColorUtility.TryParseHtmlString(currentP3Secondary, out newColor))
        {
            P3SecondaryMaterial.color = newColor;
            foreach (Image image in P3SecondaryImages)
            {
                image.color = newColor;
            }

            foreach (Text text in P3SecondaryTexts)
            {
                text.color = newColor;
            }
        }
        else
        {
            P3SecondaryMaterial.color = defaultP3Secondary;
            foreach (Image image in P3SecondaryImages)
            {
                image.color = defaultP3Secondary;
            }

            foreach (Text text in P3SecondaryTexts)
            {
                text.color = defaultP3Secondary;
            }
        }

        if (ColorUtility.TryParseHtmlString(currentP4Secondary, out newColor))
        {
            P4SecondaryMaterial.color = newColor;
            foreach (Image image in P4SecondaryImages)
            {
                image.color = newColor;
            }

            foreach (Text text in P4SecondaryTexts)
            {
                text.color = newColor;
            }
        }
        else
        {
            P4SecondaryMaterial.color = defaultP4Secondary;
            foreach (Image image in P4SecondaryImages)
            {
                image.color = defaultP4Secondary;
            }

            foreach (Text text in P4SecondaryTexts)
            {
                text.color = defaultP4Secondary;
            }
        }
    }

    /// <summary>
    /// Overwrites all nine current strings, including the P3 and P4 slots that ColorMenuController
    /// has no inputs for.
    /// </summary>
    public void SetDefaults()
    {
        // ColorToHex returns bare hex digits, so "#" is prepended to get a string
        // TryParseHtmlString accepts, e.g. magenta becomes "#FF00FF".
        currentBackground = "#" + ColorToHex(defaultBackground);

        currentP1Primary = "#" + ColorToHex(defaultP1Primary);
        currentP1Secondary = "#" + ColorToHex(defaultP1Secondary);

        currentP2Primary = "#" + ColorToHex(defaultP2Primary);
        currentP2Secondary = "#" + ColorToHex(defaultP2Secondary);

        currentP3Primary = "#" + ColorToHex(defaultP3Primary);
        currentP3Secondary = "#" + ColorToHex(defaultP3Secondary);

        currentP4Primary = "#" + ColorToHex(defaultP4Primary);
        currentP4Secondary = "#" + ColorToHex(defaultP4Secondary);

        Save();
        SetColors();
    }

    /// <summary>
    /// Color converts implicitly to Color32, so each channel arrives as a byte from 0 to 255 and
    /// "X2" prints it as two uppercase hex digits; alpha is dropped. Example: Color(1, 0, 1) gives
    /// 255, 0, 255 and the string "FF00FF".
    /// </summary>
    private string ColorToHex(Color32 color)
    {
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }

    public void Save()
    {
        // The file sits under Application.dataPath, which may be read-only in some builds; then the
        // failure is logged and nothing is saved.
        StreamWriter sw;
        try
        {
            // CreateText creates the file or overwrites an existing one, so each save replaces the
            // whole palette.
            sw = File.CreateText(Application.dataPath + "/ColorPalette.txt");
        }
        catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException)
        {
            Debug.LogError("The palette could not be saved: " + e.Message);
            return;
        }
        // Line order is background, P1 primary, P2 primary, P1 secondary, P2 secondary, P3
        // primary, P4 primary, P3 secondary, P4 secondary; Load reads in exactly this order, so
        // the two lists must change together.
        sw.WriteLine(currentBackground);
        sw.WriteLine(currentP1Primary);
        sw.WriteLine(currentP2Primary);
        sw.WriteLine(currentP1Secondary);
        sw.WriteLine(currentP2Secondary);
        sw.WriteLine(currentP3Primary);
        sw.WriteLine(currentP4Primary);
        sw.WriteLine(currentP3Secondary);
        sw.WriteLine(currentP4Secondary);

        sw.Close();
    }

    public void Load()
    {
        // With no file yet, SetDefaults builds the strings from the default Colors and writes the
        // file, so later runs take the other branch.
        if (File.Exists(Application.dataPath + "/ColorPalette.txt"))
        {
            StreamReader sr = File.OpenText(Application.dataPath + "/ColorPalette.txt");
            // ReadLine returns null once the stream ends, so a file with fewer than nine lines
            // leaves the later slots null instead of keeping their earlier values.
            currentBackground = sr.ReadLine();
            currentP1Primary = sr.ReadLine();
            currentP2Primary = sr.ReadLine();
            currentP1Secondary = sr.ReadLine();
            currentP2Secondary = sr.ReadLine();
            currentP3Primary = sr.ReadLine();
            currentP4Primary = sr.ReadLine();
            currentP3Secondary = sr.ReadLine();
            currentP4Secondary = sr.ReadLine();

            sr.Close();
        }
        else
        {
            SetDefaults();
        }
    }

}
