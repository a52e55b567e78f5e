/*
 * Tracks shield and health for a networked player or AI enemy and runs what follows when health
 * runs out. Damage arrives through RPCs that only the owning client (isMine) applies: it hits the
 * shield while hasSheild is set and health otherwise, and each hit resets hitDelayTimer, which
 * holds back shield regeneration. On the owner, Update refreshes the HUD bars and regenerates the
 * shield. When health reaches zero it runs the death branch for the unit type. A dead player's
 * client finds the killer through IDkiller, reports the kill, turns off input and weapons, spawns
 * a ragdoll and then waits for a respawn choice; an enemy reports an AI kill, spawns a ragdoll
 * prefab and destroys itself on every client. Score changes go to the master client's
 * ScoreManager, which updates PhotonPlayer counters and sends them to all clients with
 * NotifyScore.
 */
using UnityEngine;

/// <summary>
/// Derives from AudioMaster, which supplies the PlayEvent calls used for the impact and death
/// sounds.
/// </summary>
public class HealthSystem : AudioMaster
{

    /// <summary>
    /// Chooses which branches run in Start, Update, the damage RPCs and the death handling.
    /// </summary>
    public enum unitType
    {
        player,
        enemyType,

    };
    /// <summary>
    /// Start looks up Ui, Gun and PlayerController only when this is player, so enemy code paths
    /// never read them.
    /// </summary>
    public unitType currentUnitType;

    //all of our Values
    [SerializeField]
    public float maxHealthValue = 15000;
    public float maxSheildValue = 25;
    /// <summary>
    /// Both current values start at 1 but Awake replaces them with the maxima before the first
    /// frame.
    /// </summary>
    public float currentHealthValue = 1;
    public float currentSheildValue = 1;
    /// <summary>
    /// With the defaults, an empty 25-point shield refills in about 25 / 6 ≈ 4.2 seconds once
    /// hitDelayTimer has reached zero.
    /// </summary>
    public float sheildRegenRate = 6f;       //shield regained per second

    //after getting hit there will be a delay before the sheild regenartes.
    public float hitDelayTime = 6;
    /// <summary>
    /// Every damage RPC sets this to hitDelayTime, and Update counts it down only for players.
    /// While it is above zero the shield does not regenerate and a player moves at slowSpeed.
    /// </summary>
    public float hitDelayTimer;
    /// <summary>
    /// Only Update sets this, from currentSheildValue, so a hit larger than the remaining shield
    /// does not spill into health. With shield 5 and a hit of 20, the shield goes to -15 and health
    /// is untouched; the next Update clamps the shield to 0 and clears this flag.
    /// </summary>
    private bool hasSheild = true;

    public float f_timer = 3;

    /// <summary>
    /// Set by Update when health reaches 0 and then kept true, so the death branch runs every frame
    /// until StartRespawn or DeadFunction clears it.
    /// </summary>
    public bool death;
    public float deathTime = 3; //time untill respawn
    /// <summary>
    /// Copied from deathTime in Start and again in StartRespawn, and counted down while dead before
    /// respawn input is accepted.
    /// </summary>
    float deathTimer = 1;

    public float helpedUpHelathValue = 75;

    public int killBoxYdis = -20;

    public bool deathByBox;
    public bool inBox;

    /// <summary>
    /// Stays true until the first death frame spawns the ragdoll, particles and sound, so these
    /// happen only once per death. DeadFunction sets it back.
    /// </summary>
    bool ragdollToggle = true;

    public GameObject otherPlayer;
    public HealthSystem otherPlayerHealth;

    public Ui ui;
    public PhotonView myPhotonView;
    /// <summary>
    /// Set once a respawn option is chosen, so later death frames stop reading respawn input.
    /// </summary>
    bool respawned;

    public Animator anime;

    public bool capturingPoint;
    public GameObject capturePoint;
    /// <summary>
    /// Filled by MoveCameratoKiller and compared with the instantiationId of each
    /// PlayerController's PhotonView to find the killer.
    /// </summary>
    internal int IDkiller;

    public float t;

    public GameObject playerRagDollRed;
    public GameObject playerRagDollBlue;

