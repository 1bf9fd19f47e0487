// Stand-in for the Unity engine's platform services: Debug, Application, PlayerPrefs (kept in a file),
// Screen, Cursor, SystemInfo, the engine's own Input (set by the host), and the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        static string path = Path.Combine(AppContext.BaseDirectory, "data");

        /// <summary>A writable folder that the host chooses; it exists whenever it is asked for.</summary>
        public static string dataPath { get { Directory.CreateDirectory(path); return path; } set => path = value; }
        public static bool quitting { get; internal set; }

        /// <summary>
        /// Quit only sets quitting to true and ends nothing, unlike Unity, where Application.Quit
        /// shuts the player down.
        /// </summary>
        public static void Quit() => quitting = true;
    }

    /// <summary>Keys are kept in PlayerPrefs.txt in Application.dataPath and read again after a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> keys;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.dataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Keys
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    keys = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return keys;
            }
        }

        public static bool HasKey(string key) => Keys.ContainsKey(key);
        public static void SetFloat(string key, float value) => Keys[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetInt(string key, int value) => Keys[key] = value.ToString(CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => HasKey(key) ? float.Parse(Keys[key], CultureInfo.InvariantCulture) : 0f;
        public static int GetInt(string key) => HasKey(key) ? int.Parse(Keys[key], CultureInfo.InvariantCulture) : 0;

        /// <summary>
        /// Keys reach the file only when Save is called, unlike Unity, which also writes its
        /// preferences to disk when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Keys.Select(p => p.Key + "=" + p.Value));
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static Resolution[] resolutions => new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1080 } };

        /// <summary>
        /// The new size shows in width and height at once, unlike Unity, where the resolution
        /// change takes effect at the end of the current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => Environment.OSVersion.Platform.ToString();
    }

    /// <summary>The engine's own input; the host sets the buttons and the mouse position.</summary>
    public static class Input
    {
        static readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();
        static readonly HashSet<string> held = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetButtonDown(string buttonName) => downFrames.TryGetValue(buttonName, out int frame) && frame == Time.frameCount;

        /// <summary>Host and tests: a button going down reads as down in the next frame.</summary>
        public static void SetButton(string buttonName, bool down)
        {
            if (down && held.Add(buttonName))
            {
                downFrames[buttonName] = Time.frameCount + 1;
            }
            else if (!down)
            {
                held.Remove(buttonName);
            }
        }

        internal static void Reset()
        {
            downFrames.Clear();
            held.Clear();
        }
    }

    public class PropertyAttribute : Attribute
    {
    }

    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// The bounds are dropped, unlike Unity, whose RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }
}
