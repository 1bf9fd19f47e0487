// Stand-in for the Rewired input library: players whose actions read the device only while one of
// their enabled maps holds the action, map categories read from the game's input settings file when
// the InputManager wakes, and a device that the host sets by action name (Player.Set).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rewired.Utils.Interfaces;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerHelper players { get; internal set; }
    }

    public class PlayerHelper
    {
        readonly List<Player> players = new List<Player>();
        readonly Player systemPlayer;

        /// <summary>Reads the settings: "category NAME ACTION..." lines, "players COUNT CATEGORY..." for
        /// the players and the maps they start with, "system CATEGORY..." for the system player.</summary>
        internal PlayerHelper(string[] settings)
        {
            Dictionary<string, string[]> categories = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            foreach (string[] words in settings.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(w => w.Length > 1 && !w[0].StartsWith("#")))
            {
                if (words[0] == "category")
                {
                    categories[words[1]] = words.Skip(2).ToArray();
                }
                else if (words[0] == "players")
                {
                    for (int i = 0; i < int.Parse(words[1]); i++)
                    {
                        players.Add(new Player(categories, words.Skip(2)));
                    }
                }
                else if (words[0] == "system")
                {
                    systemPlayer = new Player(categories, words.Skip(1));
                }
            }
        }

        public int playerCount => players.Count;
        public Player GetPlayer(int playerId) => players[playerId];
        public Player GetSystemPlayer() => systemPlayer;
    }

    public class Player
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();

        public ControllerHelper controllers { get; }

        internal Player(Dictionary<string, string[]> categories, IEnumerable<string> mapsOn)
        {
            controllers = new ControllerHelper { maps = new ControllerHelper.MapHelper(categories, mapsOn) };
        }

        public bool GetButton(string actionName) => GetAxis(actionName) != 0f;
        public bool GetButtonDown(string actionName) => Reads(actionName) && downFrames.TryGetValue(actionName, out int frame) && frame == Time.frameCount;
        public float GetAxis(string actionName) => Reads(actionName) && values.TryGetValue(actionName, out float v) ? v : 0f;

        /// <summary>Host and tests: the device's value for an action; a button going down (0 to not 0)
        /// reads as down in the next frame.</summary>
        public void Set(string actionName, float value)
        {
            if (value != 0f && (!values.TryGetValue(actionName, out float old) || old == 0f))
            {
                downFrames[actionName] = Time.frameCount + 1;
            }
            values[actionName] = value;
        }

        bool Reads(string actionName) => controllers.maps.enabled.Any(c => controllers.maps.categories.TryGetValue(c, out string[] actions) && actions.Contains(actionName));
    }

    public class ControllerHelper
    {
        public MapHelper maps { get; internal set; }

        public class MapHelper
        {
            internal readonly Dictionary<string, string[]> categories;
            internal readonly HashSet<string> enabled = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            internal MapHelper(Dictionary<string, string[]> categories, IEnumerable<string> on)
            {
                this.categories = categories;
                enabled.UnionWith(on);
            }

            public void SetAllMapsEnabled(bool state)
            {
                enabled.Clear();
                if (state)
                {
                    enabled.UnionWith(categories.Keys);
                }
            }

            public void SetMapsEnabled(bool state, string categoryName)
            {
                if (state)
                {
                    enabled.Add(categoryName);
                }
                else
                {
                    enabled.Remove(categoryName);
                }
            }
        }
    }

    /// <summary>Sets up ReInput once, from the settings file shipped beside InputManager.cs, after the
    /// overrides; a later InputManager removes itself.</summary>
    public abstract class InputManager_Base : MonoBehaviour
    {
        protected Platforms.EditorPlatform editorPlatform;
        protected Platforms.Platform platform;
        protected Platforms.WebplayerPlatform webplayerPlatform;
        protected bool isEditor;
        protected IExternalTools externalTools;

        protected abstract void DetectPlatform();
        protected abstract void CheckRecompile();
        protected abstract IExternalTools GetExternalTools();

        void Awake()
        {
            if (ReInput.players != null)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            DetectPlatform();
            CheckRecompile();
            externalTools = GetExternalTools();
            ReInput.players = new PlayerHelper(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Rewired", "InputSettings.txt")));
        }
    }
}

namespace Rewired.Platforms
{
    public enum EditorPlatform
    {
        None
    }

    public enum Platform
    {
        Unknown,
        Windows
    }

    public enum WebplayerPlatform
    {
        None
    }
}

namespace Rewired.Utils.Interfaces
{
    public interface IExternalTools
    {
    }
}

namespace Rewired.Utils
{
    public class ExternalTools : Interfaces.IExternalTools
    {
    }
}