    /// <summary>
    /// The PhotonPlayer passed to ScoreManager as the one to credit for this death.
    /// </summary>
    internal PhotonPlayer killedBy;
    /// <summary>
    /// For a player, it stops the kill report and kill-streak RPCs from going out more than once
    /// per death, and StartRespawn clears it. For an enemy, it stops a second AI-kill report.
    /// </summary>
    internal bool playerIsDead;

    /// <summary>
    /// Kill-streak state. b_kStart turns on the fade in Update, f_timerforRampage is both the
    /// countdown and the badge alpha, and numberOfKillsinRow picks which badges show.
    /// </summary>
    internal bool b_kStart;
    internal float f_timerforRampage;
    internal int numberOfKillsinRow;

    internal GameObject kill1;
    internal GameObject doubleKill;
    internal GameObject Triplekill1;

    /// <summary>
    /// The kill1 badge colour as found in Start. Fading keeps its RGB and changes only alpha, and
    /// StartKillStreak restores it.
    /// </summary>
    Color colorofKSpree;

    [Header("Optimization")]
    internal PlayerController myPlayer;
    internal Gun gunObject;
    internal GameView gaView;
    internal PlayerController[] players;
    /// <summary>
    /// Enemy only: makes the ragdoll and networkDestroy block run once even though it sits inside
    /// the per-player loop.
    /// </summary>
    internal bool masterSentInfo;
    /// <summary>
    /// Makes the killer search run once per death. StartRespawn clears it.
    /// </summary>
    internal bool checkKiller;
    internal PlayerController pWhoKilledYou;
    internal Transform pWhoKYouPos;
    internal MouseScript mScript;

    internal float minAlpha = 255;

    // Use this for initialization
    void Awake()
    {
        // Done in Awake so that the values are already full before any Start reads them.
        currentHealthValue = maxHealthValue;
        currentSheildValue = maxSheildValue;
    }

    void Start()
    {
        //Optimization using start and finding everything here we only have to Find them once and only once.
        players = FindObjectsOfType<PlayerController>();
        mScript = Camera.main.GetComponent<MouseScript>();
        gaView = FindObjectOfType<GameView>();

        if (currentUnitType == unitType.player)
        {
            gunObject = FindObjectOfType<Gun>();
            ui = FindObjectOfType<Ui>();
            myPlayer = GetComponent<PlayerController>();
        }

        myPhotonView = GetComponent<PhotonView>();

        anime = GetComponentInChildren<Animator>();
        deathTimer = deathTime;

        if (currentUnitType == unitType.player)
        {
            // Fetches the streak badge objects from the GameView under ui. These are the objects
            // that Update fades and StartKillStreak shows.
            kill1 = ui.gameObject.GetComponentInChildren<GameView>().kill1.gameObject;
            doubleKill = ui.GetComponentInChildren<GameView>().doubleKill.gameObject;
            Triplekill1 = ui.GetComponentInChildren<GameView>().Triplekill1.gameObject;

            colorofKSpree = kill1.GetComponent<UnityEngine.UI.Image>().color;
        }
    }

