using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ButtonSpawner : MonoBehaviour {

	public GameObject buttonPrefab;
	public List<GameObject> numberOfButtons = new List<GameObject>();
	public List<GameObject> currentButtonsInScene = new List<GameObject>();
	private int buttonCounter;		

	public RectTransform rect;

	float timer = 1.5f;

	void Update() {

		RectTransform panel_1 = GetComponent<RectTransform>();

		if(timer <= 0) {                        
			timer = 1.5f;
			refresh();
		}
		else {
			timer -= Time.deltaTime;
		}
	}

	//Called when your available room list changes (no matter if public or not)
	void OnReceivedRoomListUpdate() {
		refresh();
	}

	//This function was neccessary for me to refresh the shown list properly, so the user has an up to date list.
	public void refresh() {
		
		// Old rows are cleared first so each room shows once per refresh.
		destroyMenu();
		
		if(PhotonNetwork.connected){
			
			if (PhotonNetwork.insideLobby)
			{
				
				// Rooms are listed only while in the lobby; otherwise the list stays empty after
				// clearing.
				foreach (RoomInfo rI in PhotonNetwork.GetRoomList())
				{

					GameObject g = Instantiate (buttonPrefab, new Vector3(0 , 0, 0), rect.rotation) as GameObject;
					g.transform.SetParent (this.gameObject.transform);
					g.GetComponent<RectTransform>().localScale = new Vector3(3.7f,0.9f,1);
					// Rows step down 35 units from y=35: the first room sits at 35, the second at
					// 0, the third at -35.
					g.GetComponent<RectTransform>().localPosition = new Vector3(0, 35 - (currentButtonsInScene.Count * 35), 0);

					// The join button later joins by this room name.
					g.GetComponent<JoinButtonScript>().myRoom = rI.name;
					
					currentButtonsInScene.Add(g);
					
					g.GetComponentInChildren<Text>().text = rI.name + " " + rI.playerCount + "/" + rI.maxPlayers;
					
					buttonCounter--;
				}
			}		
		}
	}
	
	
	/// <summary>
	/// Destroys every row and empties the list, so the next refresh starts again at y=35.
	/// </summary>
	public void destroyMenu(){
		foreach (GameObject b in currentButtonsInScene) {
			Destroy (b);
		}
		
		buttonCounter = 0;
		currentButtonsInScene.Clear ();
		
	}
	

}
