using UnityEngine;

/// <summary>
/// Networked damage dealer; sends damage to players and removes the bullet on every client.
/// </summary>
public class BulletDamageScript : MonoBehaviour
{
    public bool canDamagePlayer = true;
    public bool canDamageTeamRed = true;
    public bool canDamageTeamBlue = true;

    public float damageValue = 10;

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void OnCollisionEnter(Collision c)
    {
        // Only the bullet's owner sends the damage and the removal, so they arrive once.
        if (!GetComponent<PhotonView>().isMine)
            return;
        if (c.gameObject.tag == "Player" || c.gameObject.tag == "Enemy")
        {
            // The hit object must carry a PhotonView with a "damaged" RPC taking (float, bool).
            c.gameObject.GetComponent<PhotonView>().RPC("damaged", PhotonTargets.All, damageValue, canDamagePlayer);
        }

        // On a solid collision the bullet is removed whatever it hit.
        GetComponent<PhotonView>().RPC("DestroyBullet", PhotonTargets.All);
    }

    void OnTriggerEnter(Collider c)
    {
		if (!GetComponent<PhotonView>().isMine)
			return;
		if (c.gameObject.tag == "Player" || c.gameObject.tag == "Enemy") 
		{
			// For triggers the bullet survives unless it is allowed to damage players.
			if(canDamagePlayer)
			{
				c.gameObject.GetComponent<PhotonView> ().RPC ("damaged", PhotonTargets.All, damageValue, canDamagePlayer);
				GetComponent<PhotonView>().RPC("DestroyBullet", PhotonTargets.All);
			}
		}
    }
    [RPC]
    void DestroyBullet()
    {
        // The bullet hole is network-instantiated once, by the bullet's owner.
        if (GetComponent<PhotonView>().isMine)
            PhotonNetwork.Instantiate("bulletHole", gameObject.transform.position, gameObject.transform.rotation, 0);
        Destroy(gameObject);
    }
}
