// Stand-in for the Photon PUN classic networking plug-in: views, RPCs, streams, players and message info.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Marks a method that PhotonView.RPC may call (PUN classic's name for it).</summary>
[AttributeUsage(AttributeTargets.Method)]
public class RPC : Attribute { }

public class PhotonPlayer
{
    internal int lastViewSubId;

    internal PhotonPlayer(int id, string name) { ID = id; this.name = name; }

    public int ID { get; internal set; }
    public string name { get; set; }
    public bool isMasterClient { get { return PhotonNetwork.MasterClient == this; } }

    // The project's own per-player data.
    public bool Team; // true = red
    public int Kills, Deaths, Captures, AiKills;
    public bool InWaitingRoom;

    public override string ToString() { return "#" + ID.ToString("00") + " '" + name + "'"; }
}

public class PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    internal PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view) { this.sender = sender; this.timestamp = timestamp; photonView = view; }
}

/// <summary>A queue of values: written by the owner's copy, read (in the same order) by the others'.</summary>
public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int next;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get { return write; } }
    public int Count { get { return data.Count; } }
    public object[] ToArray() { return data.ToArray(); }

    public void SendNext(object obj)
    {
        if (!write) { Debug.LogError("Error: you cannot write/send to a stream that is in reading mode!"); return; }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (write) { Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
        if (next >= data.Count) throw new InvalidOperationException("PhotonStream.ReceiveNext: read past the " + data.Count + " value(s) sent.");
        return data[next++];
    }

    public void Serialize(ref int value) { Pass(ref value); }
    public void Serialize(ref short value) { Pass(ref value); }

    void Pass<T>(ref T value)
    {
        if (write) data.Add(value);
        else if (next < data.Count) value = (T)data[next++];
    }
}

public class PhotonView : MonoBehaviour
{
    [SerializeField] int viewIdField;
    public int ownerId; // 0: a scene view, owned by the master client
    public int instantiationId;
    public List<Component> ObservedComponents = new List<Component>();

    [NonSerialized] internal GameObject instantiatedRoot;
    [NonSerialized] internal bool removed;
    [NonSerialized] PhotonStream lastWritten;

    public int viewID { get { return viewIdField; } set { viewIdField = value; } }

    /// <summary>What the last network tick wrote for this view (for the host and tests to read into another copy).</summary>
    public PhotonStream LastWritten { get { return lastWritten; } }

    public PhotonPlayer owner { get { return ownerId == 0 ? PhotonNetwork.MasterClient : PhotonNetwork.FindPlayer(ownerId); } }

    public bool isMine
    {
        get
        {
            var o = owner;
            return o != null ? o == PhotonNetwork.player : PhotonNetwork.isMasterClient; // the master takes over for an owner who left
        }
    }

    void Awake()
    {
        if (viewIdField == 0) viewIdField = PhotonNetwork.NextSceneViewId();
        PhotonNetwork.Register(this);
    }

    public override string ToString() { return "View (" + viewID + ") on " + (gameObject != null ? gameObject.name : "?") + (ownerId == 0 ? " (scene)" : ""); }

    internal void WriteObserved()
    {
        if (ObservedComponents.Count == 0) return;
        var stream = new PhotonStream(true, null);
        CallObserved(stream, PhotonNetwork.player);
        lastWritten = stream;
    }

    internal void CallObserved(PhotonStream stream, PhotonPlayer sender)
    {
        // The timestamp here is Time.time, the local game time, whereas PUN fills it with the
        // server time at which the message was sent.
        var info = new PhotonMessageInfo(sender, Time.time, this);
        foreach (var c in ObservedComponents)
            if (c != null) Engine.Invoke(c, "OnPhotonSerializeView", new object[] { stream, info });
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        var args = parameters ?? new object[0];
        if (!PhotonNetwork.inRoom)
        {
            Debug.LogError("PhotonView.RPC(\"" + methodName + "\") failed: the client is not in a room (and not in offline mode).");
            return;
        }
        if (this == null || removed)
        {
            Debug.LogWarning("RPC \"" + methodName + "\" dropped: view " + viewID + " does not exist any more.");
            return;
        }
        var calls = new List<KeyValuePair<MonoBehaviour, MethodInfo>>();
        foreach (var mb in GetComponents<MonoBehaviour>())
        {
            MethodInfo best = null;
            foreach (var m in RpcMethods(mb.GetType(), methodName))
            {
                int fit = Fit(m.GetParameters(), args);
                if (fit == 2) { best = m; break; }
                if (fit == 1 && best == null) best = m;
            }
            if (best != null) calls.Add(new KeyValuePair<MonoBehaviour, MethodInfo>(mb, best));
        }
        if (calls.Count == 0)
        {
            Debug.LogError("PhotonView " + viewID + " on " + gameObject.name + " has no method \"" + methodName + "\" marked with [RPC] that takes "
                + args.Length + " argument(s): (" + string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)) + ")");
            return;
        }
        var info = new PhotonMessageInfo(PhotonNetwork.player, Time.time, this);
        // Run once, as the client that acts on it: the master for MasterClient, else the view's owner.
        var runAs = target == PhotonTargets.MasterClient ? PhotonNetwork.MasterClient : owner ?? PhotonNetwork.MasterClient;
        // Here the call runs once, in this process, with the chosen player set as the local one,
        // whatever the target. PUN sends the RPC over the network and runs it on each client the
        // target names, which is every client for All.
        PhotonNetwork.RunAs(runAs, () =>
        {
            foreach (var call in calls)
            {
                if (call.Key == null) continue;
                var ps = call.Value.GetParameters();
                var callArgs = ps.Length == args.Length ? args : args.Concat(new object[] { info }).ToArray();
                try { call.Value.Invoke(call.Key, callArgs); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        });
    }

    static IEnumerable<MethodInfo> RpcMethods(Type t, string name)
    {
        for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && m.IsDefined(typeof(RPC), true)) yield return m;
    }

    // 2: every argument has the parameter's exact type; 1: assignable; 0: does not fit.
    static int Fit(ParameterInfo[] ps, object[] args)
    {
        int n = ps.Length;
        if (n == args.Length + 1 && ps[n - 1].ParameterType == typeof(PhotonMessageInfo)) n--;
        else if (n != args.Length) return 0;
        int fit = 2;
        for (int i = 0; i < n; i++)
        {
            var t = ps[i].ParameterType;
            var a = args[i];
            if (a == null) { if (t.IsValueType && Nullable.GetUnderlyingType(t) == null) return 0; }
            else if (a.GetType() != t) { if (!t.IsInstanceOfType(a)) return 0; fit = 1; }
        }
        return fit;
    }
}

namespace Photon
{
    /// <summary>Base class the plug-in offers for networked scripts.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}
