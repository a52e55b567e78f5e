/*
 * A stun projectile that does nothing until the GetTeam RPC gives it a team. On its first
 * collision after that, it sends stunHit RPCs to opponents in range, spawns a networked explosion
 * effect and destroys itself.
 */
using UnityEngine;

public class Stun : MonoBehaviour
{
    public Team teamOfStun;
    public GameObject pf_stunParticle;
    public float radius = 3;
    public PhotonView myphotonView;

    void Awake()
    {
        myphotonView = GetComponent<PhotonView>();
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// The team arrives as an int and is cast to Team.
    /// </summary>
    [RPC]
    public void GetTeam(int team)
    {
        Debug.Log(((Team)team).ToString());
        teamOfStun = (Team)team;
    }
    /// <summary>
    /// Collisions before a team is set leave the projectile in place.
    /// </summary>
    void OnCollisionEnter(Collision c)
    {
        if (teamOfStun != Team.None)
        {
            Explosion();
            // The effect takes the particle prefab's rotation, not the projectile's.
            PhotonNetwork.Instantiate("stun explode 2",gameObject.transform.position,pf_stunParticle.transform.rotation,0);
            Destroy(gameObject);
        }
    }

    void Explosion()
    {
        // Every collider within radius is gathered, so an object with several colliders can be
        // checked more than once.
        Collider[] Colliders = Physics.OverlapSphere(gameObject.transform.position, radius);
        foreach (Collider nearByObject in Colliders)
        {
            if (teamOfStun != Team.None)
            {
                // Kinds are tried in order (BaseEnemyAI, SecondEnemyAI, then a PlayerController on
                // the object or a parent), and only the first kind that matches and is on another
                // team is stunned.
                if (nearByObject.GetComponent<BaseEnemyAI>() != null && teamOfStun != nearByObject.GetComponent<BaseEnemyAI>().currentTeam)
                {
                    nearByObject.GetComponent<BaseEnemyAI>().myPhotonView.RPC("stunHit", PhotonTargets.All);
                }
                else if (nearByObject.GetComponent<SecondEnemyAI>() != null && teamOfStun != nearByObject.GetComponent<SecondEnemyAI>().currentTeam)
                {
                    nearByObject.GetComponent<SecondEnemyAI>().myPhotonView.RPC("stunHit", PhotonTargets.All);
                }
                else if (nearByObject.GetComponentInParent<PlayerController>() != null && teamOfStun != nearByObject.GetComponentInParent<PlayerController>().curTeam)
                {
                    // Players also need line of sight: a ray toward the collider must first hit
                    // part of a player within radius, so walls in between block the stun.
                    Vector3 direction = (nearByObject.transform.position - this.transform.position).normalized;
                    Ray ray = new Ray(this.transform.position, direction);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, (radius)))
                    {
                        if (hit.collider.GetComponentInParent<PlayerController>() != null)
                        {
                            Debug.Log("stunned");
                            nearByObject.GetComponentInParent<PlayerController>().myPhotonView.RPC("stunHit", PhotonTargets.All);
                            Debug.DrawLine(this.transform.position + new Vector3(0, 0.6f, 0), hit.point, Color.green, 5.0f);
                        }
                    }
                }
            }
        }

    }
}
