// Stand-in for the Photon networking plug-in: host calls that play the other players and the server's lobby.
namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Adds a room made by another player (with that many players in it) to the lobby;
        /// the lobby gets OnReceivedRoomListUpdate next frame. Null (and a warning) if the name is taken.</summary>
        public static RoomInfo AddLobbyRoom(string name, int players, int maxPlayers)
        {
            var r = PhotonNetwork.AddRoom(name, players, maxPlayers);
            if (r == null) Debug.LogWarning("Host.AddLobbyRoom: a room named '" + name + "' already exists.");
            return r;
        }

        /// <summary>Another player joins the current room (OnPhotonPlayerConnected next frame).
        /// Null (and a warning) when not in a room or the room is closed or full.</summary>
        public static PhotonPlayer AddRemotePlayer(string name)
        {
            var p = PhotonNetwork.AddPlayer(name);
            if (p == null) Debug.LogWarning("Host.AddRemotePlayer: not in a room, or the room is closed or full.");
            return p;
        }

        /// <summary>Runs the action as that player's client: PhotonNetwork.player is that player meanwhile.</summary>
        public static void AsPlayer(PhotonPlayer player, System.Action action)
        {
            PhotonNetwork.RunAs(player, action);
        }

        /// <summary>The view's owner's client writes it now and this client's copy reads what it wrote, as at a network tick.</summary>
        public static void SendNow(PhotonView view)
        {
            if (view != null && PhotonNetwork.inRoom) PhotonNetwork.WriteAsOwner(view);
        }

        /// <summary>Delivers what a view wrote (e.g. view.LastWritten) to the observed components of a copy,
        /// as a reading stream.</summary>
        public static void ReadStream(PhotonView into, PhotonStream written)
        {
            if (into == null || written == null) return;
            into.CallObserved(new PhotonStream(false, written.ToArray()), into.owner);
        }
    }
}
