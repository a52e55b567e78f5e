using UnityEngine;

/// <summary>
/// Voice chat UI that lets the user pick a server and client.
/// </summary>
public class VoiceChatPickUi : MonoBehaviour 
{
	/// <summary>
	/// Creates the ui.
	/// </summary>
	void OnGUI()
	{
		// The 100 by 100 window is centered by offsetting half its size from the screen center.
		GUILayout.Window(0, new Rect(Screen.width / 2 - 50, Screen.height / 2 - 50, 100, 100), Window, string.Empty, GUIStyle.none);
	}

	/// <summary>
	/// Creates the window.
	/// </summary>
	/// <param name="id">Identifier.</param>
	void Window(int id)
	{
		GUI.Box(new Rect(0, 0, 100, 100), string.Empty);

		// Each choice enables its network component, adds its UI and removes this picker, so the
		// choice is offered only once.
		if (GUILayout.Button("Start Server"))
		{
			//Enable the component
			gameObject.GetComponent<VoiceChatUnityServer>().enabled = true;

			//Create the server ui
			gameObject.AddComponent<VoiceChatServerUi>();

			//Destroy this component
			Destroy(this);
		}

		if (GUILayout.Button("Start Client"))
		{
			//Enable the component
			gameObject.GetComponent<VoiceChatUnityClient>().enabled = true;

			//Create the client ui
			gameObject.AddComponent<VoiceJoin>();

			//Destroy this component
			Destroy(this);
		}
	}

}
