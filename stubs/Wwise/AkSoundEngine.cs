// Stand-in for the Wwise sound engine's Unity API (AkSoundEngine and the enums src/ names): banks and events are kept, no audio is made.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public enum AKRESULT { AK_Success = 1, AK_Fail = 2 }
public enum AkActionOnEventType { AkActionOnEventType_Stop = 0 }
public enum AkCurveInterpolation { AkCurveInterpolation_Sine = 1 }

/// <summary>One posted event: which object, its playing id, and when/how it was stopped.</summary>
public class AkPostedEvent
{
    public string Name; public uint EventId; public uint PlayingId; public GameObject Target;
    public float PostedAt; public bool Stopped; public float StoppedAt; public int FadeMs;
    public AkCurveInterpolation FadeCurve;
    /// <summary>Playing until stopped or until its game object is gone.</summary>
    public bool IsPlaying { get { return !Stopped && Target != null; } }
}

public static class AkSoundEngine
{
    public const int AK_DEFAULT_POOL_ID = -1;
    public const uint AK_INVALID_PLAYING_ID = 0;

    static readonly Dictionary<string, uint> banks = new Dictionary<string, uint>();
    static readonly List<AkPostedEvent> posted = new List<AkPostedEvent>();
    static uint nextPlayingId = 1;

    static AkSoundEngine() { Engine.Resetting += () => { banks.Clear(); posted.Clear(); nextPlayingId = 1; }; }

    /// <summary>Loaded banks: name to bank id.</summary>
    public static IReadOnlyDictionary<string, uint> LoadedBanks { get { return banks; } }
    /// <summary>Every event posted since the last reset, in order.</summary>
    public static IReadOnlyList<AkPostedEvent> PostedEvents { get { return posted; } }

    /// <summary>32-bit FNV-1 hash of the lower-cased name, as Wwise makes ids from names.</summary>
    public static uint GetIDFromString(string name)
    {
        uint hash = 2166136261;
        foreach (byte b in Encoding.UTF8.GetBytes((name ?? "").ToLowerInvariant())) { hash *= 16777619; hash ^= b; }
        return hash;
    }

    public static AKRESULT LoadBank(string name, int memPoolId, out uint bankID)
    {
        bankID = 0;
        if (string.IsNullOrEmpty(name)) return AKRESULT.AK_Fail;
        bankID = GetIDFromString(name);
        banks[name] = bankID; // loading a loaded bank again is fine and keeps it loaded
        return AKRESULT.AK_Success;
    }

    /// <summary>Starts the event on the object; 0 (invalid) if no bank is loaded to hold it or there is no object.</summary>
    public static uint PostEvent(string eventName, GameObject gameObject)
    {
        if (gameObject == null || string.IsNullOrEmpty(eventName)) { Debug.LogWarning("AkSoundEngine: PostEvent \"" + eventName + "\" without a game object"); return AK_INVALID_PLAYING_ID; }
        if (banks.Count == 0) { Debug.LogWarning("AkSoundEngine: event \"" + eventName + "\" not found, no sound bank loaded"); return AK_INVALID_PLAYING_ID; }
        var e = new AkPostedEvent { Name = eventName, EventId = GetIDFromString(eventName), PlayingId = nextPlayingId++, Target = gameObject, PostedAt = Time.time };
        posted.Add(e);
        return e.PlayingId;
    }

    /// <summary>Stop: ends every playing instance of that event on that object, fading over transitionDuration ms.</summary>
    public static AKRESULT ExecuteActionOnEvent(uint eventId, AkActionOnEventType actionType, GameObject gameObject, int transitionDuration, AkCurveInterpolation fadeCurve)
    {
        if (actionType != AkActionOnEventType.AkActionOnEventType_Stop) return AKRESULT.AK_Fail;
        foreach (var e in posted)
            if (e.IsPlaying && e.EventId == eventId && e.Target == gameObject)
            { e.Stopped = true; e.StoppedAt = Time.time; e.FadeMs = transitionDuration; e.FadeCurve = fadeCurve; }
        return AKRESULT.AK_Success;
    }

    /// <summary>True while the named event posted on that object has not been stopped.</summary>
    public static bool IsPlaying(GameObject gameObject, string eventName)
    {
        uint id = GetIDFromString(eventName);
        return posted.Exists(e => e.IsPlaying && e.EventId == id && e.Target == gameObject);
    }

    /// <summary>Names of the events playing on that object (null: on any object).</summary>
    public static List<string> Playing(GameObject gameObject = null)
    {
        var names = new List<string>();
        foreach (var e in posted) if (e.IsPlaying && (gameObject == null || e.Target == gameObject)) names.Add(e.Name);
        return names;
    }
}
