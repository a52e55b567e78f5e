/*
 * Drives the local player's first-person weapon each frame. It reads the power stored in
 * GameManager and turns it into one of three gun setups: laser as sniper rifle, trap as shotgun,
 * shield as assault rifle. ResetGun copies that weapon's Inspector values into the shared fields
 * rateOfFire, shootingTime, gunDamage, recoil and gunRange, which Update and ShootRaycast then
 * read, so those values change only when ResetGun runs. Update spends and refills a heat budget,
 * spawns networked bullet objects and casts rays through ShootRaycast. ShootRaycast sends Photon
 * RPCs for damage, the kill camera and hit direction, and hideHit clears the hit marker half a
 * second after a hit.
 */
using UnityEngine;

/// <summary>
/// Builds on AudioMaster for LoadBank and PlayEvent; sound events are passed to PlayEvent by name.
/// </summary>
public class Gun : AudioMaster
{
    public Ui ui;
    public bool aiming = true;
    /// <summary>
    /// Local Photon player captured in Start and sent with every MoveCameratoKiller RPC, next to
    /// the shooter's instantiation id.
    /// </summary>
    PhotonPlayer myPhotonPlayer;
    /// <summary>
    /// Mask used by every shot raycast. ResetGun replaces it with layerMaskR or layerMaskB
    /// according to the player's team, and leaves it as it was when no player is found.
    /// </summary>
    public LayerMask layerMask;
    public LayerMask layerMaskR;
    public LayerMask layerMaskB;
    public GameObject enemy;
    public Vector3 coverPos;
    public Vector3 dir;
    public ParticleSystem pSystem;
    public float f_sizeofCollider;
    protected float targetXrotation;
    protected float targetYrotation;
    protected float targetZrotation;
    protected float targetXrotationVe;
    protected float targetYrotationVe;

    public Power currentPower;

    public float hipToAimSpeed = 0.1f;
    public float rotateSpeed = 0.3f;
    public float zoomAngle = 30; // how much we are going to zoom in and out when aiming
    /// <summary>
    /// Seconds between shots, and also the per-second refill rate of shootingTimer in Update;
    /// ResetGun overwrites it per weapon. At the laser's 2.3, a shot leaves every 2.3 s and the
    /// budget refills 2.3 seconds per second.
    /// </summary>
    public float rateOfFire = 0.2f;
    /// <summary>
    /// Countdown to the next allowed shot, set to rateOfFire after each shot and clamped at 0.
    /// ResetGun does not touch it, so its starting value of 1 makes the first shot wait about a
    /// second.
    /// </summary>
    public float timeForNextShot = 1;
    /// <summary>
    /// Heat budget in seconds of held trigger. shootingTimer starts here, and overheating begins
    /// when it reaches 0.
    /// </summary>
    public float shootingTime = 10.0f;
    /// <summary>
    /// Length in seconds of the lock-out once the gun has overheated.
    /// </summary>
    public float gunOverHeatingTime = 10.0f;
    public float gunDamage = 10.0f;
    public float racioHoldHip;
    public float racioHoldHipY;
    public float racioHipHoldV;
    public float holdHeight;
    public float holdSight;
    /// <summary>
    /// Maximum raycast distance, replaced per weapon by ResetGun.
    /// </summary>
    public float gunRange = 50f;
    public GameObject bulletSpawner;
    public GameObject stun;
    public float amoutRacioHold;

    public Vector3 notAimed;
    /// <summary>
    /// Per-weapon amount passed to MouseScript.Recoil on each shot.
    /// </summary>
    public float recoil;
    /// <summary>
    /// Delay after the last shot before the heat budget starts refilling; it is set to rateOfFire
    /// on each shot.
    /// </summary>
    float f_shotDelayTimer = 5f;

    /// <summary>
    /// Remaining heat budget. It drops by frame time while the trigger condition holds, refills
    /// after the delay, and at 0 or below sets off overheating.
    /// </summary>
    float shootingTimer;
    /// <summary>
    /// While true, Update blocks firing, stops refilling and forces the gun back to the hip every
    /// frame.
    /// </summary>
    internal bool gunOverHeating;
    /// <summary>
    /// Countdown of the overheat lock-out, refilled to gunOverHeatingTime when a lock-out ends and
    /// in ResetGun.
    /// </summary>
    float gunOverHeatingTimer;

