// Stand-in host calls for the voice-chat stand-in: plug in a named microphone and feed it samples (floats -1..1 at VoiceChatSettings.Instance.Frequency).
namespace UnityEngine
{
    public static partial class Host
    {
        public static void AddMicrophone(string device) { Microphone.Add(device); }
        /// <summary>Sound at the device (which is plugged in if it was not); only a recording device keeps it.</summary>
        public static void FeedMicrophone(string device, float[] samples) { Microphone.Feed(device, samples); }
    }
}
