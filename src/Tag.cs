/*
 * A coloured marker that the SetTeam RPC tints for a team and parents to the player whose
 * PhotonView instantiation id matches. When that player's HealthSystem reports death, the marker
 * hides itself on all clients through the Enabler RPC.
 */
using UnityEngine;

public class Tag : MonoBehaviour
{
    MeshRenderer render;
    internal float timer;
    internal PhotonView myPhotonView;
    internal Shader shader1;

    void Awake()
    {
        myPhotonView = GetComponent<PhotonView>();
    }

    void Start()
    {
        render = this.GetComponent<MeshRenderer>();
        render.enabled = true;
    }

    [RPC]
    void SetTeam(int currentTeam, int id)
    {
        // The renderer is fetched here as well as in Start, so the RPC does not depend on Start
        // having run.
        render = this.GetComponent<MeshRenderer>();
        shader1 = Shader.Find("Sprites/Default");
        // Team 1 is red and team 2 is cyan; any other value leaves the material unchanged.
        if (currentTeam == 1)
        {
            render.material.shader = shader1;
            render.material.color = Color.red;
        }
        if (currentTeam == 2)
        {
            render.material.shader = shader1;
            render.material.color = Color.cyan;
        }
        PlayerController[] players = FindObjectsOfType<PlayerController>();
        foreach (PlayerController local_players in players)
        {
            // If no player's id matches, the marker keeps its current parent.
            if (local_players.myPhotonView.instantiationId == id)
            {
                this.transform.SetParent(local_players.transform);
            }
        }
    }

    void Update()
    {
        // Only once the marker is parented to a player is there a HealthSystem to read.
        if (GetComponentInParent<HealthSystem>() != null && GetComponentInParent<HealthSystem>().death == true)
        {
            // This is sent again on every frame for as long as death stays true.
            myPhotonView.RPC("Enabler", PhotonTargets.All, false);
        }
    }

    /// <summary>
    /// Shows or hides only the mesh; the object and its updates stay active.
    /// </summary>
    [RPC]
    void Enabler(bool enable)
    {
        if (enable == true)
        {
            render.enabled = true;
        }
        else
        {
            render.enabled = false;
        }
    }
}