    #region Rifle Varaibles in Inspector
    /// <summary>
    /// Laser power values, which the laser case of ResetGun copies into the shared fields.
    /// gunDamageLaser becomes gunDamage and the chest value becomes chestDamage.
    /// </summary>
    [Header("Gun Varibles")]
    //Rifle;
    [Header("Rifle")]
    public float gunDamageLaser = 110.0f;
    public float gunDamageLaserchestSniper = 110.0f;
    public float rateOfFireLaser = 2.3f;
    public float shootingTimeLaser = 3.4f;
    public float gunOverHeatingTimeLaser = 3.3f;
    public float sniperRecoil = 3.0f;
    public float sniperRange = 100.0f;
    /// <summary>
    /// If the distance from this gun to a hit player's collider is below this, a laser hit also
    /// sends a HeadShot RPC.
    /// </summary>
    public float sniperIntsaKillRange = 5.0f;
    /// <summary>
    /// Damage sent for non-laser head hits; only the trap and shield cases of ResetGun set it.
    /// </summary>
    internal float headShotDamage;
    #endregion

    #region ShotGun varaibles
    //shotgun
    [Header("Shotgun")]
    public float gunDamageTeleport = 165.0f;
    /// <summary>
    /// Trap power values, turned into the shotgun setup by ResetGun.
    /// </summary>
    public float gunDamageTeleportchest = 165.0f;
    public float rateOfFireTeleport = 1.8f;
    public float shootingTimeTeleport = 5.4f;
    public float gunOverHeatingTimeTeleport = 2.0f;
    public float shotgunRecoil = 8.0f;
    public float shotgunRange = 25f;
    /// <summary>
    /// Pellets per shotgun shot; each pellet gets its own bullet object and raycast.
    /// </summary>
    public int numOfRaysFire = 6;
    public float shotgunIntsaKillRange = 5.0f;

    #endregion

    #region Assualt varaibles
    //Asssualt

    [Header("Assault Rifle")]
    public float gunDamageTrap = 7.800f;
    /// <summary>
    /// Despite the Trap names, these values feed the shield power's assault rifle in ResetGun.
    /// </summary>
    public float chestAssaultRifle = 7.800f;
    /// <summary>
    /// At 0.1, shots come every 0.1 s, but the budget also refills only 0.1 s per second. An empty
    /// 1.5 s budget therefore needs 15 s to refill, unless the overheat lock-out resets it first.
    /// </summary>
    public float rateOfFireTrap = 0.1f;
    public float shootingTimeTrap = 1.5f;
    public float gunOverHeatingTimeTrap = 3.0f;
    public float rifleRecoil = 0.5f;
    public float rifleRange = 60f;

    #endregion

    public Animator currentGunAnime;
    public float chestDamage;
    public GameObject rifleModelR;
    public GameObject rifleModelB;
    public float shotgunHeadShotdamage;
    public GameObject shotgunModelR;
    public GameObject shotgunModelB;
    /// <summary>
    /// Half-width of the random spread added to each pellet's world x and y direction components.
    /// </summary>
    public float shootgunOffset;
    public float rifleHeadshotDamage;
    public GameObject assaultGunModelR;
    public GameObject assaultGunModelB;

    [Header("Melee Attack")]
    public float meleetimer;
    public bool melee;
    /// <summary>
    /// Radius of the sphere drawn as an editor gizmo at the gun position plus offset.
    /// </summary>
    public float radiusOfAttack = 4;
    public Vector3 offset;
    public float damageMele;



    /// <summary>
    /// Local positions the gun moves to while aiming, one per weapon; notAimed holds the hip
    /// position.
    /// </summary>
    public Vector3 sniperAimingPosition = new Vector3(0.0f, -0.18f, .56f);
    public Vector3 AssulteAimingPosition = new Vector3(-0.008f, -0.3f, .75f);
    public Vector3 ShotAimingPosition = new Vector3(0.0f, -0.18f, .56f);

    /// <summary>
    /// Holds the networked bullet object spawned last, so Update can set its team after a shot.
    /// </summary>
    public GameObject bullet;
    /// <summary>
    /// Once true, Update clears it two seconds later using f_mpTimer.
    /// </summary>
    public bool mp_bimActive = false;
    public float f_mpTimer = 0;

