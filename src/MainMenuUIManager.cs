/*
 * Menu scene handler that loads the sound bank, starts the menu music and connects to Photon and
 * its lobby when not already there, then serves as the target for buttons that change scene, quit
 * or record the join choice.
 */
using UnityEngine;

public class MainMenuUIManager : AudioMaster {

	public string Version = "1";

	void Start(){

		LoadBank ();
		PlayEvent ("Play_Mx_Tnty_UI_Menu");

		if(!PhotonNetwork.connected){
			PhotonNetwork.ConnectUsingSettings(Version);
		}


		if(!PhotonNetwork.insideLobby){
			PhotonNetwork.JoinLobby();
		}
	}

	void Update(){
	
	}

	public void LoadCredits(){
		Application.LoadLevel (2);
	}

	public void ExitGame(){
		Application.Quit ();
	}

	public void selectJoining(bool join){
		selectManager.instance.joining = join;
		StopEvent ("Play_Mx_Tnty_UI_Menu", 2);
	}

	public void LoadMain() {
		Application.LoadLevel (1);
	}

	/// <summary>
	/// Repeats the connect and lobby checks from Start, so a menu button can return to the lobby
	/// later.
	/// </summary>
	public void reJoinlobby() {

		if(!PhotonNetwork.connected){
			PhotonNetwork.ConnectUsingSettings(Version);
		}
		
		
		if(!PhotonNetwork.insideLobby){
			PhotonNetwork.JoinLobby();
		}
	}
} 
