// Stand-in for the Unity engine: assets as blank placeholders, the host's asset database and the
// sound device.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>
    /// Plays in game time and stops by itself at the clip's end. Play after Pause goes on from where
    /// it paused; Stop and a new clip go back to the start.
    /// </summary>
    public class AudioSource : Component
    {
        [SerializeField] AudioClip source;

        public AudioClip clip
        {
            get => source;
            set
            {
                source = value;
                Stop();
            }
        }

        public float time { get; private set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying)
                return;
            time += seconds;
            if (time >= clip.length)
                Stop();
        }
    }

    /// <summary>
    /// Load returns the asset that the host registered under that path, or null.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;
    }

    public static class Application
    {
        /// <summary>
        /// The host's Assets folder.
        /// </summary>
        public static string dataPath { get; set; } = "Assets";

        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
    }
}
