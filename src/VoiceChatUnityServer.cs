using UnityEngine;

/// <summary>
/// Voice chat unity server.
/// </summary>
public class VoiceChatUnityServer : MonoBehaviour 
{
	/// <summary>
	/// The port to accept client connections on.
	/// </summary>
	public int Port = 15000;

	/// <summary>
	/// The maximum number of connections.
	/// </summary>
	public int MaxConnections = 8;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		//Start the server
		Network.InitializeServer(MaxConnections, Port, false);

		//Destroy the client
		Destroy(GetComponent<VoiceChatUnityClient>());
	}

	/// <summary>
	/// Called when a client disconnects.
	/// </summary>
	/// <param name="player">Player.</param>
	void OnPlayerDisconnected(NetworkPlayer player)
	{
		//Remove the RPC and network objects if we need to
		Network.RemoveRPCs(player);
		// Together with the line above, this keeps a gone client's buffered calls and objects from
		// reaching clients that join later.
		Network.DestroyPlayerObjects(player);
	}
}