    internal MouseScript mScript;
    /// <summary>
    /// gView comes from the Ui's g_gameView and is used to show hit markers, while gameView is
    /// found separately in Start and used by hideHit to clear them.
    /// </summary>
    internal GameView gView;
    public GameObject overHeatParticle;
    private GameView gameView;
    // Use this for initialization
    void Start()
    {
        gameView = FindObjectOfType<GameView>();
        myPhotonPlayer = PhotonNetwork.player;

        // get the component that has MouseScript component
        mScript = GetComponentInParent<MouseScript>();
        LoadBank();
        currentPower = GameManager.instance.currentPower;

        // Captures the authored local position as the hip position before ResetGun runs, because
        // ResetGun and every un-aim move the gun to notAimed.
        notAimed = transform.localPosition;

        ui = FindObjectOfType<Ui>();
        // Depends on ui, so it must follow the FindObjectOfType<Ui> call.
        gView = ui.g_gameView.GetComponent<GameView>();

        // Assigns currentGunAnime and overHeatParticle, which Update uses from its first frame,
        // along with stats and full timers.
        ResetGun();
       
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(this.gameObject.transform.position + offset, radiusOfAttack);
    }

    // Update is called once per frame
    void Update()
    {

        // Mirrors the overheat flag into the current model's animator each frame.
        currentGunAnime.SetBool("OverHeating", gunOverHeating);


        //AlwayCrossHairUpate


        if (currentPower == Power.trap)
        {
            // Trap swaps the regular crosshair for the shotgun one; SetActive is called only when
            // the state differs.
            if (ui.g_crossHair.activeSelf == true)
            {
                ui.g_crossHair.SetActive(false);
            }
            if (ui.g_shotgunCrossHair.activeSelf == false)
            {
                ui.g_shotgunCrossHair.SetActive(true);
            }
        }

        if (currentPower == Power.laser)
        {
            // Laser hides both crosshairs. The shield crosshair is switched on in ResetGun, not
            // here.
            if (ui.g_crossHair.activeSelf == true)
            {
                ui.g_crossHair.SetActive(false);
            }
            if (ui.g_shotgunCrossHair.activeSelf == true)
            {
                ui.g_shotgunCrossHair.SetActive(false);
            }
        }

        //sets Walking cycle
        if (mScript.player.horizontal != 0 || mScript.player.vertical != 0)
            currentGunAnime.SetBool("Walking", true);
        else
            currentGunAnime.SetBool("Walking", false);

        // turn on overheatValue if the gun is overheating
        if (gunOverHeating && !ui.overHeatValue.activeSelf)
        {
            // The check on the UI object's active state means the overheat sound plays once, on
            // entering overheat, not every frame.
            ui.overHeatValue.SetActive(true);
            PlayEvent("Play_SFX_Tnity_OverHeat");

        }
        else if (!gunOverHeating && ui.overHeatValue.activeSelf)
        {
            ui.overHeatValue.SetActive(false);
        }

        //reset the shooting timer
        if (f_shotDelayTimer > 0 && !gunOverHeating)
        {
            // The post-shot delay counts down first, and the budget refills only after it reaches
            // zero; neither happens while overheated.
            f_shotDelayTimer -= Time.deltaTime;
        }
        else if (f_shotDelayTimer <= 0 && shootingTimer < shootingTime && !gunOverHeating)
        {
            // Refills at rateOfFire per second, capped at shootingTime. For the shotgun (rate 1.8,
            // budget 5.4), a 0.02 s frame adds 0.036 to the budget.
            shootingTimer = Mathf.Min(shootingTimer + rateOfFire * Time.deltaTime, shootingTime);
        }

        if (mp_bimActive == true)
        {
            // Counts time since the flag was set and resets both flag and timer at 2 seconds.
            f_mpTimer += Time.deltaTime;
            if (f_mpTimer >= 2.0f)
            {
                mp_bimActive = false;
                f_mpTimer = 0;
            }
        }

        #region Firing of Gun

        //firing Gun
        if (Input.GetMouseButton(0) && (shootingTimer > 0 && gunOverHeating == false) && (mScript.player.myPower.teleportcooldownTimer < mScript.player.myPower.teleportCooldown - .45f))
        {
            // cool down the shooting timer and fire
            if (timeForNextShot <= 0.0f)
            {
                // Firing needs the left button held, budget left, no overheat, and the teleport
                // cooldown timer more than 0.45 below its cooldown length. Within that, a shot
                // leaves only once timeForNextShot has reached 0.
                if (currentPower == Power.trap)
                {
                    PlayEvent("Play_Rifle");

                    //shotGun firing 
                    for (int i = 0; i < numOfRaysFire; i++)
                    {

                        // Each pellet starts from the MouseScript object's forward ray. The world
                        // x and y of its direction get independent offsets in plus or minus
                        // shootgunOffset while z stays, so the spread follows world axes rather
                        // than camera axes. With offset 0.05 and forward (0,0,1), a pellet may aim
                        // at (0.03,-0.02,1).
                        var r = new Ray(mScript.transform.position, mScript.transform.forward);
                        var yCoordinateDifferent = r.direction.y + Random.Range(-shootgunOffset, shootgunOffset);
                        var xCoordinateDifferent = r.direction.x + Random.Range(-shootgunOffset, shootgunOffset);
                        r.direction = new Vector3(xCoordinateDifferent, yCoordinateDifferent, r.direction.z);

                        // Each pellet spawns a networked bullet object at the spawner, then turns
                        // it to face the pellet direction.
                        bullet = PhotonNetwork.Instantiate("PlayerBullet", bulletSpawner.transform.position, this.gameObject.transform.rotation, 0);
                        bullet.transform.rotation = Quaternion.LookRotation(r.direction);


                        //raycast for shooting
                        ShootRaycast(r, i);
                    }
                }
                else if (currentPower == Power.laser)
                {
                    PlayEvent("Play_Sniper");

                    // Rifle firing
                    //raycast for shooting
                    bullet = PhotonNetwork.Instantiate("PlayerBullet", bulletSpawner.transform.position, this.gameObject.transform.rotation, 0);
                    // The laser ray is tilted by 0.005 in world y, and the bullet object faces the
                    // tilted direction.
                    var r = new Ray(mScript.transform.position, mScript.transform.forward + new Vector3(0, 0.005f, 0));

                    bullet.transform.rotation = Quaternion.LookRotation(r.direction);
                    ShootRaycast(r, 0);
                }
                else if (currentPower == Power.shield)
                {
                    PlayEvent("Play_Rifle");

                    // Rifle firing
                    //raycast for shooting
                    bullet = PhotonNetwork.Instantiate("PlayerBullet", bulletSpawner.transform.position, this.gameObject.transform.rotation, 0);
                    var r = new Ray(mScript.transform.position, mScript.transform.forward + new Vector3(0, 0.005f, 0));

                    bullet.transform.rotation = Quaternion.LookRotation(r.direction);
                    ShootRaycast(r, 0);

                }
                // bullet now refers to the object spawned last for this shot, which is tagged with
                // the shooter's team.
                bullet.GetComponent<Bullet>().currentTeam = mScript.player.curTeam;
                // Recoil goes through the MouseScript found among the parent's children, using the
                // per-weapon value from ResetGun.
                transform.parent.GetComponentInChildren<MouseScript>().Recoil(recoil);
                pSystem.Play();
                currentGunAnime.SetTrigger("Shot");
                

                // The shot cooldown and the refill delay both restart at rateOfFire, so after a
                // laser shot the gun waits 2.3 s before the next shot and before the budget
                // refills.
                timeForNextShot = rateOfFire;
                f_shotDelayTimer = rateOfFire;

            }

            // The budget drains by frame time on every frame the trigger condition holds, whether
            // or not a shot left. Holding the assault rifle for 1.5 s empties it.
            shootingTimer -= Time.deltaTime;

        }

        //reset the rate of firing of gun
        if (timeForNextShot <= 0.0f)
        {
            // Clamps at zero so the next-shot check stays true until a shot resets it.
            timeForNextShot = 0.0f;

        }
        else
        {
            timeForNextShot -= Time.deltaTime;
        }



        #endregion

        #region OverHeating Logic
        // overHeating logic
        if (shootingTimer <= 0.0f)
        {
            // Once the budget is spent, overheating is set every frame and the lock-out counts
            // down. When the lock-out passes below 0, the gun cools, the budget is full again, and
            // the lock-out is refilled for next time; for the laser that is 3.3 s.
            gunOverHeating = true;
            overHeatParticle.SetActive(true);
            gunOverHeatingTimer -= Time.deltaTime;
            if (gunOverHeatingTimer < 0.0f)
            {
                gunOverHeating = false;
                overHeatParticle.SetActive(false);
        
                shootingTimer = shootingTime;

                gunOverHeatingTimer = gunOverHeatingTime;
            }
        }
        #endregion

        #region aiming logic
        if (currentPower == Power.laser)
        {
            //aiming Logic
            if (Input.GetMouseButtonDown(1) && aiming) //whether you are aiming or not
            {
                // While aiming is true, each right-button press moves the gun to the scope
                // position; the else branch runs on presses only when aiming is false.
                transform.localPosition = sniperAimingPosition;
            }

            else if (Input.GetMouseButtonDown(1))
            {
                transform.localPosition = notAimed;
            }

            if (gunOverHeating)
            {
                // Overheating cancels zoom and pulls the gun to the hip on every frame it lasts.
                mScript.ResetMouseZoom();
                transform.localPosition = notAimed;
            }
        }
        //aiming for shotgun
        else if (currentPower == Power.trap)
        {

            // The shotgun aims only while the right button is held: a press moves the gun in and a
            // release moves it back.
            if (Input.GetMouseButtonDown(1))
            {
                //sets aiming  position for shotgun
                transform.localPosition = ShotAimingPosition;
            }
            else if (Input.GetMouseButtonUp(1))
            {
                transform.localPosition = notAimed;
            }


            if (gunOverHeating)
            {
                mScript.ResetMouseZoom();
                transform.localPosition = notAimed;
            }
        }
        //aiming for assault rifle
        else if (currentPower == Power.shield)
        {

            if (Input.GetMouseButtonDown(1))
            {
                //sets aiming  position for assault gun
                transform.localPosition = AssulteAimingPosition;
            }
            else if (Input.GetMouseButtonUp(1))
            {
                transform.localPosition = notAimed;
            }


            if (gunOverHeating)
            {
                mScript.ResetMouseZoom();
                transform.localPosition = notAimed;
            }
        }

        #endregion


    }