    void Update()
    {
        // This block runs on every client, owner or not, but only where StartKillStreak has set
        // b_kStart.
        if (b_kStart)
        {
            f_timerforRampage -= Time.deltaTime;

            // The alpha equals the seconds left. It starts at the timerStart given to
            // StartKillStreak (5.0 from the kill report) and drops toward 0.
            kill1.gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color(colorofKSpree.r, colorofKSpree.g, colorofKSpree.b, f_timerforRampage);

            if (doubleKill.gameObject.activeSelf)
                doubleKill.gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color(colorofKSpree.r, colorofKSpree.g, colorofKSpree.b, f_timerforRampage);

            if (Triplekill1.gameObject.activeSelf)
                Triplekill1.gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color(colorofKSpree.r, colorofKSpree.g, colorofKSpree.b, f_timerforRampage);

            // When the timer runs out, all three badges are hidden and the streak count resets, so
            // the next kill starts again at kill1.
            if (f_timerforRampage <= 0)
            {
                kill1.gameObject.GetComponent<CanvasRenderer>().SetAlpha(minAlpha);
                doubleKill.gameObject.GetComponent<CanvasRenderer>().SetAlpha(minAlpha);
                Triplekill1.gameObject.GetComponent<CanvasRenderer>().SetAlpha(minAlpha);

                kill1.gameObject.SetActive(false);
                doubleKill.gameObject.SetActive(false);
                Triplekill1.gameObject.SetActive(false);

                f_timerforRampage = 0;
                numberOfKillsinRow = 0;
                b_kStart = false;
            }
        }

        // Everything below runs only on the client that owns this PhotonView; remote copies only
        // take part through the RPCs.
        if (myPhotonView.isMine)
        {

            //unit will die when its health value hits zero
            //press p to kill yourself

            if (Input.GetKeyDown(KeyCode.P) && myPhotonView.isMine && currentUnitType == unitType.player)
            {
                // Health at 0 sends this object into the death branch further down in this same
                // frame.
                currentHealthValue = 0;//death

            }


            if (currentUnitType == unitType.player && myPhotonView.isMine)
            {
                if (ui.healthValue != null)
                {
                    if (ui.healthValue.activeSelf && ui.g_gameView.activeSelf)
                        ui.healthValue.GetComponentInChildren<UnityEngine.UI.Image>().fillAmount = (currentHealthValue / maxHealthValue);
                }
                if (ui.shieldValue != null)
                {
                    if (ui.shieldValue.activeSelf && ui.g_gameView.activeSelf)
                        ui.shieldValue.GetComponentInChildren<UnityEngine.UI.Image>().fillAmount = (currentSheildValue / maxSheildValue);
                }
            }

            // The shield-out particle is spawned only on the frame the shield empties, because
            // hasSheild is still true then. It is created through PhotonNetwork so that other
            // clients see it too.
            if (currentSheildValue <= 0)
            {
                if (hasSheild && currentUnitType == unitType.player)
                    PhotonNetwork.Instantiate("shield out particle", this.gameObject.transform.position, gameObject.transform.rotation, 0);

                hasSheild = false;
                currentSheildValue = 0;

                if (currentUnitType == unitType.player && ui.im_ShieldFlashImage != null)
                {
                    ui.im_ShieldFlashImage.SetActive(true);
                }
            }
            else if (currentSheildValue > 0)
            {
                hasSheild = true;

                if (currentUnitType == unitType.player && ui.im_ShieldFlashImage != null)
                {
                    ui.im_ShieldFlashImage.SetActive(false);
                }
            }

            //regnerating the sheild but present a delay in ergernartion
            if (hitDelayTimer <= 0 && currentSheildValue < maxSheildValue && !death)//regeneration needs to be constant regardless of the sheild target being ready.
            {
                currentSheildValue += sheildRegenRate * Time.deltaTime;

            }

            // hitDelayTimer never goes above hitDelayTime, so this trigger fires on every frame
            // that the game view and vignette are active.
            if (hitDelayTimer <= hitDelayTime && currentUnitType == unitType.player && ui.g_gameView.activeSelf)
                if (ui.im_VignetteImage != null && ui.im_VignetteImage.activeSelf)
                {
                    ui.im_VignetteImage.GetComponent<Animator>().SetTrigger("WayBack");
                }

            if (currentUnitType == unitType.player)
            {
                // Speed is set on every frame: slowSpeed while the hit delay runs, baseSpeed once
                // it has expired.
                if (hitDelayTimer > 0)
                {

                    hitDelayTimer -= Time.deltaTime;
                    GetComponent<PlayerController>().speed = GetComponent<PlayerController>().slowSpeed;//temporary slow down for player

                }
                else
                {
                    GetComponent<PlayerController>().speed = GetComponent<PlayerController>().baseSpeed;
                }
            }

            // Because death stays true, this branch keeps running after the first frame; that is
            // how the countdown and respawn input are handled.
            if (currentHealthValue <= 0 || death)
            {
                death = true; //activate ragdoll

                currentHealthValue = 0;

                switch (currentUnitType)
                {//different death behaviors for each unit type
                    case unitType.player:


                        if (ui.gView != null)
                        {
                            ui.gView.scopeHsIndicator.SetActive(false);
                            ui.gView.crossHairHsIndicator.SetActive(false);
                            ui.gView.shotgunCrossHairHsIndicator.SetActive(false);
                        }

                        if (gaView.kill1 != null && gaView.kill1.activeSelf)
                        {
                            gaView.kill1.SetActive(false);
                        }
                        if (gaView.doubleKill != null && gaView.doubleKill.activeSelf)
                        {
                            gaView.doubleKill.SetActive(false);
                        }
                        if (gaView.Triplekill1 != null && gaView.Triplekill1.activeSelf)
                        {
                            gaView.Triplekill1.SetActive(false);
                        }

                        // Looks for a living player whose view instantiationId equals IDkiller.
                        // checkKiller is set inside the loop, so the search is not repeated once
                        // any player exists. With no match, pWhoKilledYou stays null and the kill
                        // cam is skipped for this death.
                        if (!checkKiller)
                        {
                            players = FindObjectsOfType<PlayerController>();
                            foreach (PlayerController item in players)
                            {//find the person who killed you
                                if (item.myPhotonView.instantiationId == IDkiller && item != null && !item.GetComponent<HealthSystem>().death)
                                {
                                    pWhoKilledYou = item;
                                    pWhoKYouPos = item.transform;
                                }
                                checkKiller = true;
                            }

                            if (checkKiller && pWhoKilledYou != null)
                            {//camera follow at a angle so you can see their killer

                                //show killcam only once
                                if (!playerIsDead)
                                {
                                    playerIsDead = true;
                                    // Both RPCs go through the killer's PhotonView. The master
                                    // client gets a kill for killedBy. StartKillStreak goes to all
                                    // clients but acts only on the one that owns the killer's
                                    // view.
                                    pWhoKilledYou.myPhotonView.RPC("ScoreManager", PhotonTargets.MasterClient, false, true, false, false, killedBy);
                                    pWhoKilledYou.myPhotonView.RPC("StartKillStreak", PhotonTargets.All, playerIsDead, 5.0f);//send it to presonWhoKilledU
                                }

                                // Because this is inside the !checkKiller block, the lerp runs in
                                // the frame the killer is found. At 60 fps and timeScale 1, t
                                // grows by about 0.0083.
                                t += Time.deltaTime * (Time.timeScale / 2.0f);
                                Camera.main.transform.position = Vector3.Lerp(this.transform.position, pWhoKYouPos.position + Camera.main.transform.forward * -2 + Camera.main.transform.up * 2, t);

                                //turn of mouse script to prevent camera from reseting use values.
                                mScript.enabled = false;
                            }
                        }

                        //turn off the zoom effect
                        if (mScript.mBlur.isActiveAndEnabled)
                        {
                            mScript.mBlur.enabled = false;
                        }
                        if (mScript.fEye.isActiveAndEnabled)
                        {
                            mScript.fEye.enabled = false;
                        }

                        //turn of gun...
                        if (gunObject != null && FindObjectOfType<Gun>().isActiveAndEnabled)
                        {

                            gunObject.assaultGunModelR.SetActive(false);
                            gunObject.shotgunModelR.SetActive(false);
                            gunObject.rifleModelR.SetActive(false);

                            gunObject.assaultGunModelB.SetActive(false);
                            gunObject.shotgunModelB.SetActive(false);
                            gunObject.rifleModelB.SetActive(false);

                            gunObject.enabled = false;
                        }

                        // aimLock is set before the script is disabled, so it holds whatever it
                        // was doing.
                        if (mScript != null && mScript.isActiveAndEnabled)
                        {
                            mScript.aimLock = true;
                        }

                        if (mScript != null)
                        { mScript.enabled = false; }



                        if (myPlayer.isActiveAndEnabled)
                        {
                            myPlayer.enabled = false;
                        }

                        if (myPlayer.myPower.isActiveAndEnabled)
                        {
                            myPlayer.myPower.enabled = false;
                        }


                        // Leaving the capture point sends addRed to all clients, with true as the
                        // second argument for a red player and false for a blue one, plus this
                        // player's instantiationId.
                        if (capturingPoint)
                        {
                            if (myPlayer.curTeam == Team.Red)
                            {
                                capturingPoint = false;
                                capturePoint.GetComponent<CapturePoint>().inRoom = false;
                                capturePoint.GetComponent<CapturePoint>().myphotonView.RPC("addRed", PhotonTargets.All, false, true, myPlayer.myPhotonView.instantiationId);
                            }
                            else if (myPlayer.curTeam == Team.Blue)
                            {
                                capturingPoint = false;
                                capturePoint.GetComponent<CapturePoint>().inRoom = false;
                                capturePoint.GetComponent<CapturePoint>().myphotonView.RPC("addRed", PhotonTargets.All, false, false, myPlayer.myPhotonView.instantiationId);
                            }
                        }


                        // The first death frame sends the ragdoll RPC to all clients, spawns the
                        // death particle over the network and plays the death sound; later frames
                        // take the else branch.
                        if (ragdollToggle)
                        {
                            ragdollToggle = false;

                            myPhotonView.RPC("RagdollSpawn", PhotonTargets.All);
                            PhotonNetwork.Instantiate("Particle Enemy Death", this.gameObject.transform.position, gameObject.transform.rotation, 0);

                            if (myPhotonView.isMine)
                            PlayEvent("Play_DeathSound");
                        }
                        else if (
                            !respawned &&
                            !ui.g_pauseScreen.activeSelf)
                        {
                            // All four options need deathTimer to have reached zero. The number
                            // keys first set GameManager.instance.currentPower to trap, shield or
                            // laser, and Interaction keeps the current power.
                            if (Input.GetButtonDown("Interaction") && deathTimer <= 0)
                            {
                                respawned = true;

                                
                                StartRespawn(false);
                            }
                            else if (Input.GetKeyDown(KeyCode.Alpha1) && deathTimer <= 0)
                            {
                                GameManager.instance.currentPower = Power.trap;
                                respawned = true;
                                StartRespawn(false);
                            }
                            else if (Input.GetKeyDown(KeyCode.Alpha2) && deathTimer <= 0)
                            {
                                GameManager.instance.currentPower = Power.shield;
                                respawned = true;
                                StartRespawn(false);
                            }
                            else if (Input.GetKeyDown(KeyCode.Alpha3) && deathTimer <= 0)
                            {
                                GameManager.instance.currentPower = Power.laser;
                                respawned = true;
                                StartRespawn(false);
                            }
                            else if (deathTimer >= 0)
                            {
                                deathTimer -= Time.deltaTime;
                                
                                ui.outputScreen.GetComponent<UnityEngine.UI.Text>().text = "Respawn Time: " + deathTimer.ToString("F2");
                            }
                            else if (myPhotonView.isMine)
                            {
                                
                                    ui.outputScreen.GetComponent<UnityEngine.UI.Text>().text = "Press 'R' To ReSpawn";
                                    ui.g_loadoutSelect.SetActive(true);
                            }
                        }
                        break;

                    // For an enemy, the killer must still be alive to get the AI-kill credit. The
                    // destroy block runs on the first loop iteration, so with no PlayerControllers
                    // in the scene the enemy is not removed.
                    case unitType.enemyType:
                        players = FindObjectsOfType<PlayerController>();
                        foreach (PlayerController item in players)
                        {
                            if (item.myPhotonView.instantiationId == IDkiller && item.isAlive && !playerIsDead)
                            {
                                item.myPhotonView.RPC("ScoreManager", PhotonTargets.MasterClient, false, false, false, true, killedBy);
                                playerIsDead = true;
                            }

                            if (!masterSentInfo)
                            {
                                masterSentInfo = true;

                                if (ragdollToggle)
                                {
                                    //enemy declair death
                                    ragdollToggle = false;

                                    // Picks a ragdoll prefab: Heavy when isNormalEnemyType is
                                    // false, hovering otherwise, then Red or Blue by currentTeam.
                                    if (GetComponent<SecondEnemyAI>() != null && myPhotonView.isMine)
                                    {
                                        if (!GetComponent<SecondEnemyAI>().isNormalEnemyType)
                                        {
                                            if (GetComponent<SecondEnemyAI>().currentTeam == Team.Red)
                                            {
                                                PhotonNetwork.Instantiate("HeavyRagdollRed", this.gameObject.transform.position, gameObject.transform.rotation, 0);
                                            }
                                            else
                                            {
                                                PhotonNetwork.Instantiate("HeavyRagdollBlue", this.gameObject.transform.position, gameObject.transform.rotation, 0);
                                            }

                                        }
                                        else
                                        {
                                            if (GetComponent<SecondEnemyAI>().currentTeam == Team.Red)
                                            {
                                                PhotonNetwork.Instantiate("hoveringRagdollRed", this.gameObject.transform.position, gameObject.transform.rotation, 0);
                                            }
                                            else
                                            {
                                                PhotonNetwork.Instantiate("hoveringRagdollBlue", this.gameObject.transform.position, gameObject.transform.rotation, 0);
                                            }
                                        }

                                        PhotonNetwork.Instantiate("enemy destroyed", this.gameObject.transform.position, gameObject.transform.rotation, 0);//audio
                                    }

                                    // Each client destroys its copy 0.03 seconds later through
                                    // networkDestroy.
                                    GetComponent<PhotonView>().RPC("networkDestroy", PhotonTargets.All);
                                }
                            }
                        }
                        break;
                }
            }
        }
    }

