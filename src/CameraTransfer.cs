/*
 * Runs the local player's respawn from the camera. Respawn moves the camera to a random team
 * checkpoint and resets its MouseScript. After 0.1 s the player method spawns a networked Player
 * and wires it into the minimap, the Ui, the MouseScript and every CapturePoint. Its control
 * components are enabled only after that wiring. While paused, Update keeps the camera above the
 * player at the MouseScript's height offset.
 */
using UnityEngine;

public class CameraTransfer : MonoBehaviour 
{
    public bool firstTimePickupOrb = true;
    public bool isPaused = false;
    public MiniMap mMap;

    private PhotonView myPhotonView;
	// Use this for initialization
	void Start () 
    {
        myPhotonView = GetComponent<PhotonView>();
	}

	// Update is called once per frame
	void Update () 
    {
        if (isPaused && GetComponent<MouseScript>() != null && GetComponent<MouseScript>().player != null)
            transform.position = new Vector3(GetComponent<MouseScript>().player.transform.position.x, 
                GetComponent<MouseScript>().player.transform.position.y + GetComponent<MouseScript>().heightOffSet, 
                GetComponent<MouseScript>().player.transform.position.z);
	}

    public void Respawn(int orbs, bool restarted)
    {
        gameObject.transform.position = GameManager.instance.findRandomTeamCheckPoint(PhotonNetwork.player.Team).position;

        gameObject.transform.localRotation = Quaternion.identity;
        gameObject.GetComponent<MouseScript>().ResetForRespawn();
        // The delayed call is made by method name, so renaming the player method silently stops
        // spawning.
        Invoke("player", 0.1f);

        
        
    }

    void player()
    {
        // Players on the side where Team is true face the other way: the camera yaw is set to 180
        // here and the body is turned 180 below.
        if (PhotonNetwork.player.Team)
        {
            Camera.main.GetComponent<MouseScript>().yRotation = 180;
        }

        // A checkpoint is chosen again, separately from the one the camera was moved to in
        // Respawn.
        GameObject player = PhotonNetwork.Instantiate("Player", 
            GameManager.instance.findRandomTeamCheckPoint(PhotonNetwork.player.Team).position, 
				Quaternion.identity, 0);

        mMap.refresh();

        if (PhotonNetwork.player.Team)
        {
            // Zeroes the Y angle first, so the 180 turn gives an absolute heading.
            player.transform.rotation = Quaternion.Euler(player.transform.eulerAngles.x, 0, player.transform.eulerAngles.z);
            player.transform.Rotate(0, 180, 0);
        }

        Object.FindObjectOfType<Ui>().player = player;

        // ShadowsOnly hides the local player's own body on this client while it still casts
        // shadows.
        SkinnedMeshRenderer[] meshRenderers = player.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer m in meshRenderers)
            m.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;

        gameObject.GetComponent<MouseScript>().player = player.GetComponent<PlayerController>();

        CapturePoint[] cp = FindObjectsOfType<CapturePoint>();

        foreach (CapturePoint c in cp)
        {
            // Every capture point found in the scene is told which PlayerController is local.
            c.LocalPlayer = player.GetComponent<PlayerController>();
        }

        gameObject.GetComponent<MouseScript>().ResetMouseZoom();

        // Enabled last, so these components first run with their player references already set.
        player.GetComponent<PlayerController>().enabled = true;
        Camera.main.GetComponent<MouseScript>().enabled = true;
        GetComponentInChildren<Gun>().enabled = true;
        player.GetComponent<Powers>().enabled = true;
    }


    [RPC]
    void DeathCountAdd(PhotonPlayer player)
    {
        // Increments the given player's death count.
        player.Deaths++;
    }
}
