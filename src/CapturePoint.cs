/*
 * Runs one networked capture zone. Its control value f_pointControl moves between 0, where Red
 * holds it, and 10, where Blue holds it, and starts at the neutral 5. Each client's trigger
 * callbacks report only its own local player entering or leaving, through the addRed RPC, so every
 * client keeps the same per-team counts and id lists. Every physics step the master client
 * compares those counts and broadcasts CapturePoaintChange, which shifts control, progress and
 * mesh colour everywhere, and colorMarquer, which recolours the marker, particles and platforms.
 * Reaching either end fires a one-off bombardment, enables spawning and sends a reward RPC to that
 * team's listed players.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapturePoint : AudioMaster {

    public PhotonView myphotonView;

    // The team that controls the capture point
    public Team pointState;

    public int i_CapturePointIdNum = -1;

    // If the trigger is active
    public bool b_boxTrigger;

    // Point controll
    public float f_pointControl = 5f;
    internal bool isCaptured;
    public Color curColor;

    /// <summary>
    /// Instantiation ids of the Red players on the point, in entry order, with 0 marking an empty
    /// slot. Only three players per team are tracked, which matches the clamp in FixedUpdate.
    /// </summary>
    internal int[] listOfRed = new int[3];
    internal int[] listOfBlue = new int[3];

    // How many players are on the capture point
    public int playerListRedNum;
    public int playerListBlueNum;

    // Marquer that shows how far the capture point is from being capture
    public baseMarquer bMark;

    /// <summary>
    /// Progress values shown by the marker. A Red push first drains v_blue to zero before it fills
    /// v_red, and a Blue push does the reverse, each by deltaTime / 2.5 per received RPC.
    /// </summary>
    internal float v_blue;
    internal float v_red;
    /// <summary>
    /// Arms the one-off bombardment. It is cleared on capture and set again only when control
    /// returns to the 3–7 neutral band.
    /// </summary>
    private bool justCaptured = true;
    /// <summary>
    /// While true, FixedUpdate does nothing and entering plays no sound.
    /// </summary>
    public bool isLocked = true;

    // Does the personal client player enter the capture point
    public bool inRoom;

    // CapturePoint art  
    public GameObject capturePointArt;
    public GameObject capturePointArtParticle;
    public GameObject capturePointplatformRed;
    public GameObject capturePointplatformBlue;
    /// <summary>
    /// Cleared by activatePoint(false), so a colorMarquer RPC that arrives afterwards cannot switch
    /// the particles back on.
    /// </summary>
    private bool canCapturePointArtParticle = true;
    internal PlayerController LocalPlayer;

    /// <summary>
    /// Makes the capture reward RPCs go out once per capture. It is reset in the neutral band and
    /// by resetCapturePoint.
    /// </summary>
    private bool cpCount;
  
    [Header("ForExplotionParticles")]
    public float explosionForce = 500;
    public float explosionRadius = 5;
    public float forceExplotion;

    // Use this for initialization
    void Start()
    {
        myphotonView = GetComponent<PhotonView>();
        // LocalPlayer is this client's own player. The trigger callbacks compare against it to
        // ignore every other player's colliders.
        LocalPlayer = FindObjectOfType<MouseScript>().player;
    }

    void FixedUpdate()
    {
        // Only the master client decides control changes; other clients just apply the RPCs it
        // sends.
        if(PhotonNetwork.isMasterClient && !isLocked && GameManager.instance.gameStarted)
        {
            // addRed can push the counts outside 0..3, for example with a fourth entrant, so they
            // are clamped before the comparison.
            if (playerListRedNum < 0)
                playerListRedNum = 0;

            if (playerListRedNum > 3)
                playerListRedNum = 3;

            if (playerListBlueNum < 0)
                playerListBlueNum = 0;
            if (playerListBlueNum > 3)
                playerListBlueNum = 3;

            // Only a strict majority pushes. Equal counts, including 0 against 0, send nothing and
            // leave control where it is. The >= 0 and <= 10 bounds stop further pushes once
            // control passes an end.
            if (playerListRedNum > playerListBlueNum && f_pointControl >= 0)
            {
                // Each call moves control by twice the receiver's Time.deltaTime. With deltaTime
                // 0.02 that is 0.04 per call, so a Red lead needs 125 calls to bring control from
                // 5 to 0.
                myphotonView.RPC("CapturePoaintChange", PhotonTargets.All, true);
            }
            else if (playerListRedNum < playerListBlueNum && f_pointControl <= 10)
            {
                myphotonView.RPC("CapturePoaintChange", PhotonTargets.All, false);
            }

            // Red holds the point once control reaches 0. Between 0 and 3, or 7 and 10, none of
            // these branches runs, so pointState keeps whatever was set last until control
            // re-enters the 3–7 band.
            if (f_pointControl <= 0)
            {
                pointState = Team.Red;
                GetComponent<SpawnerTimeBased>().isSpawing = true;
                if (!isCaptured)
                {
                    isCaptured = true;

                }
                if (justCaptured)
                {
                    // PhotonNetwork.Instantiate creates the named prefab on every client, so only
                    // the master issues it.
                    PhotonNetwork.Instantiate("Laser bombardment3", gameObject.transform.position, Quaternion.identity, 0);
                    justCaptured = false;
                }

                if (!cpCount)
                {
                    cpCount = true;
                    // Rewards each Red player whose instantiation id sits in one of the three
                    // slots. The team check skips an id that belongs to a player not on Red.
                    PlayerController[] p = FindObjectsOfType<PlayerController>();
                    foreach (PlayerController pCurrent in p)
                    {

                        if (listOfRed[0] == pCurrent.myPhotonView.instantiationId && pCurrent.curTeam == Team.Red)
                        {
                            pCurrent.GetComponent<HealthSystem>().myPhotonView.RPC("CapturePointRecieveInfo", PhotonTargets.All, pCurrent.myPhotonView.instantiationId);
                        }
                        else if (listOfRed[1] == pCurrent.myPhotonView.instantiationId && pCurrent.curTeam == Team.Red)
                        {
                            pCurrent.GetComponent<HealthSystem>().myPhotonView.RPC("CapturePointRecieveInfo", PhotonTargets.All, pCurrent.myPhotonView.instantiationId);
                        }
                        else if (listOfRed[2] == pCurrent.myPhotonView.instantiationId && pCurrent.curTeam == Team.Red)
                        {
                            pCurrent.GetComponent<HealthSystem>().myPhotonView.RPC("CapturePointRecieveInfo", PhotonTargets.All, pCurrent.myPhotonView.instantiationId);
                        }

                    }
                }
            }

            // Blue capture mirrors the Red branch at the top end of the range.
            if (f_pointControl >= 10)
            {
                pointState = Team.Blue;
                if (!isCaptured)
                {
                    isCaptured = true;

                }
                GetComponent<SpawnerTimeBased>().isSpawing = true;
                if (justCaptured)
                {
                    PhotonNetwork.Instantiate("Laser bombardment3", gameObject.transform.position, Quaternion.identity, 0);
                    justCaptured = false;
                }


                if (!cpCount)
                {
                    cpCount = true;
                    PlayerController[] b = FindObjectsOfType<PlayerController>();
                    foreach (PlayerController pCurrent in b)
                    {

                        if (listOfBlue[0] == pCurrent.myPhotonView.instantiationId && pCurrent.curTeam == Team.Blue)
                        {
                            pCurrent.GetComponent<HealthSystem>().myPhotonView.RPC("CapturePointRecieveInfo", PhotonTargets.All, pCurrent.myPhotonView.instantiationId);
                        }
                        else if (listOfBlue[1] == pCurrent.myPhotonView.instantiationId && pCurrent.curTeam == Team.Blue)
                        {
                            pCurrent.GetComponent<HealthSystem>().myPhotonView.RPC("CapturePointRecieveInfo", PhotonTargets.All, pCurrent.myPhotonView.instantiationId);
                        }
                        else if (listOfBlue[2] == pCurrent.myPhotonView.instantiationId && pCurrent.curTeam == Team.Blue)
                        {
                            pCurrent.GetComponent<HealthSystem>().myPhotonView.RPC("CapturePointRecieveInfo", PhotonTargets.All, pCurrent.myPhotonView.instantiationId);
                        }

                    }
                }

            }

            // The neutral band turns spawning off and re-arms justCaptured and cpCount, so the
            // next capture again spawns a bombardment and pays rewards.
            if (f_pointControl >= 3 && f_pointControl <= 7)
            {
                pointState = Team.Neutral;
                GetComponent<SpawnerTimeBased>().isSpawing = false;
                justCaptured = true;
                cpCount = false;
            }

            // SetVal runs only here on the master, while colorMarquer is broadcast to all. A
            // control of exactly 5 empties the marker and sends no colour RPC.
            if (f_pointControl == 5)
            {
                bMark.GetComponent<baseMarquer>().SetVal(0);
            }
            else if (f_pointControl >= 5)
            {
                myphotonView.RPC("colorMarquer", PhotonTargets.All, true);
                bMark.GetComponent<baseMarquer>().SetVal(v_blue);

            }
            else if (f_pointControl <= 5)
            {
                bMark.GetComponent<baseMarquer>().SetVal(v_red);
                myphotonView.RPC("colorMarquer", PhotonTargets.All, false);
            }

        }

    }
    [RPC]
    void colorMarquer(bool color)
    {
        // Shows the particle object on the first colour update after activation, unless
        // activatePoint(false) has blocked it.
        if(capturePointArtParticle!= null)
        {
            if(capturePointArtParticle.activeSelf == false && canCapturePointArtParticle)
            {
                capturePointArtParticle.SetActive(true);
            }
  
            
        }

        // true means Blue: the marker fills blue from the left and the Blue platform replaces the
        // Red one. false fills red from the right and swaps the platforms back.
        if (color)
        {
            bMark.GetComponent<baseMarquer>().baseMarquerImage.color = Color.blue;
            bMark.GetComponent<baseMarquer>().baseMarquerImage.fillOrigin = (int)Image.Origin360.Left;

            // Each child particle system gets the same start colour for the leaning team.
            ParticleSystem[] particles = capturePointArtParticle.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem p in particles)
            {
                p.startColor = new Color(0f, 0.32f, 0.69f, 1f);
            }

            capturePointplatformRed.SetActive(false);
            capturePointplatformBlue.SetActive(true);
        }
        else
        {
            bMark.GetComponent<baseMarquer>().baseMarquerImage.color = Color.red;
            bMark.GetComponent<baseMarquer>().baseMarquerImage.fillOrigin = (int)Image.Origin360.Right;

            ParticleSystem[] particles = capturePointArtParticle.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in particles)
            {
                p.startColor = new Color(1f, 0.5f, 0f, 1f);
            }

            capturePointplatformRed.SetActive(true);
            capturePointplatformBlue.SetActive(false);
        }


    }

    // Check for change of control
    [RPC]
    void CapturePoaintChange(bool redTeam)
    {

        // redTeam true moves control toward 0; false moves it toward 10.
        if (redTeam)
        {
            f_pointControl -= Time.deltaTime * 2;
            float time = 0;
            // The lerp factor is deltaTime divided by current control, and Color.Lerp clamps it to
            // 0..1. For example, at control 4 with deltaTime 0.02 the mesh moves 0.5% of the way
            // toward red per call.
            time += Time.deltaTime / f_pointControl;

            // Red progress grows only once Blue progress is used up; with deltaTime 0.02 each call
            // moves one of them by 0.008.
            if (v_blue > 0)
            {
                v_blue -= Time.deltaTime / 2.5f;
            }
            else
            {
                v_red += Time.deltaTime / 2.5f;
            }
            // While control is still on the Blue half the mesh fades toward white. Below 5 it
            // tints toward red.
            if (f_pointControl >= 5)
            {
                curColor = GetComponent<MeshRenderer>().material.color;
                GetComponent<MeshRenderer>().material.color = Color.Lerp(curColor, Color.white, time);
            }
            else
            {
                curColor = GetComponent<MeshRenderer>().material.color;
                GetComponent<MeshRenderer>().material.color = Color.Lerp(curColor, Color.red, time);
            }
        }


        else
        {
            f_pointControl += Time.deltaTime * 2;
            float time = 0;
            time += Time.deltaTime / f_pointControl;

            if (v_red > 0)
            {
                v_red -= Time.deltaTime / 2.5f;
            }
            else
            {
                v_blue += Time.deltaTime / 2.5f;
            }
            // Mirror of the Red branch: the mesh turns white on the Red half and blue above 5.
            if (f_pointControl <= 5)
            {
                curColor = GetComponent<MeshRenderer>().material.color;
                GetComponent<MeshRenderer>().material.color = Color.Lerp(curColor, Color.white, time);
            }
            else
            {
                curColor = GetComponent<MeshRenderer>().material.color;
                GetComponent<MeshRenderer>().material.color = Color.Lerp(curColor, Color.blue, time);
            }
        }
    }

    // Player joins capture point
    void OnTriggerEnter(Collider c)
    {
        // Any Player-tagged collider plays the entry sound on this client. Only the local player's
        // collider changes the counts, so each player is reported once, by its own client.
        if (c.gameObject.tag == "Player")
        {
            if(!isLocked)
            PlayEvent("Play_CapturePointEntry");
            // GetComponentInParent lets a child collider of the player be matched to its
            // PlayerController.
            if (c.GetComponentInParent<PlayerController>().myPhotonView.instantiationId == LocalPlayer.myPhotonView.instantiationId)
            {
                if (c.GetComponentInParent<PlayerController>().curTeam == Team.Red)
                {
                    // inRoom stops a second collider of the same player from being counted twice.
                    if (inRoom == false)
                    {                    
                        // The RPC reaches all clients, so every copy of the counts and id lists
                        // stays in step. The second argument true marks Red.
                        myphotonView.RPC("addRed", PhotonTargets.All, true, true, c.GetComponentInParent<PlayerController>().myPhotonView.instantiationId);
                        inRoom = true;
                        c.gameObject.GetComponentInParent<HealthSystem>().capturingPoint = true;
                        c.gameObject.GetComponentInParent<HealthSystem>().capturePoint = gameObject;
                    }
                }
                else if (c.GetComponentInParent<PlayerController>().curTeam == Team.Blue)
                {
                    if (inRoom == false)
                    {
                        // Blue uses the same RPC with the team flag set to false.
                        myphotonView.RPC("addRed", PhotonTargets.All, true, false, c.GetComponentInParent<PlayerController>().myPhotonView.instantiationId);
                        c.gameObject.GetComponentInParent<HealthSystem>().capturingPoint = true;
                        c.gameObject.GetComponentInParent<HealthSystem>().capturePoint = gameObject;
                        inRoom = true;
                    }
                }
            }                
        }
    }

    // Player exits capture point
    void OnTriggerExit(Collider c)
    {
        // Leaving mirrors entering. Only the local player sends the removal, and only if it was
        // counted.
        if (c.gameObject.tag == "Player" && c.GetComponentInParent<PlayerController>().myPhotonView.instantiationId == LocalPlayer.myPhotonView.instantiationId) {
            if (c.GetComponentInParent<PlayerController>().curTeam == Team.Red)
            {
                if (inRoom == true)
                {
                    myphotonView.RPC("addRed", PhotonTargets.All, false, true, c.GetComponentInParent<PlayerController>().myPhotonView.instantiationId);
                    c.gameObject.GetComponentInParent<HealthSystem>().capturingPoint = false;
                    c.gameObject.GetComponentInParent<HealthSystem>().capturePoint = null;
                    inRoom = false;
                }
            }
            else if (c.GetComponentInParent<PlayerController>().curTeam == Team.Blue)
            {
                if (inRoom == true)
                {
                    myphotonView.RPC("addRed", PhotonTargets.All, false, false, c.GetComponentInParent<PlayerController>().myPhotonView.instantiationId);
                    c.gameObject.GetComponentInParent<HealthSystem>().capturingPoint = false;
                    c.gameObject.GetComponentInParent<HealthSystem>().capturePoint = null;
                    inRoom = false;

                }
            }
        }

    }

    // Add or remove a player from a capture point
    [RPC]
    public void addRed(bool entering, bool team, int pID)
    {

        // team true is Red and false is Blue. entering adds the id; otherwise the id is removed.
        if (team)
        {
            if (entering)
            {
                playerListRedNum++;
                // The id goes into the slot that matches the new count: the first entrant fills
                // slot 0 and the third fills slot 2. A fourth entrant is counted but not stored.
                if (playerListRedNum >= 1 && playerListRedNum <= listOfRed.Length)
                    listOfRed[playerListRedNum - 1] = pID;
            }
            else
            {
                // Example: slots [11, 22, 33] with 22 leaving become [11, 33, 0]. An id not in the
                // list makes IndexOf return -1, so the loop is skipped and only the count drops.
                playerListRedNum--;
                // The ids after the leaving player's move down, so the first playerListRedNum stay filled.
                for (int i = System.Array.IndexOf(listOfRed, pID); i >= 0 && i < listOfRed.Length; i++)
                    listOfRed[i] = i + 1 < listOfRed.Length ? listOfRed[i + 1] : 0;
            }

        }
        else
        {

            if (entering)
            {
                playerListBlueNum++;
                if (playerListBlueNum >= 1 && playerListBlueNum <= listOfBlue.Length)
                    listOfBlue[playerListBlueNum - 1] = pID;
            }
            else
            {
                playerListBlueNum--;
                for (int i = System.Array.IndexOf(listOfBlue, pID); i >= 0 && i < listOfBlue.Length; i++)
                    listOfBlue[i] = i + 1 < listOfBlue.Length ? listOfBlue[i + 1] : 0;
            }
        }
    }

    // Reset all values on a capture point
    public void resetCapturePoint()
    {
        // Returns the point to neutral control 5 with no one counted. isLocked and the art are
        // left unchanged; activatePoint handles those.
        cpCount = false;
        playerListRedNum = 0;
        playerListBlueNum = 0;
        System.Array.Clear(listOfRed, 0, listOfRed.Length);
        System.Array.Clear(listOfBlue, 0, listOfBlue.Length);
        v_blue = 0;
        v_red = 0;
        isCaptured = false;
        f_pointControl = 5;
        pointState = Team.Neutral;
        b_boxTrigger = false;
        curColor = Color.white;
        justCaptured = true;
    }

    // Enable/Disable a capture point
    public void activatePoint(bool enable)
    {
        // Enabling unlocks the point and shows its art. The platforms stay off until the next
        // colorMarquer RPC turns one on.
        if (enable)
        {
            isLocked = false;
            bMark.GetComponent<baseMarquer>().SetVal(0);
            capturePointArt.SetActive(true);
            canCapturePointArtParticle = true;

        }
        else
        {
            // Disabling locks the point so FixedUpdate stops, empties the marker and hides every
            // visual, including the particles, which colorMarquer then cannot re-enable.
            isLocked = true;
            bMark.GetComponent<baseMarquer>().SetVal(0);
            capturePointplatformRed.SetActive(false);
            capturePointplatformBlue.SetActive(false);
            capturePointArtParticle.SetActive(false);
            canCapturePointArtParticle = false;
            capturePointArt.SetActive(false);
        }
    }
}
