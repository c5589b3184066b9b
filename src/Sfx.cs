/*
 * Holds the global sound-effects mute flag, persisted in PlayerPrefs as 1 or 0, read lazily on
 * first access and cached in _muted.
 */
using System;
using UnityEngine;

namespace Vellatix
{
    public class Sfx
    {
        public static event Action changed;

        const string MutedKey = "com.fennerel.sfx_controller_muted";
        const bool DefaultMuted = false;

        static bool? _muted;
        public static bool mute
        {
            get
            {
                if (!_muted.HasValue)
                    _muted = PlayerPrefs.GetInt(MutedKey, DefaultMuted ? 1 : 0) > 0;
                return _muted.Value;
            }
            set
            {
                // Reading mute loads the stored value first, so setting the current value writes
                // nothing and raises no changed event.
                if (mute == value)
                    return;
                _muted = value;
                PlayerPrefs.SetInt(MutedKey, _muted.Value ? 1 : 0);
                CommonUtils.SafeInvoke(changed);
            }
        }

    }
}
