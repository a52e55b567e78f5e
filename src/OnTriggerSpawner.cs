using UnityEngine;

/// <summary>
/// Owner spawns the item at spawnPoint and removes itself.
/// </summary>
public class OnTriggerSpawner : MonoBehaviour {

	public Transform spawnPoint;
	public bool onEnter = true;
	public string itemToSpawn = "TargetDummy";
	private bool doNow = true;
	private bool doThisOnlyOnce = true;
	private PhotonView m_PhotonView;


	
	void Start(){
	
		m_PhotonView = GetComponent<PhotonView> ();
	}

	void Update(){
		if(m_PhotonView.isMine){
			// doNow starts true, so the spawn happens on the owner's first Update whether or not a
			// trigger fired.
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
