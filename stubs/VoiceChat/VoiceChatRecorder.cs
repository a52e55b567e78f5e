// Stand-in for the VoiceChat library's recorder: each frame takes what the chosen microphone captured and cuts it into packets, raising NewSample.
using System.Collections.Generic;
using UnityEngine;

public class VoiceChatRecorder : MonoBehaviour
{
    static VoiceChatRecorder instance;
    static VoiceChatRecorder() { Engine.Resetting += () => instance = null; }

    /// <summary>The recorder in the scene, made on its own object if there is none.</summary>
    public static VoiceChatRecorder Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<VoiceChatRecorder>();
            if (instance == null)
            {
                var made = new GameObject("VoiceChatRecorder").AddComponent<VoiceChatRecorder>();
                made.autoCreated = true;
                instance = made;
            }
            return instance;
        }
    }

    public bool AutoDetectSpeech;
    public int NetworkId;
    public event System.Action<VoiceChatPacket> NewSample;

    string device;
    bool recording, autoCreated;
    readonly List<float> pending = new List<float>();
    float sinceSpeech = float.MaxValue; // seconds of sound since the last speech
    /// <summary>Packets raised so far.</summary>
    public int PacketsSent { get; private set; }

    void Awake()
    {
        var old = instance;
        instance = this;
        // A recorder made on demand hands its microphone over to the one a script adds.
        if (old != null && old != this && old.autoCreated)
        {
            bool was = old.recording;
            string d = old.device;
            old.StopRecording();
            Destroy(old.gameObject);
            device = d;
            if (was) StartRecording();
        }
    }

    void OnDestroy()
    {
        StopRecording();
        if (instance == this) instance = null;
    }

    public string[] AvailableDevices { get { return Microphone.devices; } }

    /// <summary>The microphone to record; changing it stops recording.</summary>
    public string Device
    {
        get { return device; }
        set { if (value == device) return; StopRecording(); device = value; }
    }

    public bool IsRecording { get { return recording; } }

    /// <summary>Recording and, when detecting speech, speech heard within the hold time.</summary>
    public bool IsTransmitting
    {
        get { return recording && (!AutoDetectSpeech || sinceSpeech <= VoiceChatSettings.Instance.SpeechHold); }
    }

    public bool StartRecording()
    {
        if (recording) return true;
        if (!Microphone.Start(device)) { Debug.LogError("VoiceChatRecorder: no microphone named \"" + device + "\""); return false; }
        recording = true; pending.Clear(); sinceSpeech = float.MaxValue;
        return true;
    }

    public void StopRecording()
    {
        if (!recording) return;
        Microphone.End(device);
        recording = false; pending.Clear(); sinceSpeech = float.MaxValue;
    }

    void Update()
    {
        if (!recording) return;
        var settings = VoiceChatSettings.Instance;
        var fresh = Microphone.Read(device);
        if (fresh.Length == 0) { sinceSpeech += Time.deltaTime; return; } // nothing heard this frame: quiet
        pending.AddRange(fresh);
        int per = settings.SampleSize / 2, used = 0;
        for (; pending.Count - used >= per; used += per) Cut(used, per, settings);
        pending.RemoveRange(0, used);
    }

    void Cut(int from, int count, VoiceChatSettings settings)
    {
        float peak = 0;
        for (int i = from; i < from + count; i++) peak = Mathf.Max(peak, Mathf.Abs(pending[i]));
        float seconds = count / (float)settings.Frequency;
        sinceSpeech = peak >= settings.SpeechLevel ? 0 : sinceSpeech + seconds;
        if (!IsTransmitting) return;
        var data = VoiceChatBytePool.Instance.Get();
        for (int i = 0; i < count; i++) VoiceChatUtils.Write(pending[from + i], data, 2 * i);
        var packet = new VoiceChatPacket { Compression = VoiceChatCompression.Raw, Length = 2 * count, Data = data, NetworkId = NetworkId };
        PacketsSent++;
        if (NewSample != null) NewSample(packet);
        else VoiceChatBytePool.Instance.Return(data);
    }
}