    [RPC]
    public void DeadFunction()
    {
        gameObject.SetActive(false);
        if (myPhotonView.isMine)
        {
            death = false;
            ragdollToggle = true;
            GetComponent<SecondEnemyAI>().b_AiAlive = true;
            currentHealthValue = maxHealthValue;
            if (GetComponentInParent<PoolObject>() != null) 
                GetComponentInParent<PoolObject>().myphotonView.RPC("EnableObjects", PhotonTargets.All);
        }
    }

    //used on Respawn
    public void StartRespawn(bool restart)
    {
        if (myPhotonView.isMine)
        {
            ui.outputScreen.GetComponent<UnityEngine.UI.Text>().text = string.Empty;
            ui.g_loadoutSelect.SetActive(false);

        }

        playerIsDead = false;
        Camera.main.GetComponentInChildren<Gun>().ResetGun();

        FindObjectOfType<JoinGame>().camera.gameObject.SetActive(true);

        FindObjectOfType<JoinGame>().camera.GetComponent<MiniMap>().enabled = true;

        //allow for respawn
        death = false;

        //reset values
        currentHealthValue = 1;

        myPhotonView.RPC("ScoreManager", PhotonTargets.MasterClient, true, false, false, false, GetComponent<PlayerController>().photonPlayer);

        FindObjectOfType<CameraTransfer>().Respawn(GetComponent<Powers>().spendableOrbs, restart);

        //resets timer
        deathTimer = deathTime;

        checkKiller = false;

        myPhotonView.RPC("networkDestroy", PhotonTargets.All);
    }

