/*
 * Keeps a placed wall alive for three seconds, then spawns a networked team-coloured "wall shield
 * out" object attached to it and destroys the wall a quarter second later. Wallduration records
 * the team and puts the wall on a layer: the team's layer for other players, or layer 2 for its
 * owner.
 */
using UnityEngine;

public class WallScript : MonoBehaviour {

    private bool redTEam;
    GameObject part;
    Vector3 offset = new Vector3(0, 1.5f, 2f);
    public float duration = 3f;

    void Start()
    {
        // Resets the lifetime to three seconds at start, overriding any value set in the
        // Inspector.
        duration = 3f;
    }
    void Update()
    {
        duration -= Time.deltaTime;

        if(duration <= 0)
        {
            if (redTEam)
            {
                part = PhotonNetwork.Instantiate("wall shield out RED", transform.gameObject.transform.position + offset, transform.gameObject.transform.rotation, 0);
            }
            else
            {
                part = PhotonNetwork.Instantiate("wall shield out BLUE", transform.gameObject.transform.position + offset, transform.gameObject.transform.rotation, 0);
            }

            part.transform.SetParent(transform.gameObject.transform);
            part.transform.localPosition = new Vector3(0f, 0.5f, 0.5f);
            Invoke("Destroy", 0.25f);
            // Disabling the script stops Update, so the shield-out object is spawned only once.
            enabled = false;
        }
    }

    void Destroy()
    {
        // The shield-out object is detached first, so it outlives the wall that is destroyed here.
        part.transform.SetParent(null);
        Destroy(gameObject);
    }

    public void Wallduration(bool redTeam)
    {
        redTEam = redTeam;
        if(!GetComponentInParent<PhotonView>().isMine)
        {
            if (redTeam)
            {

                gameObject.layer = 13;
            }
            else
            {

                gameObject.layer = 14;
            }
        }
        else
        {
            // Layer 2 is Unity's built-in Ignore Raycast layer, so the owner's own wall is skipped
            // by raycasts such as the crosshair check in Ui.
            gameObject.layer = 2;
        }
    }
}
