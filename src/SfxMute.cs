/*
 * Mirrors Sfx.mute onto the required AudioSource, subscribing to Sfx.changed only while enabled.
 */
using UnityEngine;

namespace Vellatix
{
    [RequireComponent(typeof(AudioSource))]
    public class SfxMute : MonoBehaviour
    {
        AudioSource _audioSource;

        void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
        }

        void OnEnable()
        {
            Sfx.changed += RefreshSettings;
            // Applied at once because changes made while this was disabled were not received;
            // Awake has already fetched the source by now.
            RefreshSettings();
        }

        void OnDisable()
        {
            Sfx.changed -= RefreshSettings;
        }

        public void RefreshSettings()
        {
            _audioSource.mute = Sfx.mute;
        }
    }
}
