/*
 * Plays a clip, or a random clip from an array, either on a given AudioSource or as a one-shot via
 * AudioSource.PlayClipAtPoint. Every overload except the volume one skips playback while Sfx.mute
 * is set.
 */
using UnityEngine;

namespace Vellatix
{
    public static class SfxUtils
    {
        public static void PlayRandomClip(this AudioSource audio, AudioClip[] clips)
        {
            if (!Sfx.mute && clips.Any())
            {
                // Stopped first so the current clip ends before the new random one replaces it.
                audio.Stop();
                audio.clip = clips.RandomItem();
                audio.Play();
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            AudioSource.PlayClipAtPoint(clip, position, volume);
        }

        public static void PlayClipAtPoint(AudioClip[] clips, Vector3 point)
        {
            // The chosen clip goes through the two-argument overload, which also drops a null or
            // missing clip.
            PlayClipAtPoint(clips.RandomItem(), point);
        }

        public static void PlayRandomClip(AudioClip[] clips)
        {
            PlayClipAtPoint(clips.RandomItem(), Vector3.zero);
        }

        public static void Play(AudioClip clip)
        {
            PlayClipAtPoint(clip, Vector3.zero);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 point)
        {
            if (!Sfx.mute && clip)
                PlayClipAtPoint(clip, point, 1);
        }
    }
}