    //used when loosing the game
    [RPC]
    public void AddDeathToScore(bool redTeam)
    {
        if (redTeam)
            GameManager.instance.redDeathCount++;
        else
            GameManager.instance.blueDeathCount++;
    }

    //when damaged
    [RPC]
    public void damaged(float damageValue, bool teamDamageTypeRed, bool didGetHit, Vector3 hit, Quaternion rot)
    {
        if (currentUnitType == unitType.player)
        {//player
            if (GetComponent<PhotonView>().isMine && teamDamageTypeRed != PhotonNetwork.player.Team)
            {
                if (hasSheild)
                {
                    currentSheildValue -= damageValue;
                    PlayEvent("Play_BulletImpact");
                }
                else if (!hasSheild)
                {

                    currentHealthValue -= damageValue;

                    PlayEvent("Play_BulletImpact");
                }
                hitDelayTimer = hitDelayTime;
            }
        }
        else if (currentUnitType == unitType.enemyType && GetComponent<PhotonView>().isMine && currentUnitType != unitType.player)
        {//enemy

            if (hasSheild)
            {
                currentSheildValue -= damageValue;
            }
            else if (!hasSheild)
            {
                
                currentHealthValue -= damageValue;
            }
            hitDelayTimer = hitDelayTime;
        }
    }
    //when damaged by a bot's explosion or a bullet that already chose its target
    [RPC]
    public void damaged(float damageValue, bool canDamage)
    {
        if (canDamage && GetComponent<PhotonView>().isMine)
        {
            if (hasSheild)
                currentSheildValue -= damageValue;
            else
                currentHealthValue -= damageValue;
            hitDelayTimer = hitDelayTime;
        }
    }
    [RPC]
    public void HeadShot(bool damageType)
    {
        if (currentUnitType == unitType.player)
        {
            if (damageType != PhotonNetwork.player.Team && GetComponent<PhotonView>().isMine)
            {
                currentHealthValue = 0;
            }
        }
        else if (currentUnitType == unitType.enemyType && damageType != GetComponent<SecondEnemyAI>().redTeam && GetComponent<PhotonView>().isMine)
        {
            currentHealthValue = 0;
        }
    }
    [RPC]
    public void BreakShield(float damageValue)
    {
        if (currentUnitType == unitType.player)
        {
            if (GetComponent<PhotonView>().isMine)
            {
                hitDelayTimer = hitDelayTime;

                currentSheildValue = 0;
                currentHealthValue -= damageValue;
            }
        }
        else if (currentUnitType == unitType.enemyType && GetComponent<PhotonView>().isMine)
        {
            hitDelayTimer = hitDelayTime;

            currentSheildValue = 0;
            currentHealthValue -= damageValue;
        }
    }

