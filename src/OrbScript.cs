/*
 * Pickup that sinks each physics step until a short raycast finds ground. When the local player
 * enters its trigger, it heals them or adds one orb to their team through GameManager, then
 * removes itself on all clients by RPC. With mustPickUpItem set, it instead waits for the
 * Interaction button while that player stays inside.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrbScript : Photon.MonoBehaviour {


	bool inBox;
	public bool mustPickUpItem;

	public bool ifHealthpack;
	public float HealthincreaseOnPickup = 2;
	/// <summary>
	/// Passed to addHealth on touch pickup; the button pickup always passes true.
	/// </summary>
	public bool b_mustHaveLessThenMaxHealthToAHealth;

	


	public float gravity = .02f;
	private GameObject player;

	public float isGroundedRayLength = 0.05f;
	public LayerMask myLayerMask;

	PhotonView myPhotonView;



	PhotonView playerPhotonView;

	public Ui ui;

	// Use this for initialization
	void Start () {
		myPhotonView = GetComponent<PhotonView>();

		ui = FindObjectOfType<Ui>();
	}
	
	void FixedUpdate(){

		if (IsGrounded() == false) {
			// A fixed distance per physics step, not scaled by time, along the object's local down
			// axis.
			gameObject.transform.Translate(new Vector3(0,-gravity,0));
		}
	}

	// Update is called once per frame
	void Update () {

		// player is set only for the local player, so other clients never take this path.
		if (inBox && Input.GetButtonDown("Interaction") && player != null && player.GetComponentInParent<PlayerController>().isAlive )  {
			


				if(ifHealthpack == true)
				{
					bool consumed = player.GetComponent<HealthSystem>().addHealth(HealthincreaseOnPickup, true);
					// If addHealth reports nothing used, the orb and the prompt stay.
					if (consumed) {
						ui.outputScreen.GetComponent<Text>().text = string.Empty;
						myPhotonView.RPC ("networkDestroy", PhotonTargets.All);
					}
				}
				else 
				{
					ui.outputScreen.GetComponent<Text>().text = string.Empty;
					GameManager.instance.myPhotonView.RPC("AddOrbToManager", PhotonTargets.All, PhotonNetwork.player.Team, 1);
					myPhotonView.RPC ("networkDestroy", PhotonTargets.All);
				}

		}
	}

	void OnTriggerEnter(Collider c){
		if (c.gameObject.tag == "Player")
		{
			playerPhotonView = c.gameObject.GetComponent<PlayerController>().myPhotonView;


			// Only the client owning the entering player acts, so the pickup is applied once
			// rather than by every client that sees the collision.
			if (playerPhotonView.isMine){
				player = c.gameObject;


				if(mustPickUpItem == true)
				{
					inBox = true;
					ui.outputScreen.GetComponent<Text>().text = "Press 'R' To Pickup Item";

				}
				else if(ifHealthpack)
				{
					bool consumed = player.GetComponent<HealthSystem>().addHealth(HealthincreaseOnPickup, b_mustHaveLessThenMaxHealthToAHealth);
					if (consumed) {
						myPhotonView.RPC ("networkDestroy", PhotonTargets.All);

					}
				}
				else 

				{
					GameManager.instance.myPhotonView.RPC("AddOrbToManager", PhotonTargets.All, PhotonNetwork.player.Team, 1);
					myPhotonView.RPC ("networkDestroy", PhotonTargets.All);
				}
			}

		}
	}

	void OnTriggerExit(Collider c){
		if(c.gameObject.tag == "Player")
		{
			if(c.gameObject.GetComponent<PlayerController>().myPhotonView.isMine == true)
			{
			 inBox = false;
			 player = null;
			 ui.outputScreen.GetComponent<Text>().text = string.Empty;
			}
		}
	}

	private bool IsGrounded()
	{
		Vector3 castOrigin = gameObject.transform.position;
		// The ray starts half its length above the pivot, so it finds ground up to half the length
		// below; with 0.05 that is 0.025.
		castOrigin.y += isGroundedRayLength * 0.5f;

		return Physics.Raycast(castOrigin, Vector3.down, isGroundedRayLength, myLayerMask);
	}

	[RPC]
	void networkDestroy() {
		Destroy(gameObject);
	}
	
}
