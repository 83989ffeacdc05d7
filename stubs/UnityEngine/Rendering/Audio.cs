// Stand-in for the engine's audio (AudioClip, AudioSource, AudioListener): nothing is heard; sources keep their settings and play for the clip's length.
// A source plays its clip for clip.length seconds of real (unscaled) time times its pitch, or until stopped if it loops.
using UnityStandIn;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        // Stand-in only: the host makes a clip of a given length in seconds (the engine loads clips as assets).
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    // A MonoBehaviour here, so that the frame loop advances its playback.
    public class AudioSource : MonoBehaviour
    {
        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;

        bool playing;
        float position;   // seconds into the clip

        public bool isPlaying { get { return playing && isActiveAndEnabled; } }

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            playing = true;
            position = 0f;
        }

        public void Stop() { playing = false; position = 0f; }

        // Plays the clip from a new object at `position`, which is destroyed once the clip has ended.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip.length * Mathf.Max(Time.timeScale, 0.01f));
        }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { Stop(); }

        void Update()
        {
            if (!playing) return;
            position += Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (clip == null) { playing = false; return; }
            if (position < clip.length) return;
            if (loop && clip.length > 0f) position %= clip.length;
            else Stop();
        }
    }

    public static class AudioListener
    {
        static float volumeValue = 1f;

        static AudioListener() { Loop.OnReset += () => volumeValue = 1f; }

        public static float volume { get { return volumeValue; } set { volumeValue = value; } }
    }
}