    //for detecting if health is at a maximum for enabling and disabling the health pack
    public bool addHealth(float healthPackValue, bool checkIfableToUse)
    {
        bool healthAdded = false;
        //true if we add or false if we do not
        if (checkIfableToUse)
        {
            if (currentHealthValue < maxHealthValue && !death)
            {
                healthAdded = true;
                currentHealthValue += healthPackValue;

                if (currentHealthValue >= maxHealthValue)////player cant be over healed
                {
                    currentHealthValue = maxHealthValue;
                }
            }
        }
        else
        {
            healthAdded = true;
            currentHealthValue += healthPackValue;

            if (currentHealthValue >= maxHealthValue)////player cant be over healed
            {
                currentHealthValue = maxHealthValue;
            }
        }

        return healthAdded;


    }
    /// <summary>
    /// Runs on every client. It needs a PlayerController on this object, because that component's
    /// rBody is the one rigidbody left kinematic while the limbs are freed.
    /// </summary>
    [RPC]
    void RagdollSpawn()
    {
        //loop through the bodies stop the animations and free up the limbs
        GetComponentInChildren<Animator>().enabled = false;
        Rigidbody[] limbs = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody item in limbs)
        {

            if (item == GetComponent<PlayerController>().rBody)
            {
                item.isKinematic = true;
            }
            else
            {
                item.isKinematic = false;
            }

        }
        if (currentUnitType == unitType.player)
        {
            // For players, the child colliders stop being triggers so the freed limbs collide with
            // the world; the gun collider is turned off.
            GetComponent<PlayerController>().gunCollider.enabled = false;
            CapsuleCollider[] capCol = GetComponentsInChildren<CapsuleCollider>();
            foreach (CapsuleCollider item in capCol)
            {
                item.isTrigger = false;
            }
            SphereCollider[] sphereCol = GetComponentsInChildren<SphereCollider>();
            foreach (SphereCollider item in sphereCol)
            {
                item.isTrigger = false;
            }
            BoxCollider[] boxCol = GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider item in boxCol)
            {
                item.isTrigger = false;
            }
        }

        //freeze the main body
        if (myPhotonView.isMine)
        {
            GetComponent<Rigidbody>().isKinematic = true;
        }

    }

    /// <summary>
    /// Should arrive before health hits zero, so the death branch can find the killer and credit
    /// the right PhotonPlayer.
    /// </summary>
    [RPC]
    void MoveCameratoKiller(int IDkillerincoming, PhotonPlayer player)
    {//been killed, remember the killer for the kill cam
        IDkiller = IDkillerincoming;
        killedBy = player;
    }

    [RPC]
    void networkDestroy()
    {
        // Invoke calls onDestroy by name, so renaming that method would break the removal.
        Invoke("onDestroy", .03f);
    }

    /*ScoreManager Functions*/

    void PlayerKillsAdd(PhotonPlayer player)
    {
        // These helpers are called only from ScoreManager, on the master client, and change the
        // PhotonPlayer fields there.
        player.Kills++;
    }

    void AIKillsAdd(PhotonPlayer player)
    {
        player.AiKills++;
    }

    void CapPointAdd(PhotonPlayer player)
    {
        player.Captures++;
    }

    void DeathCountAdd(PhotonPlayer player)
    {
        player.Deaths++;
    }



    void onDestroy()
    {
        Destroy(this.gameObject);
    }
    [RPC]
    public void StartKillStreak(bool b_killAplayer, float timerStart)
    {
        // Acts only on the owner of this view, even though it is sent to all. Each kill restarts
        // the timer, so the badges stay up for timerStart seconds after the latest kill.
        if (myPhotonView.isMine)
        {
            b_kStart = b_killAplayer;
            f_timerforRampage = timerStart;
            numberOfKillsinRow += 1;

            // Kill 1 shows kill1. Kill 2 restores kill1's colour and adds doubleKill. Kill 3 shows
            // all three, and the count is held at 3, so further kills only refresh the timer.
            if (numberOfKillsinRow == 1)
            {
            kill1.gameObject.SetActive(true);
            }
            if (numberOfKillsinRow == 2)
            {
                kill1.gameObject.GetComponent<UnityEngine.UI.Image>().color = colorofKSpree;
                doubleKill.gameObject.SetActive(true);
            }
            else if (numberOfKillsinRow == 3)
            {
                kill1.gameObject.GetComponent<UnityEngine.UI.Image>().color = colorofKSpree;
                doubleKill.gameObject.GetComponent<UnityEngine.UI.Image>().color = colorofKSpree;
                Triplekill1.gameObject.GetComponent<UnityEngine.UI.Image>().color = colorofKSpree;

                Triplekill1.gameObject.SetActive(true);
                numberOfKillsinRow = 3;

            }
        }
    }



    [RPC]
    void CapturePointRecieveInfo(int idOfPlayer)
    {
        // Only the client whose local player has the given instantiationId reports the capture,
        // for the photonPlayer of this object.
        if (idOfPlayer == Camera.main.GetComponent<MouseScript>().player.myPhotonView.instantiationId)
        {
            myPhotonView.RPC("ScoreManager", PhotonTargets.MasterClient, false, false, true, false, GetComponent<PlayerController>().photonPlayer);
        }

    }

    [RPC]
    void ScoreManager(bool death, bool kill, bool capturedPoint, bool NPCKill, PhotonPlayer PhotonpP)
    {

        if (death)
        {
            DeathCountAdd(PhotonpP);
        }
        else if (kill)
        {
            PlayerKillsAdd(PhotonpP);
        }
        else if (capturedPoint)
        {
            CapPointAdd(PhotonpP);
        }
        else if (NPCKill)
        {
            AIKillsAdd(PhotonpP);
        }

        PlayerController[] tempPlayerArray = FindObjectsOfType<PlayerController>();
        foreach (var item in tempPlayerArray)
        {
            item.myPhotonView.RPC("NotifyScore", PhotonTargets.All, PhotonpP.Deaths, PhotonpP.Kills, PhotonpP.Captures, PhotonpP.AiKills, PhotonpP);
        }

    }
    [RPC]
    public void NotifyScore(int death, int kill, int capturedPoint, int NPCKill, PhotonPlayer photonPname)
    {
        // Overwrites the counters on every client with the master's values, so all clients show
        // the same score.
        photonPname.Deaths = death;
        photonPname.Kills = kill;
        photonPname.Captures = capturedPoint;
        photonPname.AiKills = NPCKill;
    }
}
