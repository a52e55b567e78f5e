/*
 * On the master client only, compares the ready count with the room's player count. Once every
 * player is ready, it starts a countdown of startTime seconds and shows the start timer on all
 * clients by RPC. It turns the fade on at one second left and, at zero, tells the Ui that the game
 * can start. toggle and toggle2 keep the start RPC and the fade from repeating each frame.
 * ReadyClicked sends each player's choice to the master through GameManager.
 */
using UnityEngine;

public class PlayerCanStartTheGame : MonoBehaviour {

    public GameObject g_fadeObject;
	private bool toggle = true;
	private float startTimer = 3.0f;
	private float startTime = 3.0f;
	private PhotonView myPhotonView;
	private bool readyUpTimerStart;
	private bool toggle2 = true;
	public GameObject g_gameStartTimer;
	void Start(){
		myPhotonView = GetComponent <PhotonView>();
	}

	void Update () {
		if (PhotonNetwork.isMasterClient) {
			if(GameManager.instance.numberOfPlayerWhoAreReady == PhotonNetwork.room.playerCount && toggle == true){
				startTimer = startTime;
				readyUpTimerStart = true;
				myPhotonView.RPC ("StartWaiting", PhotonTargets.All);
				toggle = false;
			}


			if (toggle2 == true && startTimer <= 1.0f) {
                g_fadeObject.SetActive(true);
                g_fadeObject.GetComponent<FadeOut>().anime.enabled = true;
                toggle2 = false;
			}


			if (readyUpTimerStart == true ) {
				if(startTimer <= 0.0f)
				{
					GameObject.FindObjectOfType<Ui>().PlayerCanStartTheGame();	
					myPhotonView.RPC ("StopWaiting", PhotonTargets.MasterClient);
					readyUpTimerStart = false;
				}else
				{
					startTimer -= Time.deltaTime;
				}
				
				// This runs on every frame of the countdown, so one player who drops out of ready
				// cancels the countdown everywhere and rearms both toggles.
				if(GameManager.instance.numberOfPlayerWhoAreReady < PhotonNetwork.room.playerCount){
					readyUpTimerStart = false;
					myPhotonView.RPC ("StopWaiting", PhotonTargets.All);
					toggle = true;
					toggle2 = true;
					startTimer = startTime;
				}

			}
		}
	}
	
	public void ReadyClicked(bool clicked) {
		GameManager.instance.myPhotonView.RPC ("readyClicked", PhotonTargets.MasterClient, clicked);
	}

	[RPC]
	void StartWaiting() {
		g_gameStartTimer.SetActive (true);
		g_gameStartTimer.GetComponent<GameStartTimer> ().StartWaitingTimer ();
	}
	
	[RPC]
	void StopWaiting() {
		g_gameStartTimer.SetActive (false);
		g_gameStartTimer.GetComponent<GameStartTimer> ().StopWaitingTimer ();
	}
}
