// Stand-in for the Photon PUN classic networking plug-in: connection, lobby, rooms and players, all kept in this process.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }

/// <summary>
/// This stub has only three of PUN's targets; PUN also has Others, OthersBuffered and the
/// via-server ones.
/// </summary>
public enum PhotonTargets { All, MasterClient, AllBuffered }

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isVisible = true;
    public int maxPlayers; // 0: no limit
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal bool isVisible = true, isOpen = true;
    internal int nextActor = 1;

    internal RoomInfo(string name, int maxPlayers) { this.name = name; this.maxPlayers = maxPlayers; }

    public string name { get; private set; }
    public int playerCount { get { return players.Count; } }
    public int maxPlayers { get; private set; }

    internal PhotonPlayer AddPlayer(PhotonPlayer p)
    {
        p.ID = nextActor++;
        p.lastViewSubId = 0;
        players.Add(p);
        return p;
    }

    public override string ToString() { return "Room: '" + name + "' " + playerCount + "/" + maxPlayers + (isVisible ? "" : " hidden") + (isOpen ? "" : " closed"); }
}

public class Room : RoomInfo
{
    internal Room(string name, int maxPlayers) : base(name, maxPlayers) { }

    /// <summary>
    /// Setting visible or open here only flags the lobby list for the next frame, unlike PUN, which
    /// sends the change to the server as a room property.
    /// </summary>
    public bool visible { get { return isVisible; } set { isVisible = value; PhotonNetwork.listDirty = true; } }
    public bool open { get { return isOpen; } set { isOpen = value; PhotonNetwork.listDirty = true; } }
}

public static class PhotonNetwork
{
    static ConnectionState state;
    static bool inLobby, offline, hooked;
    static Room current;
    static PhotonPlayer local, actingAs;
    static List<Action> answers = new List<Action>();
    internal static readonly List<Room> rooms = new List<Room>();
    internal static readonly List<PhotonView> views = new List<PhotonView>();
    internal static bool listDirty;
    static int lastSceneViewId;

    // ---- plumbing: answers come at the start of the next frame, the network tick at the end of each frame ----
    internal static void Hook()
    {
        if (hooked) return;
        hooked = true;
        Engine.FrameStart += Answer;
        Engine.FrameEnd += Tick;
        Engine.Resetting += Reset;
    }

    static void Reset()
    {
        Engine.FrameStart -= Answer;
        Engine.FrameEnd -= Tick;
        Engine.Resetting -= Reset;
        hooked = inLobby = offline = listDirty = false;
        state = ConnectionState.Disconnected;
        current = null; local = actingAs = null;
        answers = new List<Action>();
        rooms.Clear(); views.Clear();
        lastSceneViewId = 0;
    }

    internal static void Later(Action a) { Hook(); answers.Add(a); }

    static void Answer()
    {
        var now = answers;
        answers = new List<Action>();
        foreach (var a in now) a();
        if (listDirty)
        {
            listDirty = false;
            if (inLobby) Engine.SendToAll("OnReceivedRoomListUpdate");
        }
    }

    /// <summary>
    /// Here every observed view is written at the end of every frame, unlike PUN, which serializes
    /// at sendRateOnSerialize, 10 times a second by default.
    /// </summary>
    static void Tick()
    {
        views.RemoveAll(v => v == null);
        if (current == null || offline) return;
        foreach (var v in views.ToArray())
        {
            if (v == null || v.removed || !v.gameObject.activeInHierarchy) continue;
            if (v.isMine) v.WriteObserved();
            // a view of another player in the room: its client writes, and this client's copy reads what it wrote
            else if (v.owner != null) WriteAsOwner(v);
        }
    }

    internal static void WriteAsOwner(PhotonView v)
    {
        var owner = v.owner;
        RunAs(owner, v.WriteObserved);
        if (v != null && v.LastWritten != null) v.CallObserved(new PhotonStream(false, v.LastWritten.ToArray()), owner);
    }

    // ---- players ----
    static PhotonPlayer Local { get { return local ?? (local = new PhotonPlayer(-1, "")); } }

    public static PhotonPlayer player { get { return actingAs ?? Local; } }

    internal static PhotonPlayer MasterClient
    {
        get
        {
            if (current != null) return current.players.Count > 0 ? current.players[0] : null;
            return offline ? Local : null;
        }
    }

    public static bool isMasterClient { get { var m = MasterClient; return m != null && m == player; } }

    public static PhotonPlayer[] playerList { get { return current != null ? current.players.ToArray() : new[] { Local }; } }

    internal static PhotonPlayer FindPlayer(int id)
    {
        if (current != null) return current.players.FirstOrDefault(p => p.ID == id);
        return offline && Local.ID == id ? Local : null;
    }

