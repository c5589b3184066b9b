// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource and AudioListener; they keep their values and play no sound.
namespace UnityEngine {
    /// <summary>A sound; its length in seconds is a setting of the asset.</summary>
    public class AudioClip : Object {
        public float length;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour {
        float _end;
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;
        public float volume { get; set; } = 1f;
        /// <summary>From Play until Stop or the end of the clip.</summary>
        public bool isPlaying => clip != null && Time.time < _end;

        public void Play() { _end = clip == null ? 0f : Time.time + clip.length; }
        public void Stop() { _end = 0f; }

        /// <summary>As in Unity: a "One shot audio" object at the point plays the clip and is destroyed when it ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}
