using UnityEngine;

public class JoinButtonScript : MonoBehaviour {

	public string myRoom = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}	

	public void JoinSelectedRoom(){
		// Scene 1 loads at once, before the join is confirmed.
		PhotonNetwork.JoinRoom(myRoom);
		Application.LoadLevel(1);
	}
	
}
