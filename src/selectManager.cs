using UnityEngine;
using UnityEngine.UI;

public class selectManager : MonoBehaviour {

	//Our instance
	private static selectManager _instance;

	public bool joining = true;
	public string roomName = string.Empty;
	

	/// <summary>
	/// Gets the instance of the selectManager, finds one in the scene if it isn't set
	/// </summary>
	public static selectManager instance
	{
		// The instance is found in the scene on first use.
		get 
		{
			//Find an instance of selectManager
			if (_instance == null)
				_instance = GameObject.FindObjectOfType <selectManager>();
			
			return _instance; 
		}
	}


	// Use this for initialization
	void Start () {
		// The scene's new one takes the place of one kept from an earlier visit to the menu.
		if (_instance != null && _instance != this)
			Destroy (_instance.gameObject);
		_instance = this;
		// Kept across scene loads so roomName and joining reach the next scene.
		DontDestroyOnLoad (this.gameObject);
	}

	
	public void enterString(Text enteredString){
		roomName = enteredString.text;

		// Empty input falls back to the name Room.
		if (roomName == string.Empty)
						roomName = "Room";

		if (PhotonNetwork.connected) {
			int counter = 1;
			string typedName = roomName;

			foreach (RoomInfo rI in PhotonNetwork.GetRoomList()) {
				Debug.Log (rI.name);
				
				// A taken name gets the typed text (or Room) plus a counter, so a taken "Arena"
				// becomes "Arena1".
				if (roomName == rI.name) {
					
					roomName = typedName + counter;
					
					counter++;
				}
			}
		}
		// Scene 1 loads after the name is chosen.
		FindObjectOfType<MainMenuUIManager> ().LoadMain ();
	} 







	// Update is called once per frame
	void Update () {
	
	}
}