    /// <summary>
    /// Ray cast check 
    /// Wether you hit or not
    /// </summary>
    void ShootRaycast(Ray ray, int raycast)
    {
        RaycastHit hit;

        // Only the instance whose player view is owned locally casts rays and sends RPCs, and
        // those RPCs go to all clients.
        if (mScript.player.myPhotonView.isMine == true)
        {


            // Casts from the MouseScript object's position using only the ray's direction, up to
            // gunRange on the team layerMask; a miss does nothing.
            if (Physics.Raycast(mScript.transform.position, ray.direction, out hit, gunRange, layerMask))
            {

                if (hit.collider.tag == "Enemy")
                {
                    if (currentPower == Power.laser)
                    {
                        // Shows the current weapon's hit marker, which hideHit hides again after
                        // 0.5 s.
                        gView.scopeHsIndicator.gameObject.SetActive(true);
                    }
                    else if (currentPower == Power.trap)
                    {
                        gView.shotgunCrossHairHsIndicator.gameObject.SetActive(true);
                    }
                    else if (currentPower == Power.shield)
                    {
                        gView.crossHairHsIndicator.gameObject.SetActive(true);
                    }
                    Invoke("hideHit", .5f);
                    PlayEvent("Play_BulletImpactEnemy");
                    if (hit.collider.GetComponentInParent<SecondEnemyAI>() != null)
                    {
                        // For AI enemies, the kill-camera RPC goes out on every hit, but damage
                        // goes out only against the other side. A player with Team true damages
                        // Blue AI, and one with Team false damages Red AI.
                        hit.collider.GetComponentInParent<PhotonView>().RPC("MoveCameratoKiller", PhotonTargets.All, mScript.player.myPhotonView.instantiationId, myPhotonPlayer);
                        if (PhotonNetwork.player.Team == true && hit.collider.GetComponentInParent<SecondEnemyAI>().currentTeam == Team.Blue)
                        {
                            hit.collider.GetComponentInParent<PhotonView>().RPC("damaged", PhotonTargets.All, gunDamage, PhotonNetwork.player.Team, true, hit.point, this.gameObject.transform.rotation);

                        }
                        else if (PhotonNetwork.player.Team == false && hit.collider.GetComponentInParent<SecondEnemyAI>().currentTeam == Team.Red)
                        {
                            hit.collider.GetComponentInParent<PhotonView>().RPC("damaged", PhotonTargets.All, gunDamage, PhotonNetwork.player.Team, true, hit.point, this.gameObject.transform.rotation);
                        }

                        if (PhotonNetwork.player.Team == true)
                            PhotonNetwork.Instantiate("shield sparks", hit.point, this.gameObject.transform.rotation, 0);
                        else
                            PhotonNetwork.Instantiate("shield sparks", hit.point, this.gameObject.transform.rotation, 0);
                    }


                }
                else if (hit.collider.tag == "Base")
                {
                    // Base damage is an integer, because gunDamage is cast to int before dividing
                    // by 75: laser 110 gives 1, shotgun 165 gives 2, and assault 7.8 gives 7/75 =
                    // 0. Team true leaves bulletHole3 and false leaves bulletHole2.
                    hit.collider.gameObject.GetComponent<PhotonView>().RPC("EnemyDamage", PhotonTargets.All, (int)gunDamage / 75, PhotonNetwork.player.Team);
                    if (PhotonNetwork.player.Team == true)
                    {
                        PhotonNetwork.Instantiate("bulletHole3", hit.point, this.gameObject.transform.rotation, 0);
                    }
                    else
                    {
                        PhotonNetwork.Instantiate("bulletHole2", hit.point, this.gameObject.transform.rotation, 0);

                    }

                }
                else if (hit.collider.tag == "Player")
                {
                    PlayEvent("Play_BulletImpactBody");
                    // The target is the PlayerController above the hit collider, and the RPCs in
                    // this branch go through its PhotonView.
                    var player = hit.collider.GetComponentInParent<PlayerController>().gameObject;

                    player.GetComponent<PhotonView>().RPC("MoveCameratoKiller", PhotonTargets.All, mScript.player.myPhotonView.instantiationId, myPhotonPlayer);

                    // Measured from the gun to the hit collider's transform, not to hit.point.
                    var distance = Vector3.Distance(this.gameObject.transform.position, hit.collider.gameObject.transform.position);

                    // Within insta-kill range, shotgun and laser hits send HeadShot whatever
                    // collider was struck, and the damage logic below still runs afterwards.
                    if (currentPower == Power.trap && distance < shotgunIntsaKillRange)
                    {
                        player.GetComponentInParent<PhotonView>().RPC("HeadShot", PhotonTargets.All, PhotonNetwork.player.Team);
                        calculaterDegrees(hit);
                        PhotonNetwork.Instantiate("Body hit RED", hit.point, this.gameObject.transform.rotation, 0);
                    }
                    else if (currentPower == Power.laser && distance < sniperIntsaKillRange)
                    {
                        player.GetComponentInParent<PhotonView>().RPC("HeadShot", PhotonTargets.All, PhotonNetwork.player.Team);
                        calculaterDegrees(hit);
                        PhotonNetwork.Instantiate("Body hit RED", hit.point, this.gameObject.transform.rotation, 0);
                    }

                    if (currentPower == Power.laser)
                    {
                        gView.scopeHsIndicator.gameObject.SetActive(true);
                    }
                    else if (currentPower == Power.trap)
                    {
                        gView.shotgunCrossHairHsIndicator.gameObject.SetActive(true);
                    }
                    else if (currentPower == Power.shield)
                    {
                        gView.crossHairHsIndicator.gameObject.SetActive(true);
                    }

                    Invoke("hideHit", .5f);
                    // A head hit means the collider is the player's Head and the player is on the
                    // other team. On a head hit, the laser sends HeadShot and other weapons send
                    // damaged with headShotDamage. Everything else, same-team players included,
                    // takes the body branch with gunDamage.
                    if (hit.collider == player.GetComponent<PlayerController>().Head && player.GetComponent<PlayerController>() != null && mScript.player != null && player.GetComponent<PlayerController>().curTeam != mScript.player.curTeam)
                    {
                        if (currentPower == Power.laser)
                        {
                            player.GetComponent<PhotonView>().RPC("HeadShot", PhotonTargets.All, PhotonNetwork.player.Team);
                            PhotonNetwork.Instantiate("Body hit RED", hit.point, this.gameObject.transform.rotation, 0);
                            calculaterDegrees(hit);
                        }

                        else
                        {

                            player.GetComponent<PhotonView>().RPC("MoveCameratoKiller", PhotonTargets.All, mScript.player.myPhotonView.instantiationId, myPhotonPlayer);

                            player.GetComponent<PhotonView>().RPC("damaged", PhotonTargets.All, headShotDamage, PhotonNetwork.player.Team, true, hit.point, this.gameObject.transform.rotation);

                            // A positive shield value selects the blue impact and shield sparks at
                            // the collider; otherwise the red body-hit effect spawns.
                            if (player.GetComponent<HealthSystem>().currentSheildValue > 0)
                            {
                                PhotonNetwork.Instantiate("Titanfall bullet impact BLUE", hit.point, this.gameObject.transform.rotation, 0);
                                PhotonNetwork.Instantiate("shield sparks", hit.collider.gameObject.transform.position, hit.collider.gameObject.transform.rotation, 0);
                            }
                            else
                            {
                                PhotonNetwork.Instantiate("Body hit RED", hit.point, this.gameObject.transform.rotation, 0);
                            }
                            calculaterDegrees(hit);
                        }
                    }
                    else
                    {

                        player.GetComponent<PhotonView>().RPC("MoveCameratoKiller", PhotonTargets.All, mScript.player.myPhotonView.instantiationId, myPhotonPlayer);
                        player.GetComponent<PhotonView>().RPC("damaged", PhotonTargets.All, gunDamage, PhotonNetwork.player.Team, true, hit.point, this.gameObject.transform.rotation);

                        if (player.GetComponent<HealthSystem>().currentSheildValue > 0)
                        {
                            PhotonNetwork.Instantiate("Titanfall bullet impact BLUE", hit.point, this.gameObject.transform.rotation, 0);
                            PhotonNetwork.Instantiate("shield sparks", hit.collider.gameObject.transform.position, hit.collider.gameObject.transform.rotation, 0);
                        }
                        else
                        {
                            PhotonNetwork.Instantiate("Body hit RED", hit.point, this.gameObject.transform.rotation, 0);
                        }
                        calculaterDegrees(hit);
                    }
                    var bulletImpact = 8000f;
                    // Pushes the hit collider's Rigidbody with a force of 8000 along the main
                    // camera's forward, applied at the hit point.
                    hit.collider.gameObject.GetComponent<Rigidbody>().AddForceAtPosition(bulletImpact * Camera.main.transform.forward, hit.point);
                }
                else if (hit.collider.gameObject.layer == 10)//wall layer mask
                {
                    // Layer 10 hits play the wall impact sound and spawn a wall particle; other
                    // tags and layers get no effect.
                    PlayEvent("Play_BulletImpact");
                    PhotonNetwork.Instantiate("hit wall particle", hit.point, this.gameObject.transform.rotation, 0);
                }

            }

        }
    }

