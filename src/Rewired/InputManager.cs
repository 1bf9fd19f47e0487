using Rewired.Platforms;
using Rewired.Utils;
using Rewired.Utils.Interfaces;
using System.ComponentModel;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Hidden from IntelliSense and sealed; Rewired's base class calls the overrides below during
    /// its own setup.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class InputManager : InputManager_Base
    {
        #region Public Methods

        /// <summary>
        /// Class constructor
        /// </summary>
        public InputManager()
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Contains platform detection code. If you wish to override this code for any reason, you may
        /// override this method and provide your own platform detection code.
        /// </summary>
        protected override void DetectPlatform()
        {
            // Default - platform detection code for standard builds
            editorPlatform = EditorPlatform.None;
            // Every flag is reset first so no stale editor or webplayer state survives detection.
            platform = Platform.Unknown;
            webplayerPlatform = WebplayerPlatform.None;
            isEditor = false;

            // Get device info
            string deviceName = SystemInfo.deviceName ?? string.Empty;
            // Null is coalesced so the regex checks in CheckDeviceName never receive a null input.
            string deviceModel = SystemInfo.deviceModel ?? string.Empty;

            // Platform is always reported as Windows, whatever the device name or model says.
            platform = Platform.Windows;

        }

        /// <summary>
        /// Contains code related to recompiling support. If you do NOT want
        /// to support partial recompile, you can override this method
        /// and leave it empty.
        /// </summary>
        protected override void CheckRecompile()
        {
        }

        /// <summary>
        /// Gets the ExternalTools object to be used. This is an internal object used for
        /// certain features that touch the native C# APIs. If the default code does
        /// not support your platform, override this method and return an IExternalTools
        /// object that supports your platform.
        /// </summary>
        /// <returns>The IExternalTools object to be used.</returns>
        protected override IExternalTools GetExternalTools()
        {
            // A fresh ExternalTools object is built on each call; the base class decides how often
            // to ask.
            return new ExternalTools();
        }





        #endregion
        #region Private Methods

        private bool CheckDeviceName(string searchPattern, string deviceName, string deviceModel)
        {
            // A match on either the name or the model counts, ignoring case, so a pattern only
            // needs to hit one of them.
            return Regex.IsMatch(deviceName, searchPattern, RegexOptions.IgnoreCase) ||
                Regex.IsMatch(deviceModel, searchPattern, RegexOptions.IgnoreCase);
        }

        #endregion
    }
}
