/*
 * Holds a team base's health and keeps it in step over Photon. Start picks the team from the
 * redTeam flag and copies that team and the damage rate into the child damage sphere. Incoming
 * hits arrive through the EnemyDamage RPC. The owning client streams the health value and the
 * other clients overwrite theirs with it.
 */
using UnityEngine;

public class BaseScript : MonoBehaviour
{
    public int baseHealth = 10000;
    public bool redTeam = true;
    public Team currrentTeam;
    public float damagePerSecond;

    public PhotonView myPhotonView;

    GameObject redBlinker;
    GameObject blueBlinker;
    // Use this for initialization
    void Start()
    {
        if (redTeam)
        {
            SetTeam(Team.Red);
        }
        else
        {
            SetTeam(Team.Blue);
        }


        // Both lookups return the first BaseDamageSphere found under this object, so only that one
        // sphere is configured.
        GetComponentInChildren<BaseDamageSphere>().currrentTeam = currrentTeam;
        GetComponentInChildren<BaseDamageSphere>().damagePerSecond = damagePerSecond;
        myPhotonView = GetComponent<PhotonView>();
    }
    void SetTeam(Team team)
    {
        currrentTeam = team;
        switch (team)
        {
            case (Team.Red):

                break;

            case (Team.Blue):

                break;

        }
    }
    // Update is called once per frame
    void Update()
    {
        // Clamps after the fact, because EnemyDamage can push health below zero in one hit.
        if (baseHealth <= 0)
        {
            baseHealth = 0;
        }
    }


    [RPC]
    public void EnemyDamage(int enemyDamage, bool teamDamageType)
    {
        // Damage is applied only when the damage's team flag differs from redTeam, so a base
        // ignores its own team's hits.
        if (teamDamageType != redTeam)
        {
            if (baseHealth > 0)
            {
                // The check is done before subtracting, so 50 health hit for 100 becomes -50 until
                // Update sets it back to 0.
                baseHealth -= enemyDamage;
            }
            else
            {
                baseHealth = 0;
            }
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // We own this player: send the others our data
            stream.SendNext(baseHealth);
        }
        else
        {
            // Network player, receive data
            this.baseHealth = (int)stream.ReceiveNext();
        }
    }
}