    /// <summary>
    /// Invoked by name 0.5 s after a hit. It hides the marker for the power active when it runs,
    /// going through gameView rather than gView.
    /// </summary>
    public void hideHit()
    {
        if (currentPower == Power.laser)
        {
            gameView.scopeHsIndicator.gameObject.SetActive(false);
        }
        else if (currentPower == Power.trap)
        {

            gameView.shotgunCrossHairHsIndicator.gameObject.SetActive(false);
        }
        else if (currentPower == Power.shield)
        {
            gameView.crossHairHsIndicator.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Works out where the shooter stands relative to the victim and sends it through
    /// SetInformation, for opposing teams only. dirLinear is the dot of the victim's forward with
    /// the unit vector from victim to gun, and dirPeripheral is the same with its right. A shooter
    /// straight behind gives -1 and 0; one directly to the right gives 0 and 1.
    /// </summary>
    public void calculaterDegrees(RaycastHit hit)
    {
        if (hit.collider.gameObject.GetComponentInParent<PlayerController>().curTeam != GetComponentInParent<MouseScript>().player.curTeam)
        {
            var difference = transform.position - hit.collider.transform.position;

            Vector3 dir = difference.normalized;
            var dirLinear = Vector3.Dot(hit.collider.transform.forward, dir);

            var dirPeripheral = Vector3.Dot(hit.collider.transform.right, dir);

            hit.collider.gameObject.GetComponentInParent<PhotonView>().RPC("SetInformation", PhotonTargets.All, dirLinear, dirPeripheral);
        }
    }

    /// <summary>
    /// Rebuilds the gun for the power stored in GameManager: team mask, model, animator, shared
    /// stats, particles and full timers. Start calls it after capturing notAimed.
    /// </summary>
    public void ResetGun()
    {
        LoadBank();

 
        if (overHeatParticle != null)
        {
            overHeatParticle.SetActive(true);
        }


        var player = GetComponentInParent<MouseScript>().player;
        if (player != null && GetComponentInParent<MouseScript>().player.curTeam == Team.Red)
        {
            layerMask = layerMaskR;
        }
        else if (player != null && GetComponentInParent<MouseScript>().player.curTeam == Team.Blue)
        {
            layerMask = layerMaskB;
        }

        //resetting guns
        assaultGunModelR.SetActive(false);
        // All six models are switched off so that just the one enabled in the switch below stays
        // visible.
        shotgunModelR.SetActive(false);
        rifleModelR.SetActive(false);

        assaultGunModelB.SetActive(false);
        shotgunModelB.SetActive(false);
        rifleModelB.SetActive(false);

        //getting powers from gameManagr and setting data
        currentPower = GameManager.instance.currentPower;
        // Returns the gun to the hip before the new model shows.
        transform.localPosition = notAimed;

        #region setting gun mode
        switch (currentPower)
        {
            // In each case, Team true picks the R model and false picks the B model, and the
            // animator is taken from that model.
            case Power.laser:
                //set model to rifle

                    if (PhotonNetwork.player.Team == true)
                    {
                        rifleModelR.SetActive(true);
                        currentGunAnime = rifleModelR.GetComponentInChildren<Animator>();
                    }
                    else
                    {
                        rifleModelB.SetActive(true);
                        currentGunAnime = rifleModelB.GetComponentInChildren<Animator>();
                    }



                // Laser sets chestDamage but leaves headShotDamage as it was, since laser head
                // hits send HeadShot rather than an amount.
                chestDamage = gunDamageLaserchestSniper;
                rateOfFire = rateOfFireLaser;

                shootingTime = shootingTimeLaser;
                gunOverHeatingTime = gunOverHeatingTimeLaser;
                gunDamage = gunDamageLaser;
                recoil = sniperRecoil;
                gunRange = sniperRange;
                break;

            case Power.trap:
                //set model to shotgun

                if (PhotonNetwork.player.Team == true)
                {
                    shotgunModelR.SetActive(true);
                    currentGunAnime = shotgunModelR.GetComponentInChildren<Animator>();
                }
                else
                {
                    shotgunModelB.SetActive(true);
                    currentGunAnime = shotgunModelB.GetComponentInChildren<Animator>();
                }


                // Shotgun sets headShotDamage but leaves chestDamage as it was.
                headShotDamage = shotgunHeadShotdamage;

                rateOfFire = rateOfFireTeleport;
                shootingTime = shootingTimeTeleport;
                gunOverHeatingTime = gunOverHeatingTimeTeleport;
                gunDamage = gunDamageTeleport;
                recoil = shotgunRecoil;
                gunRange = shotgunRange;
                break;
            case Power.shield:
                //set model to assault rifle

                    if (PhotonNetwork.player.Team == true)
                    {
                        assaultGunModelR.SetActive(true);
                        currentGunAnime = assaultGunModelR.GetComponentInChildren<Animator>();
                    }
                    else
                    {
                        assaultGunModelB.SetActive(true);
                        currentGunAnime = assaultGunModelB.GetComponentInChildren<Animator>();
                    }


                chestDamage = chestAssaultRifle;



                headShotDamage = rifleHeadshotDamage;
                rateOfFire = rateOfFireTrap;



                shootingTime = shootingTimeTrap;
                gunOverHeatingTime = gunOverHeatingTimeTrap;
                gunDamage = gunDamageTrap;
                recoil = rifleRecoil;
                gunRange = rifleRange;

                // The shield case turns on the regular crosshair here, while Update handles the
                // crosshairs for the other powers.
                if (ui.g_crossHair.activeSelf == false)
                {
                    ui.g_crossHair.SetActive(true);
                }

                if (ui.g_shotgunCrossHair.activeSelf == true)
                {
                    ui.g_shotgunCrossHair.SetActive(false);
                }

                break;
        }
        #endregion

        // The overheat effect is looked up again among the children by its GunOverHeatParicle
        // component and hidden. pSystem takes the first ParticleSystem among the children, which
        // Update plays on each shot.
        overHeatParticle = GetComponentInChildren<GunOverHeatParicle>().gameObject;
        overHeatParticle.SetActive(false);
        pSystem = GetComponentInChildren<ParticleSystem>();
        // Timers restart full: no overheat, a full budget and full lock-out time, with the refill
        // delay at one rateOfFire; timeForNextShot keeps its current value.
        gunOverHeating = false;
        gunOverHeatingTimer = gunOverHeatingTime;
        shootingTimer = shootingTime;
        f_shotDelayTimer = rateOfFire;
    }





}
