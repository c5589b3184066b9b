using UnityEngine;

namespace Vellatix
{
    /// <summary>
    /// Whether music may play: the settings' switch, kept in PlayerPrefs (the caller saves them).
    /// </summary>
    public static class MusicController
    {
        const string AllowedKey = "MusicController.allowed";

        public static bool allowed
        {
            get { return PlayerPrefs.GetInt(AllowedKey, 1) > 0; }
            set { PlayerPrefs.SetInt(AllowedKey, value ? 1 : 0); }
        }
    }
}
