using UnityEngine;

/// <summary>
/// Voice chat unity client.
/// </summary>
public class VoiceChatUnityClient : MonoBehaviour 
{
	/// <summary>
	/// The network proxy!
	/// </summary>
	VoiceChatNetworkProxy proxy;

	/// <summary>
	/// The port to connect to.
	/// </summary>
	public int Port = 15000;

	/// <summary>
	/// The address to connect to.
	/// </summary>
	public string Address = "127.0.0.1";

	/// <summary>
	/// Starts this instance.
	/// </summary>
	void Start()
	{
		//Connect to the game server for communication
		Network.Connect(Address, Port);
	}

	/// <summary>
	/// Raises when we have sucessfully connected to the server.
	/// </summary>
	void OnConnectedToServer()
	{
		//Create the voice chat proxy game object
		proxy = VoiceChatUtils.CreateProxy();
	}

	/// <summary>
	/// Raised when we have been disconnected.
	/// </summary>
	/// <param name="info">Info.</param>
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		//Destroy the proxy
		Destroy(proxy.gameObject);
	}
}
