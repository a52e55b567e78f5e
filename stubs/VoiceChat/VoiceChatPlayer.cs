// Stand-in for the VoiceChat library's playback side: the player decoding packets onto its AudioSource, the network proxy relaying this peer's voice, and the client UI.
using UnityEngine;

public class VoiceChatPlayer : MonoBehaviour
{
    AudioSource source;
    float due; // samples owed to playback from elapsed time
    /// <summary>Packets decoded so far.</summary>
    public int PacketsReceived { get; private set; }

    AudioSource Source
    {
        get
        {
            if (source == null) source = GetComponent<AudioSource>();
            if (source == null) source = gameObject.AddComponent<AudioSource>();
            return source;
        }
    }

    /// <summary>Decodes the packet's samples into the AudioSource's queue, starts it playing, and returns the buffer to the pool.</summary>
    public void OnNewSample(VoiceChatPacket packet)
    {
        if (packet.Compression != VoiceChatCompression.Raw || packet.Data == null)
            Debug.LogWarning("VoiceChatPlayer: packet with unknown compression " + (int)packet.Compression + " dropped");
        else
        {
            var s = Source;
            int length = Mathf.Min(packet.Length, packet.Data.Length);
            for (int i = 0; i + 1 < length; i += 2) s.Samples.Enqueue(VoiceChatUtils.Read(packet.Data, i));
            PacketsReceived++;
            if (!s.isPlaying) { s.Play(); due = 0; }
        }
        VoiceChatBytePool.Instance.Return(packet.Data);
    }

    /// <summary>Plays queued samples out at the settings' frequency; stops when the queue runs dry.</summary>
    void Update()
    {
        var s = Source;
        if (!s.isPlaying) return;
        due += VoiceChatSettings.Instance.Frequency * Time.deltaTime;
        int n = Mathf.Min((int)due, s.Samples.Count);
        due -= n;
        for (int i = 0; i < n; i++) s.Samples.Dequeue();
        s.SamplesPlayed += n;
        if (s.Samples.Count == 0) s.Stop();
    }
}

/// <summary>This peer's voice on the network: the local proxy sends the recorder's packets to every other proxy, which plays them.</summary>
public class VoiceChatNetworkProxy : MonoBehaviour
{
    public int NetworkId;
    public bool IsLocal;
    VoiceChatRecorder recorder;

    void Start()
    {
        if (!IsLocal) return;
        recorder = VoiceChatRecorder.Instance;
        recorder.NetworkId = NetworkId;
        recorder.NewSample += Send;
    }

    void OnDestroy() { if (recorder != null) recorder.NewSample -= Send; }

    void Send(VoiceChatPacket packet)
    {
        foreach (var other in FindObjectsOfType<VoiceChatNetworkProxy>())
            if (other != this && other.NetworkId != packet.NetworkId) other.Receive(packet);
        VoiceChatBytePool.Instance.Return(packet.Data);
    }

    void Receive(VoiceChatPacket packet)
    {
        var copy = packet;
        copy.Data = VoiceChatBytePool.Instance.Get();
        System.Buffer.BlockCopy(packet.Data, 0, copy.Data, 0, Mathf.Min(packet.Length, copy.Data.Length));
        var player = GetComponent<VoiceChatPlayer>();
        if (player == null) player = gameObject.AddComponent<VoiceChatPlayer>();
        player.OnNewSample(copy);
    }
}

