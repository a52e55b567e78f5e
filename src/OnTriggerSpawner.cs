using UnityEngine;

/// <summary>
/// Owner spawns the item at spawnPoint once a player enters (or, onEnter off, leaves) the trigger, and
/// removes itself.
/// </summary>
public class OnTriggerSpawner : MonoBehaviour {

	public Transform spawnPoint;
	public bool onEnter = true;
	public string itemToSpawn = "TargetDummy";
	private bool doNow = false;
	private bool doThisOnlyOnce = true;
	private PhotonView m_PhotonView;


	
	void Start(){
	
		m_PhotonView = GetComponent<PhotonView> ();
	}

	void Update(){
		if(m_PhotonView.isMine){
			if(doNow && doThisOnlyOnce == true)
			{
				doThisOnlyOnce = false;
				PhotonNetwork.Instantiate(itemToSpawn, spawnPoint.position, spawnPoint.rotation , 0);
				PhotonNetwork.Destroy(gameObject);

			}
		}
	
	}

	void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.tag == "Player" && onEnter == true) {
			doNow = true;

		}
		
	}
	void OnTriggerExit(Collider c)
	{
		if(c.gameObject.tag == "Player" && onEnter == false) {
			doNow = true;

		}
		
	}


}
