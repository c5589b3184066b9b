/*
 * A lazily created singleton, kept across scene loads, that plays clips at world points through a
 * pool of at most 20 reusable AudioSources. A clip is skipped while Sfx.mute is set, or if the
 * same clip started less than MinDelay seconds ago.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Vellatix
{
    public class SfxQueue : MonoBehaviour
    {
        const float MinDelay = 0.1f;

        static SfxQueue _instance;

        public static SfxQueue instance
        {
            get
            {
                // Unity's Object truth test is also false for a destroyed component, so a
                // destroyed instance is recreated on next access.
                if (!_instance)
                {
                    var gameObject = new GameObject("SfxQueue");
                    DontDestroyOnLoad(gameObject);
                    _instance = gameObject.AddComponent<SfxQueue>();
                }
                return _instance;
            }
        }

        public static void PlayClipAtPoint(AudioClip[] clips, Vector3 point)
        {
            if (Sfx.mute || clips == null)
                return;
            instance.Play(clips.RandomItem(), point);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 point)
        {
            instance.Play(clip, point);
        }

        int _size = 20;
        Dictionary<AudioClip, float> _lastPlayTimes = new Dictionary<AudioClip, float>();
        Queue<AudioSource> _sources = new Queue<AudioSource>();

        bool CanPlay(AudioClip clip)
        {
            if (!clip)
                return false;
            float lastPlay;
            // Example: a clip last started at time 3.00 is refused at 3.05 (3.10 > 3.05) and
            // accepted from 3.10 on.
            if (_lastPlayTimes.TryGetValue(clip, out lastPlay) && (lastPlay + MinDelay > Time.time))
                return false;
            return true;
        }

        public void Play(AudioClip clip, Vector3 point)
        {
            if (Sfx.mute || !CanPlay(clip))
                return;
            _lastPlayTimes[clip] = Time.time;
            AudioSource src;
            // With the pool full, the source at the front of the queue, the one started longest
            // ago, is reused and its clip replaced even if it is still playing.
            if (_sources.Count >= _size)
                src = _sources.Dequeue();
            else
            {
                var go = new GameObject("AudioSource");
                go.transform.parent = transform;
                src = go.AddComponent<AudioSource>();
                src.spatialBlend = 0.8f;
                src.maxDistance = 1500;
                // SfxMute keeps pooled sources in step with later mute changes.
                go.AddComponent<SfxMute>();
            }
            src.playOnAwake = false;
            src.transform.position = point;
            src.clip = clip;
            src.Play();
            _sources.Enqueue(src);
        }
    }
}
