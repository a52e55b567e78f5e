// Stand-in for Unity's audio (AudioSource, Microphone): a source is a queue of samples that plays them out over time; microphones are devices the host names and feeds.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>Samples queued to play (what a voice player decoded), not yet played out.</summary>
        public Queue<float> Samples { get; } = new Queue<float>();
        /// <summary>How many queued samples have been played out so far.</summary>
        public int SamplesPlayed { get; internal set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class Microphone
    {
        static readonly List<string> names = new List<string>();
        // device -> samples captured since the recorder last read them; present only while recording
        static readonly Dictionary<string, List<float>> captured = new Dictionary<string, List<float>>();

        static Microphone() { Engine.Resetting += () => { names.Clear(); captured.Clear(); }; }

        public static string[] devices { get { return names.ToArray(); } }
        public static bool IsRecording(string device) { return device != null && captured.ContainsKey(device); }

        internal static void Add(string device)
        {
            if (string.IsNullOrEmpty(device)) throw new System.ArgumentException("a microphone needs a name");
            if (!names.Contains(device)) names.Add(device);
        }
        /// <summary>Sound reaching the device: kept only while it records, else lost.</summary>
        internal static void Feed(string device, float[] samples)
        {
            Add(device);
            List<float> buf;
            if (samples != null && captured.TryGetValue(device, out buf)) buf.AddRange(samples);
        }
        internal static bool Start(string device)
        {
            if (device == null || !names.Contains(device)) return false;
            if (!captured.ContainsKey(device)) captured[device] = new List<float>();
            return true;
        }
        internal static void End(string device) { if (device != null) captured.Remove(device); }
        /// <summary>Takes the samples captured since the last read.</summary>
        internal static float[] Read(string device)
        {
            List<float> buf;
            if (device == null || !captured.TryGetValue(device, out buf)) return new float[0];
            var all = buf.ToArray(); buf.Clear();
            return all;
        }
    }
}
