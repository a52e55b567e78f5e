using UnityEngine;

/// <summary>
/// Voice chat server ui.
/// </summary>
public class VoiceChatServerUi : MonoBehaviour 
{
	/// <summary>
	/// Draws the ui.
	/// </summary>
	void OnGUI()
	{
		var halfScreenWidth = Screen.width / 2;
		var halfScreenHeight = Screen.height / 2;

		// The 100 by 20 label is centered by subtracting half its size.
		GUI.Label(new Rect(halfScreenWidth - 50, halfScreenHeight - 10, 100, 20), "Server Running");
	}

}