    internal static void RunAs(PhotonPlayer p, Action a)
    {
        var saved = actingAs;
        actingAs = p;
        try { a(); }
        finally { actingAs = saved; }
    }

    // ---- connection and lobby ----
    public static bool connected { get { return offline || state == ConnectionState.Connected; } }
    public static ConnectionState connectionState { get { return offline ? ConnectionState.Connected : state; } }
    public static bool insideLobby { get { return inLobby; } }
    public static bool inRoom { get { return current != null; } }
    public static Room room { get { return current; } }

    public static bool offlineMode
    {
        get { return offline; }
        set
        {
            if (value == offline) return;
            if (value && state != ConnectionState.Disconnected)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            if (!value) LeaveRoom();
            offline = value;
            if (value) Later(() => { if (offline) Engine.SendToAll("OnConnectedToMaster"); });
        }
    }

    /// <summary>
    /// Here the connection succeeds by itself on the next frame and enters the lobby right after
    /// OnConnectedToPhoton. PUN waits for the server and joins the lobby only when autoJoinLobby is
    /// set.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (offline)
        {
            Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
            offlineMode = false;
        }
        if (state != ConnectionState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        state = ConnectionState.Connecting;
        Later(() =>
        {
            if (state != ConnectionState.Connecting) return;
            state = ConnectionState.Connected;
            Engine.SendToAll("OnConnectedToPhoton");
            EnterLobby(); // the auto-join-lobby setting
        });
        return true;
    }

    public static bool JoinLobby()
    {
        if (!connected || offline || current != null) return false;
        Later(() => { if (connected && !offline && current == null) EnterLobby(); });
        return true;
    }

    static void EnterLobby()
    {
        inLobby = true;
        listDirty = true;
        Engine.SendToAll("OnJoinedLobby");
    }

    public static RoomInfo[] GetRoomList()
    {
        return inLobby ? rooms.Where(r => r.isVisible).ToArray<RoomInfo>() : new RoomInfo[0];
    }

    public static void Disconnect()
    {
        if (offline) { offline = false; state = ConnectionState.Connected; }
        if (state == ConnectionState.Disconnected || state == ConnectionState.Disconnecting) return;
        state = ConnectionState.Disconnecting;
        Later(() =>
        {
            bool wasInRoom = LeaveRoom();
            inLobby = false;
            state = ConnectionState.Disconnected;
            if (wasInRoom) Engine.SendToAll("OnLeftRoom");
            Engine.SendToAll("OnDisconnectedFromPhoton");
        });
    }

    /// <summary>
    /// This stub only loads the scene. PUN's LoadLevel also pauses the message queue while loading
    /// and, with automaticallySyncScene, records the level for the room.
    /// </summary>
    public static void LoadLevel(int level) { Application.LoadLevel(level); }

