using UnityEngine;

/// <summary>
/// Owner-only spawner that creates a networked item once the first delay runs out, then again per
/// the settings.
/// </summary>
public class OnStartSpawner : MonoBehaviour {

	public string itemToSpawn;
	public float time = 3;
	public float timer = 3;
	public bool infinteSpawn;
	public int numberOfItemThatWillBeSpawned;
	private int numerThatHasSpawned;
	private PhotonView m_PhotonView;
	
	void Start(){
		timer = time;
		
		m_PhotonView = GetComponent<PhotonView> ();
	}

	void Update(){
		if(m_PhotonView.isMine){
			if(timer <= 0)
			{
				PhotonNetwork.Instantiate(itemToSpawn, gameObject.transform.position, gameObject.transform.rotation, 0);
				// Each spawn waits the delay again; in counted mode the total is one more than the
				// count before the spawner destroys itself.
				if(infinteSpawn){
					timer = time;
				}
				else if(! infinteSpawn && numberOfItemThatWillBeSpawned > numerThatHasSpawned){
					numerThatHasSpawned += 1;
					timer = time;
				}
				else{
					PhotonNetwork.Destroy(gameObject);

				}
				
			}
			else
			{
				timer -= Time.deltaTime;
			}
		}
	}

	
}
