// Stand-in for the VoiceChat library's data types (packet, compression, settings, byte pool, utils): raw 16-bit PCM packets in pooled byte buffers.
using System.Collections.Generic;
using UnityEngine;

public enum VoiceChatCompression : byte { Raw = 0 }

/// <summary>One recorded piece of voice: Length bytes of Data (a pool buffer), 16-bit little-endian samples for Raw.</summary>
public struct VoiceChatPacket
{
    public VoiceChatCompression Compression;
    public int Length;
    public byte[] Data;
    public int NetworkId;
}

public class VoiceChatSettings
{
    static VoiceChatSettings instance;
    static VoiceChatSettings() { Engine.Resetting += () => instance = null; }
    public static VoiceChatSettings Instance { get { return instance ?? (instance = new VoiceChatSettings()); } }

    /// <summary>Samples per second the microphone delivers and the player plays.</summary>
    public int Frequency = 16000;
    /// <summary>Bytes in a pooled packet buffer: 320 16-bit samples, 20 ms.</summary>
    public int SampleSize = 640;
    /// <summary>Peak level a packet must reach to count as speech when the recorder detects speech.</summary>
    public float SpeechLevel = 0.02f;
    /// <summary>Seconds the recorder keeps transmitting after speech ends.</summary>
    public float SpeechHold = 0.25f;
}

public class VoiceChatBytePool
{
    static VoiceChatBytePool instance;
    static VoiceChatBytePool() { Engine.Resetting += () => instance = null; }
    public static VoiceChatBytePool Instance { get { return instance ?? (instance = new VoiceChatBytePool()); } }

    readonly Stack<byte[]> free = new Stack<byte[]>();
    /// <summary>Buffers made so far (the rest were reused).</summary>
    public int Created { get; private set; }
    /// <summary>Buffers waiting in the pool.</summary>
    public int Free { get { return free.Count; } }

    public byte[] Get()
    {
        if (free.Count > 0) return free.Pop();
        Created++;
        return new byte[VoiceChatSettings.Instance.SampleSize];
    }

    /// <summary>Takes a buffer back for reuse; other sizes and buffers already in the pool are left out.</summary>
    public void Return(byte[] buffer)
    {
        if (buffer == null || buffer.Length != VoiceChatSettings.Instance.SampleSize || free.Contains(buffer)) return;
        free.Push(buffer);
    }
}

public static class VoiceChatUtils
{
    /// <summary>Makes this peer's voice proxy object, owned by Network.player as if network-instantiated.</summary>
    public static VoiceChatNetworkProxy CreateProxy()
    {
        var go = new GameObject("VoiceChatProxy");
        var proxy = go.AddComponent<VoiceChatNetworkProxy>();
        proxy.IsLocal = true;
        proxy.NetworkId = int.Parse(Network.player.ToString());
        Network.Instantiated(go, "Instantiate VoiceChatProxy");
        return proxy;
    }

    internal static void Write(float sample, byte[] data, int at)
    {
        int s = Mathf.RoundToInt(sample * 32768f);
        s = s > short.MaxValue ? short.MaxValue : s < short.MinValue ? short.MinValue : s;
        data[at] = (byte)s; data[at + 1] = (byte)(s >> 8);
    }

    internal static float Read(byte[] data, int at) { return (short)(data[at] | data[at + 1] << 8) / 32768f; }
}
