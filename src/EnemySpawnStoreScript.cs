/*
 * Lets the local player buy a group of four bots while standing in this zone, which sits under a
 * capture point their team holds. The trigger callbacks record only the local player. Update
 * checks the Interaction button and the team's orb count against the bot's cost. SpawnFormation
 * creates the bots over the network and gives them the point's team, and a GameManager RPC then
 * deducts the cost on every client.
 */
using UnityEngine;

public class EnemySpawnStoreScript : MonoBehaviour {


    public bool b_inBox;


    public GameObject enemyToSpawn;
    private CapturePoint myCapturePoint;
    private PlayerController player;
    private string enemyName;
    private GameObject bot;

    /// <summary>
    /// Formation offsets from this object's position. SpawnFormation changes them while placing
    /// bots and sets both back to 2 when it finishes.
    /// </summary>
    public float xOffset = 2;
    public float zOffset = 2;


    // Use this for initialization
    void Start() 
    {
        // The store must be a direct child of a CapturePoint, whose pointState gates purchases.
        myCapturePoint = transform.parent.GetComponent<CapturePoint>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // A purchase needs the local player inside the box with their team holding the parent
        // point. enemyName is refreshed every frame and selects both the cost and the formation.
        if (player != null && player.myPhotonView.isMine && b_inBox && myCapturePoint.pointState == player.curTeam)
        {
            enemyName = enemyToSpawn.name;
            if (enemyName == "KamikazeAI")
            {
                if (Input.GetButtonDown("Interaction"))
                {
                    // Each team pays from its own orb pool; the flag true in the RPC means Red.
                    if (GameManager.instance.redteamOrbCount >= GameManager.instance.costOfEnemy1 && player.curTeam == Team.Red) {
                        SpawnFormation((int)GetComponentInParent<CapturePoint>().pointState);
                        GameManager.instance.myPhotonView.RPC("SpentOrbInManager", PhotonTargets.All, true, GameManager.instance.costOfEnemy1);
                    }
                    else if (GameManager.instance.blueteamOrbCount >= GameManager.instance.costOfEnemy1 && player.curTeam == Team.Blue) {
                        SpawnFormation((int)GetComponentInParent<CapturePoint>().pointState);
                        GameManager.instance.myPhotonView.RPC("SpentOrbInManager", PhotonTargets.All, false, GameManager.instance.costOfEnemy1);
                    }
             }

            }
            else if (enemyToSpawn.name == "TargetDummy")
            {
                if (Input.GetButtonDown("Interaction"))
                {
                    // TargetDummy checks and spends costOfEnemy2 instead of costOfEnemy1.
                    if (GameManager.instance.redteamOrbCount >= GameManager.instance.costOfEnemy2 && player.curTeam == Team.Red) {
                        SpawnFormation((int)GetComponentInParent<CapturePoint>().pointState);
                        GameManager.instance.myPhotonView.RPC("SpentOrbInManager", PhotonTargets.All, true, GameManager.instance.costOfEnemy2);
                    }
                    else if (GameManager.instance.blueteamOrbCount >= GameManager.instance.costOfEnemy2 && player.curTeam == Team.Blue) {
                        SpawnFormation((int)GetComponentInParent<CapturePoint>().pointState);
                        GameManager.instance.myPhotonView.RPC("SpentOrbInManager", PhotonTargets.All, false, GameManager.instance.costOfEnemy2);
                    }
                }
            }
        }
    

    }

    /// <summary>
    /// myTeam is the parent point's Team as an int, passed to each bot's SetTeam RPC.
    /// </summary>
    void SpawnFormation(int myTeam) {
        if (enemyName == "KamikazeAI") {
            // Trace with both offsets at 2: bots land at x,z offsets (2,2), (4,3), (12,2) and
            // (14,3). xOffset grows by 2 per bot and by 5 per row, while zOffset stays at 2.
            for (int x = 0; x < 2; x++) {
                Debug.Log(x.ToString());
                for (int y = 0; y < 2; y++) {
                    Vector3 pos = new Vector3(gameObject.transform.position.x + xOffset + x, gameObject.transform.position.y, transform.position.z + zOffset + y);
                    // The prefab is created by name on all clients, so enemyToSpawn's name must
                    // match a prefab that PhotonNetwork can load.
                    bot = PhotonNetwork.Instantiate(enemyName, pos, gameObject.transform.rotation, 0);
                    if (enemyToSpawn.name == "KamikazeAI")
                    {
                        bot.GetComponent<BaseEnemyAI>().myPhotonView.RPC("SetTeam", PhotonTargets.All, myTeam);
                    }
                    xOffset += 2;
                    Debug.Log("convoco");
                }
                zOffset = 2;
                xOffset += 5;

            }
            zOffset = 2;
            xOffset = 2;
        }
        else if (enemyToSpawn.name == "TargetDummy") {
            // In this formation zOffset grows instead, so the four bots land at offsets (2,2),
            // (2,5), (5,2) and (5,5).
            for (int x = 0; x < 2; x++) {
                Debug.Log(x.ToString());
                for (int y = 0; y < 2; y++) {
                    Vector3 pos = new Vector3(gameObject.transform.position.x + xOffset + x, gameObject.transform.position.y, transform.position.z + zOffset + y);
                    bot = PhotonNetwork.Instantiate(enemyName, pos, gameObject.transform.rotation, 0);
                    zOffset += 2;
                    if (enemyToSpawn.name == "TargetDummy")
                    {
                        bot.GetComponent<SecondEnemyAI>().myPhotonView.RPC("SetTeam", PhotonTargets.All, myTeam);
                    }
                    Debug.Log("convoco");
                }
                zOffset = 2;
                xOffset += 2;

            }
            zOffset = 2;
            xOffset = 2;
        }
    }



    void OnTriggerEnter(Collider c)
    {
        // Only the local player's own collider is recorded, so each client handles only its own
        // purchases.
        if (c.gameObject.tag == "Player" && c.gameObject.GetComponent<PlayerController>().myPhotonView.isMine)
        {
            b_inBox = true;
            player = c.gameObject.GetComponent<PlayerController>();
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag == "Player" && c.gameObject.GetComponent<PlayerController>().myPhotonView.isMine)
        {
            // Leaving clears b_inBox but keeps the player reference; Update needs both before it
            // allows a purchase.
            b_inBox = false;
        }
    }


}
