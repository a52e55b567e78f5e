/*
 * Ends the match once as many distinct players stand in this trigger as are in the Photon room. It
 * then hides the game view, disables the MouseScript and the related PlayerController and Gun,
 * frees the cursor and sets the time scale to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndTrigger : MonoBehaviour {

	public int i_numPlayersInRoom = 3;
	public List<GameObject> currentPlayersInTrigger = new List<GameObject>();
	/// <summary>
	/// Cleared after the end sequence runs, so the sequence happens only once.
	/// </summary>
	public bool toggle = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (PhotonNetwork.connected && PhotonNetwork.inRoom)
		{
			i_numPlayersInRoom = PhotonNetwork.room.playerCount;
			// With 3 in the room, the third distinct player entering triggers the end.
			if (currentPlayersInTrigger.Count >= i_numPlayersInRoom && toggle) 
			{
				FindObjectOfType<Ui>().g_gameView.SetActive(false);
				toggle = false;
				MouseScript[] cam = FindObjectsOfType<MouseScript>();
				
				foreach (MouseScript c in cam) 
				{
					c.enabled = false;
					c.gameObject.transform.parent.GetComponentInChildren<PlayerController>().enabled = false;
					c.gameObject.transform.parent.GetComponentInChildren<Gun>().enabled = false;			
				}
				
				Cursor.visible = true;
				Cursor.lockState = CursorLockMode.None;
				Time.timeScale = 0;


			}
		}
	}

	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.tag == "Player") {
			// A local flag, separate from the field, that marks a player already in the list so it
			// is not added twice.
			bool toggle = true;
			foreach (GameObject g in currentPlayersInTrigger)
			{
				if (c.gameObject == g)
				{
					toggle = false;
				}
			}
			if (toggle)
			currentPlayersInTrigger.Add(c.gameObject);
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (c.gameObject.tag == "Player") 
		{
			// Removing a player who is not in the list leaves it unchanged.
			currentPlayersInTrigger.Remove(c.gameObject);
		}
		else
		{
			Debug.Log("Error: GameOverCube Freaking out");
		}
	}
}