    // ---- rooms ----
    static bool CanEnterRoom(string op)
    {
        if (connected && current == null) return true;
        Debug.LogError(op + " failed. Client is not on the Master Server or not ready to call operations (connected: " + connected + ", in room: " + inRoom + "). Wait for OnJoinedLobby or OnConnectedToMaster.");
        return false;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!CanEnterRoom("CreateRoom")) return false;
        var options = roomOptions ?? new RoomOptions();
        string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
        Later(() =>
        {
            if (!connected || current != null) return;
            if (!offline && rooms.Any(r => r.name == name))
            {
                Engine.SendToAll("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist: " + name });
                return;
            }
            var r = new Room(name, options.maxPlayers) { isVisible = options.isVisible };
            if (!offline) rooms.Add(r);
            Enter(r);
            Engine.SendToAll("OnCreatedRoom");
            Engine.SendToAll("OnJoinedRoom");
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!CanEnterRoom("JoinRoom")) return false;
        Later(() =>
        {
            if (!connected || current != null) return;
            var r = offline ? new Room(roomName, 0) : rooms.FirstOrDefault(x => x.name == roomName);
            string fail = r == null ? "Game does not exist: " + roomName
                : !r.isOpen ? "Game closed: " + roomName
                : r.maxPlayers > 0 && r.playerCount >= r.maxPlayers ? "Game full: " + roomName : null;
            if (fail != null)
            {
                short code = (short)(r == null ? 32758 : !r.isOpen ? 32764 : 32765);
                Engine.SendToAll("OnPhotonJoinRoomFailed", (object)new object[] { code, fail });
                return;
            }
            Enter(r);
            Engine.SendToAll("OnJoinedRoom");
        });
        return true;
    }

    static void Enter(Room r)
    {
        inLobby = false;
        current = r;
        r.AddPlayer(Local);
        listDirty = true;
    }

    static bool LeaveRoom()
    {
        if (current == null) return false;
        DestroyInstantiated(v => true); // leaving cleans up every networked object locally
        current.players.Remove(Local);
        if (current.players.Count == 0) rooms.Remove(current);
        current = null;
        Local.ID = -1;
        listDirty = true;
        return true;
    }

    internal static Room AddRoom(string name, int players, int maxPlayers)
    {
        if (rooms.Any(r => r.name == name)) return null;
        var room = new Room(name, maxPlayers);
        for (int i = 0; i < players; i++) room.AddPlayer(new PhotonPlayer(0, ""));
        rooms.Add(room);
        listDirty = true;
        Hook();
        return room;
    }

    internal static PhotonPlayer AddPlayer(string name)
    {
        if (current == null || !current.isOpen || (current.maxPlayers > 0 && current.playerCount >= current.maxPlayers)) return null;
        var p = current.AddPlayer(new PhotonPlayer(0, name ?? ""));
        listDirty = true;
        Later(() => Engine.SendToAll("OnPhotonPlayerConnected", p));
        return p;
    }

    // ---- networked objects ----
    internal static int NextSceneViewId() { return ++lastSceneViewId; }

    internal static void Register(PhotonView v)
    {
        Hook();
        if (!views.Contains(v)) views.Add(v);
    }

    /// <summary>
    /// The copy is made on this client only, unlike PUN, which also sends an instantiation event so
    /// the other clients in the room build their own.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        if (current == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionState: " + connectionState);
            return null;
        }
        var prefab = Resources.Load(prefabName) as GameObject;
        var pviews = prefab != null ? prefab.GetComponentsInChildren<PhotonView>(true) : new PhotonView[0];
        if (pviews.Length == 0)
        {
            Debug.LogError("PhotonNetwork.Instantiate: the prefab '" + prefabName + "' is missing or has no PhotonView.");
            return null;
        }
        var owner = player;
        var ids = pviews.Select(_ => owner.ID * 1000 + ++owner.lastViewSubId).ToArray();
        // Set on the prefab while copying so the copies' Awake already see their ids, as the plug-in does.
        var saved = pviews.Select(v => new[] { v.viewID, v.ownerId, v.instantiationId }).ToArray();
        GameObject go;
        try
        {
            for (int i = 0; i < pviews.Length; i++) Stamp(pviews[i], ids[i], owner.ID, ids[0]);
            go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        }
        finally
        {
            for (int i = 0; i < pviews.Length; i++) Stamp(pviews[i], saved[i][0], saved[i][1], saved[i][2]);
        }
        var copies = go.GetComponentsInChildren<PhotonView>(true);
        for (int i = 0; i < copies.Length && i < ids.Length; i++)
        {
            Stamp(copies[i], ids[i], owner.ID, ids[0]);
            copies[i].instantiatedRoot = go;
            Register(copies[i]);
        }
        return go;
    }

    static void Stamp(PhotonView v, int id, int ownerId, int instId) { v.viewID = id; v.ownerId = ownerId; v.instantiationId = instId; }

    /// <summary>
    /// Only the local copy is removed here, unlike PUN, which also tells the other clients in the
    /// room to remove theirs.
    /// </summary>
    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null) return;
        var pv = targetGo.GetComponentsInChildren<PhotonView>(true);
        if (current == null || pv.Length == 0)
        {
            Debug.LogError("Failed to 'network-remove' GameObject " + targetGo.name + (current == null ? ": client is not in a room." : ": it has no PhotonView."));
            return;
        }
        if (!pv[0].isMine)
        {
            Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + pv[0]);
            return;
        }
        foreach (var v in pv) v.removed = true;
        UnityEngine.Object.Destroy(targetGo);
    }

    public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
    {
        if (targetPlayer == null) { Debug.LogError("DestroyPlayerObjects() failed, cause parameter 'targetPlayer' was null."); return; }
        if (current == null) { Debug.LogError("DestroyPlayerObjects() failed: client is not in a room."); return; }
        if (!isMasterClient && targetPlayer != player)
        {
            Debug.LogError("DestroyPlayerObjects() failed, cause players can only destroy their own GameObjects. A Master Client can destroy anyone's. This is master: " + isMasterClient);
            return;
        }
        int id = targetPlayer.ID;
        DestroyInstantiated(v => v.ownerId == id);
    }

    static void DestroyInstantiated(Func<PhotonView, bool> which)
    {
        foreach (var v in views.ToArray())
        {
            if (v == null || v.removed || v.instantiatedRoot == null || !which(v)) continue;
            foreach (var c in v.instantiatedRoot.GetComponentsInChildren<PhotonView>(true)) c.removed = true;
            v.removed = true;
            UnityEngine.Object.Destroy(v.instantiatedRoot);
        }
    }
}
