/*
 * Runs the local player's special power (shield, laser or trap), the teleport dash and the
 * skill-point bonuses. Start reads the chosen power from GameManager and copies that power's
 * tuning into shared fields such as powerSizeIncrease and cooldownDecrease, which the rest of the
 * class reads without checking the power again. Each frame, Update counts both cooldowns down to
 * zero, fills the UI cooldown images, steers an active laser beam and sends its hit RPCs, reads
 * the Powers and Teleport buttons, and moves the body along a started teleport. Effects seen by
 * other clients go out as Photon RPCs or PhotonNetwork.Instantiate calls. ResetPowers reapplies
 * stored skill points by replaying the stamina and intelligence bonuses once per point.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// LoadBank and PlayEvent, used for the sounds, are inherited through AudioMaster.
/// </summary>
public class Powers : AudioMaster
{
    public Power currentPower;
    PhotonPlayer player;

    public GameObject g_teleportGizmo;
    public GameObject g_instanceOfGizmo;
    public float powerCooldown;
    /// <summary>
    /// Seconds left before the power can fire again; set to powerCooldown on use, counted down and
    /// clamped at zero in Update.
    /// </summary>
    public float powerCooldownTimer;
    CameraTransfer cameraTransfer;
    Lightning g_theBeam;
    public bool canUsePowers = false;
    float startTime;
    Vector3 startPosition;        // The position that the body is moving away from.
    Vector3 newPosition;            // The end position for the body.
    float distCovered;              // The distance that the body has moved since starting the mosement.
    float fracJourney;              // The fraction of the jounrey the the body has completed.
    /// <summary>
    /// Straight-line length of the current teleport, used as the divisor that turns distance
    /// travelled into a 0 to 1 fraction.
    /// </summary>
    float journeyLength;
    /// <summary>
    /// True while the teleport lerp runs; Update moves the body only then, and the Teleport release
    /// path checks it to decide whether to start the teleport cooldown.
    /// </summary>
    private bool teleporting = false;
    public Transform teleportSpawner;
    /// <summary>
    /// Counts down like powerCooldownTimer but is set to teleportCooldown minus cooldownDecrease
    /// times intValue.
    /// </summary>
    internal float teleportcooldownTimer;

    //Wall
    private GameObject wall;
    public GameObject WallRed;
    public GameObject WallBlue;

    //Laser
    float f_laserTimer;                 //how long the laser has been used. Intializes the laser stoping if it has been lit too long
    public bool b_laserUsed;           //if laser is being used

    public bool b_isHit;
    /// <summary>
    /// Networked beam made by Laser and parented to this player; Update repositions it each frame
    /// while the laser is active.
    /// </summary>
    private GameObject theBeam;
    private RaycastHit hit;
    PhotonView laserTarget;             //what the beam last hit, so a target resting in it is hit once
    /// <summary>
    /// Start takes the first Gun found anywhere in the scene; ResetPowers replaces it with the Gun
    /// among this object's children.
    /// </summary>
    Gun gunOfPlayer;

    //PhotonView
    public PhotonView myPhotonView;

    [Header("Ui/Skills")]
    public Ui ui;

    /// <summary>
    /// Skill points; intValue scales laser range, trap radius and the teleport cooldown cut, and
    /// staValue and intValue set how many times ResetPowers replays StaUp and IntUp.
    /// </summary>
    public int staValue;
    public int strValue;
    public int intValue;
    public int spendableOrbs;

    [Header("Teleport")]
    public float teleportDistance = 50f;
    public float teleportCooldown = 3f;
    public float teleportSpeed = 200f;
    /// <summary>
    /// Added to the camera's forward vector for the marker ray only, tilting the aim point slightly
    /// upward; the teleport itself casts along the plain forward vector.
    /// </summary>
    public float teleportOffset = 0.05f;

    [Header("Shield")]
    public float shieldCooldown = 3f;
    public float wallDuration = 1f;

    [Header("Laser")]
    public float laserCooldown = 3f;
    public float laserDistance = 40f;
    public float f_laserTime = 4f;
    public float laserMod = 2;
    public float laserDamage = 600;

    [Header("Trap")]
    public float trapCooldown = 3f;
    /// <summary>
    /// Base stun radius; Trap adds powerSizeIncrease times intValue, so with the trap's 2 and
    /// intValue 3 the radius is 8 + 6 = 14.
    /// </summary>
    public float trapBurstRange = 8f;

    [Header("Skill Increase Settings")]
    [Header("STR")]
    //Damage
    public float gunDamageIncrease;
    /// <summary>
    /// Per-class values; Start copies one set into the generic fields, the sniper set for the
    /// laser, shotgun for the shield and assult for the trap.
    /// </summary>
    public float sniperDamageIncrease = 22f;
    public float shotgunDamageIncrease = 14f;
    public float assultDamageIncrease = 2.8f;

    //Cooldown of Gun Decrease
    public float gunCooldownDecrease;
    public float gunSniperCooldownDecrease = .33f;
    public float gunShotgunCooldownDecrease = .2f;
    public float gunAssultCooldownDecrease = .3f;

    //Recoil Decrease
    private float recoilDecrease;
    public float sniperRecoilDecrease = .5f;
    public float shotgunRecoilDecrease = 1;
    public float assultRecoilDecrease = .08f;

    [Header("INT")]
    //Skill Cooldown of Skills Decrease
    public float cooldownDecrease;
    public float sniperCooldownDecrease = .5f;
    public float shotgunCooldownDecrease = .5f;
    public float assultCooldownDecrease = .5f;

    //Size of skills increase
    public float powerSizeIncrease;
    /// <summary>
    /// Extends the laser ray per intelligence point, so with laserDistance 40 and intValue 2 the
    /// ray reaches 40 + 5 * 2 = 50.
    /// </summary>
    public float laserPowerSizeIncrease = 5;
    public float shieldPowerSizeIncrease = .8f;
    public float trapPowerSizeIncrease = 2;

    //reaction get faster / MORE JUMP
    public float jumpHeightIncrease = 1f;

    [Header("STA")]
    public float maxShieldIncrease = 10;
    public float maxHealthIncrease = 20;
    public float StamiaBarIncrease = .8f;

    //Mouse Controller of Display Gizmo
    private MouseScript mouse;

    /*ARTIFACT SETTINGS*/
    [Header("Popcorn")]
    public float popcornTime = 6;
    private float popcornTimer;

    void Start()
    {
        // Loads the sound bank before any PlayEvent call in Update.
        LoadBank();
        player = PhotonNetwork.player;
        myPhotonView = GetComponent<PhotonView>();
        ui = FindObjectOfType<Ui>();
        mouse = FindObjectOfType<MouseScript>();

        currentPower = GameManager.instance.currentPower;

        // The default case leaves the generic bonuses and powerCooldown at zero, so pressing
        // Powers then only passes through the switch below without effect.
        switch (currentPower)
        {
            case Power.laser:
                recoilDecrease = sniperRecoilDecrease;
                gunDamageIncrease = sniperDamageIncrease;
                gunCooldownDecrease = gunSniperCooldownDecrease;
                cooldownDecrease = sniperCooldownDecrease;
                powerSizeIncrease = laserPowerSizeIncrease;
                powerCooldown = laserCooldown;
                break;
            case Power.shield:
                recoilDecrease = shotgunRecoilDecrease;
                gunDamageIncrease = shotgunDamageIncrease;
                gunCooldownDecrease = gunShotgunCooldownDecrease;
                cooldownDecrease = shotgunCooldownDecrease;
                powerSizeIncrease = shieldPowerSizeIncrease;
                powerCooldown = shieldCooldown;
                break;
            case Power.trap:
                recoilDecrease = assultRecoilDecrease;
                gunDamageIncrease = assultDamageIncrease;
                gunCooldownDecrease = gunAssultCooldownDecrease;
                cooldownDecrease = assultCooldownDecrease;
                powerSizeIncrease = trapPowerSizeIncrease;
                powerCooldown = trapCooldown;
                break;
            default:
                break;
        }
        gunOfPlayer = FindObjectOfType<Gun>();
        // Needs a child carrying TeleportSpawner; the trail renderer toggled by
        // TrailRendererEnabler lives on that child.
        teleportSpawner = GetComponentInChildren<TeleportSpawner>().gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        // On death only the teleport marker is removed; the rest of Update still runs.
        if (GetComponent<HealthSystem>().death)
        {
            if (g_instanceOfGizmo != null)
            {
                Destroy(g_instanceOfGizmo);
            }
        }
        if (ui.teleportCooldownValue != null)
        {
            // Fill is the elapsed fraction of the cooldown; with teleportCooldown 3,
            // cooldownDecrease 0.5 and intValue 2 the timer starts at 2, so the fill starts at (3
            // - 2) / 3, about 0.33, and rises to 1.
            ui.teleportCooldownValue.GetComponent<Image>().fillAmount = (teleportCooldown - teleportcooldownTimer) / teleportCooldown;
        }
        if (ui.cooldownValue != null)
        {
            ui.cooldownValue.GetComponent<Image>().fillAmount = (powerCooldown - powerCooldownTimer) / powerCooldown;
        }
        // The beam is driven only while it exists, the laser flag is set and f_laserTime has not
        // passed; otherwise the else branch clears the flag and the timer, ending the beam's
        // updates until Laser runs again.
        if (theBeam != null && b_laserUsed && f_laserTimer < f_laserTime)
        {
            // Lightning is looked up among this object's children because Laser parents the beam
            // here.
            g_theBeam = GetComponentInChildren<Lightning>();
            theBeam.transform.position = gunOfPlayer.transform.position;
            theBeam.transform.rotation = Camera.main.transform.rotation;
            g_theBeam.startPos = gunOfPlayer.bulletSpawner.transform.position;
            // The drawn end point uses laserDistance alone, while the hit ray below reaches
            // farther by powerSizeIncrease times intValue.
            g_theBeam.endPos = Camera.main.transform.position + Camera.main.transform.forward * (laserDistance);
            RaycastHit hit;
            // The ray starts at the camera, not the gun. A target is processed only when its
            // parent PhotonView differs from laserTarget; a hit with no PhotonView gives null,
            // which matches the null that Laser stores, so it is skipped.
            if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, laserDistance + powerSizeIncrease * intValue, FindObjectOfType<Gun>().layerMask) && hit.collider.gameObject.GetComponentInParent<PhotonView>() != laserTarget)
            {
                laserTarget = hit.collider.gameObject.GetComponentInParent<PhotonView>();
                // Any other tag is still stored in laserTarget but gets no RPC.
                if (hit.collider.tag == "Enemy")
                {
                    // Runs when the ray comes onto a target, so the RPC is sent once while the beam
                    // rests on it.
                    hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("MoveCameratoKiller", PhotonTargets.All, FindObjectOfType<MouseScript>().player.myPhotonView.instantiationId, player);
                    hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("HeadShot", PhotonTargets.All, PhotonNetwork.player.Team);

                }
                else if (hit.collider.tag == "Player")
                {
                    hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("MoveCameratoKiller", PhotonTargets.All, FindObjectOfType<MouseScript>().player.myPhotonView.instantiationId, player);
                    hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("HeadShot", PhotonTargets.All, PhotonNetwork.player.Team);
                    // Only Player hits also spawn the networked hit effect at the impact point.
                    PhotonNetwork.Instantiate("Body hit RED", hit.point, gameObject.transform.rotation, 0);
                }
            }
            // The beam's lifetime grows only on frames the beam is driven.
            f_laserTimer += Time.deltaTime;
        }
        else
        {
            b_laserUsed = false;
            f_laserTimer = 0;
        }

        // Counting down and then clamping keeps each timer at zero or above; a timer at 0.01 with
        // a 0.016 frame drops below zero and is reset to 0.
        if (powerCooldownTimer > 0)
        {
            powerCooldownTimer -= Time.deltaTime;
        }

        if (powerCooldownTimer <= 0)
        {
            powerCooldownTimer = 0;
        }

        if (teleportcooldownTimer > 0)
        {
            teleportcooldownTimer -= Time.deltaTime;
        }

        if (teleportcooldownTimer <= 0)
        {
            teleportcooldownTimer = 0;
        }

        // Fires on the press frame only, and only with the cooldown at zero, the gun not aiming
        // and the player not stunned.
        if (Input.GetButtonDown("Powers") && powerCooldownTimer <= 0 && !(FindObjectOfType<Gun>().aiming) && !(GetComponent<PlayerController>().stunned))
        {
            switch (currentPower)
            {
                case Power.shield:
                    PlayEvent("Play_SFX_Trinity_Shield");
                    GameObject gameObject;
                    // Team is used here as a bool, true picking the red prefab, matching the
                    // redTeam argument that Test receives.
                    if (PhotonNetwork.player.Team)
                    {
                        gameObject = PhotonNetwork.Instantiate("shield in RED", this.gameObject.transform.position + transform.forward * 3 + new Vector3(0, 1.5f, 2), this.gameObject.transform.rotation, 0);
                    }
                    else
                    {
                        gameObject = PhotonNetwork.Instantiate("shield in BLUE", this.gameObject.transform.position + transform.forward * 3 + new Vector3(0, 1.5f, 2), this.gameObject.transform.rotation, 0);
                    }
                    gameObject.transform.SetParent(this.gameObject.transform);
                    // After parenting, x and y are reset in local space, keeping only the forward
                    // offset from the spawn position above.
                    gameObject.transform.localPosition = new Vector3(0, .5f, gameObject.transform.localPosition.z);
                    // Shield runs 0.2 seconds later and relies on the wall field that the Test RPC
                    // sets.
                    Invoke("Shield", 0.2f);
                    powerCooldownTimer = powerCooldown;
                    break;
                case Power.laser:
                    PlayEvent("Play_SFX_Ability_Beam");
                    Laser();
                    powerCooldownTimer = powerCooldown;
                    break;
                case Power.trap:
                    PlayEvent("Play_SFX_Tnty_StunActivated");
                    Trap();
                    powerCooldownTimer = powerCooldown;
                    break;
                default:
                    break;
            }
        }

        // While Teleport is held, a local marker gizmo shows the landing point.
        if (Input.GetButton("Teleport") && teleportcooldownTimer <= 0 && !(FindObjectOfType<Gun>().aiming))
        {
            Ray markerRay = new Ray(Camera.main.transform.position, Camera.main.transform.forward + new Vector3(0f, teleportOffset, 0f));
            // This marker ray has no length limit; the range cap is applied to the marker position
            // below.
            if (Physics.Raycast(markerRay, out hit, Mathf.Infinity, FindObjectOfType<Gun>().layerMask))
            {
                float rayDistance = Vector3.Distance(Camera.main.transform.position, hit.point);
                // The marker is created once and then moved each frame.
                if (g_instanceOfGizmo == null)
                {
                    g_instanceOfGizmo = Instantiate(g_teleportGizmo, hit.point, transform.rotation) as GameObject;
                }
                if (rayDistance <= teleportDistance)
                {
                    if (g_instanceOfGizmo != null)
                    {
                        g_instanceOfGizmo.transform.position = hit.point;
                    }
                }
                else
                {
                    // Past the range, the marker is placed teleportDistance from the player along
                    // the camera-to-hit direction; a hit 80 units away with teleportDistance 50
                    // puts it 50 units out.
                    Vector3 directionBetweenPoints = (hit.point - Camera.main.transform.position).normalized;
                    Vector3 point = transform.position + directionBetweenPoints * teleportDistance;
                    if (g_instanceOfGizmo != null)
                    {
                        g_instanceOfGizmo.transform.position = point;
                    }
                }
            }
        }

        // Releasing the button fires the teleport. The trail RPC is sent only when Teleport can
        // start, not while stunned.
        if (Input.GetButtonUp("Teleport") && teleportcooldownTimer <= 0 && !(FindObjectOfType<Gun>().aiming))
        {
            PlayEvent("Play_SFX_TP");
            if (g_instanceOfGizmo != null)
            {
                Destroy(g_instanceOfGizmo);
            }
            // The trail is turned on for all clients only when Teleport will not be blocked by the
            // stun check.
            if (!GetComponent<PlayerController>().stunned)
                myPhotonView.RPC("TrailRendererEnabler", PhotonTargets.All, true);
            Teleport();
            // Teleport sets teleporting only when not stunned, so a stunned release starts no
            // cooldown.
            if (teleporting)
            {
                teleportcooldownTimer = teleportCooldown - cooldownDecrease * intValue;
            }
        }

        // Releasing the button, or any frame without it held, removes the marker.
        if (!Input.GetButton("Teleport") && g_instanceOfGizmo != null)
        {
            Destroy(g_instanceOfGizmo);
        }
        if (teleporting)
        {
            // Distance is time since start times speed, so speed 200 over a 50-unit journey takes
            // 0.25 seconds; Vector3.Lerp clamps the fraction, so overshooting lands exactly on
            // newPosition.
            distCovered = (Time.time - startTime) * teleportSpeed;
            fracJourney = distCovered / journeyLength;
            transform.position = Vector3.Lerp(startPosition, newPosition, fracJourney);
            // The MouseScript object follows the body, raised by its heightOffSet.
            mouse.gameObject.transform.position = transform.position + new Vector3(0f, mouse.heightOffSet, 0f);
            // On arrival the trail and the camera effects that Teleport enabled are turned off
            // again.
            if (fracJourney >= 1f)
            {
                GetComponent<PlayerController>().vertical = 1;
                teleporting = false;
                myPhotonView.RPC("TrailRendererEnabler", PhotonTargets.All, false);
                Camera.main.gameObject.GetComponent<MotionBlur>().enabled = false;
                Camera.main.gameObject.GetComponent<Fisheye>().enabled = false;
            }
        }

    }

    /// <summary>
    /// Runs on each client's copy of this player; both branches look up the spawner again and set
    /// its trail to the argument.
    /// </summary>
    [RPC]
    void TrailRendererEnabler(bool enabled)
    {
        if (enabled)
        {
            teleportSpawner = GetComponentInChildren<TeleportSpawner>().gameObject.transform;
            teleportSpawner.GetComponent<TrailRenderer>().enabled = true;
        }
        else
        {
            teleportSpawner = GetComponentInChildren<TeleportSpawner>().gameObject.transform;
            teleportSpawner.GetComponent<TrailRenderer>().enabled = false;
        }

    }

    /// <summary>
    /// Does nothing while stunned. A hit within teleportDistance ends near the hit point; a miss
    /// travels the full teleportDistance along the camera's view.
    /// </summary>
    void Teleport()
    {
        if (!GetComponent<PlayerController>().stunned)
        {
            Ray teleportRay = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
            if (Physics.Raycast(teleportRay, out hit, teleportDistance, FindObjectOfType<Gun>().layerMask))
            {

                Vector3 directionBetweenPoints = (hit.point - Camera.main.transform.position).normalized;
                // Doubling the unit direction pulls the end point 2 units back from the hit toward
                // the camera on x and z.
                directionBetweenPoints *= 2;
                startTime = Time.time;
                startPosition = gameObject.transform.position;
                // The vertical pullback depends on view pitch: with direction y of -0.6, scaled to
                // -1.2, the first branch gives hit.y + 6, lifting the end above a floor hit; y of
                // 0.2, scaled to 0.4, gives hit.y - 1.8.
                if (directionBetweenPoints.y <= 0)
                {
                    newPosition = new Vector3(hit.point.x - directionBetweenPoints.x, hit.point.y - directionBetweenPoints.y * 5, hit.point.z - directionBetweenPoints.z);
                }
                else if (directionBetweenPoints.y >= 0 && directionBetweenPoints.y <= 0.5)
                {
                    newPosition = new Vector3(hit.point.x - directionBetweenPoints.x, hit.point.y - directionBetweenPoints.y * 4.5f, hit.point.z - directionBetweenPoints.z);
                }
                else if (directionBetweenPoints.y > 0.5f)
                {
                    newPosition = new Vector3(hit.point.x - directionBetweenPoints.x, hit.point.y - directionBetweenPoints.y * 2, hit.point.z - directionBetweenPoints.z);
                }
                journeyLength = Vector3.Distance(startPosition, newPosition);
                Camera.main.GetComponent<MotionBlur>().enabled = true;
                Camera.main.gameObject.GetComponent<Fisheye>().enabled = true;
                teleporting = true;
                return;
            }
            else
            {
                startTime = Time.time;
                startPosition = gameObject.transform.position;
                Vector3 directionBetweenPoints = Camera.main.transform.forward;
                newPosition = startPosition + Camera.main.transform.forward * teleportDistance;
                // Looking down raises the end point: forward y -0.5 drops 25 over 50 units, then
                // adds 17.5, a net drop of 7.5; upward y from 0.01 gets a small extra rise, and y
                // between 0 and 0.01 gets none.
                if (directionBetweenPoints.y <= 0)
                {
                    newPosition.y -= (directionBetweenPoints.y) * 35;
                }
                else if (directionBetweenPoints.y >= 0.01)
                {
                    newPosition.y += (directionBetweenPoints.y) * 2;
                }
                journeyLength = Vector3.Distance(startPosition, newPosition);
                Camera.main.gameObject.GetComponent<MotionBlur>().enabled = true;
                Camera.main.gameObject.GetComponent<Fisheye>().enabled = true;
                teleporting = true;
                return;
            }

        }
    }

    /// <summary>
    /// Sends the Test RPC so every client builds its own team wall, then starts the wall's duration
    /// on this client's wall.
    /// </summary>
    void Shield()
    {
        myPhotonView.RPC("Test", PhotonTargets.All, PhotonNetwork.player.Team);
        wall.GetComponent<WallScript>().Wallduration(PhotonNetwork.player.Team);
    }

    /// <summary>
    /// Clearing laserTarget lets the first target of a new beam be hit; the beam gets this player's
    /// HealthSystem and is parented so Update can find its Lightning.
    /// </summary>
    void Laser()
    {
        b_laserUsed = true;
        laserTarget = null;
        theBeam = PhotonNetwork.Instantiate("TheBeam", gunOfPlayer.bulletSpawner.transform.position, Camera.main.transform.rotation, 0);
        theBeam.GetComponent<BeamDestoryerOnPlayerDeathScript>().player = GetComponent<HealthSystem>();
        theBeam.transform.SetParent(this.gameObject.transform);
    }
    /// <summary>
    /// Spawns the networked trap shot at the muzzle, sets its stun radius from skill points and
    /// sends the team as an int to every copy.
    /// </summary>
    void Trap()
    {
        GameObject gameobject = PhotonNetwork.Instantiate("TrapBullet", gunOfPlayer.bulletSpawner.transform.position, gunOfPlayer.bulletSpawner.transform.rotation, 0);
        gameobject.GetComponent<Stun>().radius = trapBurstRange + powerSizeIncrease * intValue;
        gameobject.GetComponent<Stun>().myphotonView.RPC("GetTeam", PhotonTargets.All, (int)GetComponentInParent<PlayerController>().curTeam);
    }
    /// <summary>
    /// Each receiving client makes a local, non-networked wall 3 units ahead of this player and
    /// stores it in wall, replacing any earlier reference.
    /// </summary>
    [RPC]
    void Test(bool redTeam)
    {
        if (redTeam)
        {
            wall = (GameObject)Instantiate(WallRed, this.gameObject.transform.position + transform.forward * 3, this.gameObject.transform.rotation);
        }
        else
        {
            wall = (GameObject)Instantiate(WallBlue, this.gameObject.transform.position + transform.forward * 3, this.gameObject.transform.rotation);
        }
        wall.transform.SetParent(this.transform);
    }

    /// <summary>
    /// Adds one spendable orb.
    /// </summary>
    public void addforEveryOne()
    {
        spendableOrbs += 1;
    }

    public void displayOrbNotes()
    {

    }

    /// <summary>
    /// Intelligence's only direct stat change here; its other effects read intValue where they are
    /// used.
    /// </summary>
    private void IntUp()
    {
        GetComponent<PlayerController>().jumpHeight += jumpHeightIncrease;

    }

    /// <summary>
    /// Current health rises by the same amount as max health, so the gap between them stays the
    /// same.
    /// </summary>
    private void StaUp()
    {
        GetComponent<Stamina>().maxStamina += StamiaBarIncrease;
        GetComponent<HealthSystem>().maxHealthValue += maxHealthIncrease;
        GetComponent<HealthSystem>().currentHealthValue += maxHealthIncrease;
        GetComponent<HealthSystem>().maxSheildValue += maxShieldIncrease;
    }

    private void StrUp()
    {
        gunOfPlayer.gunDamage += gunDamageIncrease;
        gunOfPlayer.gunOverHeatingTime -= gunCooldownDecrease;

        float recoil = GetComponentInChildren<Gun>().recoil;
        recoil -= recoilDecrease;
        // Recoil never goes below 0.3; with a sniper recoil of 0.7, subtracting 0.5 gives 0.2,
        // which is raised to 0.3.
        if (recoil <= .3f)
        {
            recoil = .3f;
        }
        GetComponentInChildren<Gun>().recoil = recoil;
    }

    /// <summary>
    /// Sets the skill values, then replays StaUp and IntUp once per point; the bonuses add up, so
    /// calling it twice applies them twice, and staV 2 adds 40 max health per call.
    /// </summary>
    public void ResetPowers(int orbs, int staV, int intV, int strV)
    {
        gunOfPlayer = GetComponentInChildren<Gun>();
        ui = FindObjectOfType<Ui>();

        spendableOrbs = orbs;
        staValue = staV;
        intValue = intV;
        strValue = strV;

        for (int i = 0; i < staValue; i++)
        {
            StaUp();
        }

        for (int i = 0; i < intValue; i++)
        {
            IntUp();
        }
    }
    /// <summary>
    /// Removes the marker gizmo so it does not stay in the scene while this component is disabled.
    /// </summary>
    void OnDisable()
    {
        if (g_instanceOfGizmo != null)
        {
            Destroy(g_instanceOfGizmo);
        }
    }
}
