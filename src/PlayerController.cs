/*
 * Drives one networked player: the locally owned copy reads input to move, jump, crouch and turn
 * with the main camera, while remote copies only get team layers and their weapon shown. Awake
 * gathers scene objects and, for the owner, loads team and power before Init picks the weapon
 * model, team and colour and sets initialised, which Update waits for before sending the tag's
 * team and assigning the name. Crouch shapes, stun, hit direction and capture arrive as Photon
 * RPCs, so each client applies them to its own copy. IsGrounded's sphere check feeds movement,
 * jumping and the onWall flag that OnCollisionEnter sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    #region Variables
    #region Internal
    internal float horizontal;
    internal float vertical;
    internal float lookSensitivity = 5f;

    internal float yRotation;
    internal float xRotation;
    public Vector3 jumpOffset;
    internal bool locked;

    internal Powers myPower;
    internal Powers playerPower;
    internal CameraTransfer cameraTransfer;
    #endregion
    #region Bools
    public bool isAlive = true;
    public bool teamSelect;
    public bool initialised;

    public bool stunned;
    public bool onWall;
    #endregion
    #region Float Variables
    private const float DISTANCE_FLOOR = 0.1f;

    public float jumpHeight = 8f;
    public float baseSpeed = 5f;
    public float slowSpeed = 5f;
    public float speed = 5f;
    public float jumpSphereRadius;
    public float airControl = 10f;
    /// <summary>
    /// Stays true until Update has broadcast SetTeam once, so the team RPC goes out a single time
    /// per instance.
    /// </summary>
    private bool tagUnAssisgned = true;
    #endregion
    #region Int Variables

    #endregion
    #region Vector3 Variables
    public Vector3 dir;
    #endregion
    #region Transform Variables

    #endregion
    #region Rigidbody Variables
    public Rigidbody rBody;
    #endregion
    #region Body Parts
    [Header("Body Collider Parts")]
    public BoxCollider UprChest;
    public BoxCollider LowerChest;
    public SphereCollider Head;
    public CapsuleCollider gunCollider;
    #endregion
    #region Layer Masks
    public LayerMask myLayerMask;
    #endregion
    #region Other Variables
    public string playerName;

    public Team curTeam;
    public Power currentPower;
    public Color curColor;
    public PhotonPlayer photonPlayer;

    public GameObject nameDisplay;
    private GameObject gunObject;
    public GameObject sniper;
    public GameObject rifle;
    public GameObject shotgun;
    private GameObject secondPlayerModel;
    public DamageIndicator damageIndicator;
    public GameObject tag;
    #endregion
    #region Classes (Structs)

    #endregion
    #region Enums
    #endregion
    #region Bools
    private bool jumping;
    #endregion
    #region Animations/Animators
    public Animator anime;
    #endregion
    #region Other

    private MouseScript mouseProperties;

    

    private GameView gameView;
    #endregion
    #region PUN Variables
    public PhotonView myPhotonView;
    #endregion
    #endregion

    #region PUN Functions
    [HeaderAttribute("Walking")]
    public PhysicMaterial walkingMaterial;
    public GameObject walkingcollider;

    [Header("Optimization")]
    public Ui UIManager;

    #region Other
    /// <summary>
    /// Layer mask for IsGrounded, filled in Start with the LevelGeo layer; until then it is zero
    /// and the sphere check finds nothing.
    /// </summary>
    private int myMask;
    #endregion

    private void Awake()
    {
        myPower = GetComponent<Powers>();
        UIManager = FindObjectOfType<Ui>();
        cameraTransfer = FindObjectOfType<CameraTransfer>();

        photonPlayer = PhotonNetwork.player;

        myPower = GetComponent<Powers>();
        myPhotonView = GetComponent<PhotonView>();
        anime = GetComponentInChildren<Animator>();

        // Only the owning client reads the team choice from JoinGame and the power from
        // GameManager and runs Init here; other copies keep their defaults.
        if (myPhotonView.isMine)
        {
            teamSelect = FindObjectOfType<JoinGame>().redTeam;
            currentPower = GameManager.instance.currentPower;

            

            Init();
            
        }

        
    }
    public void Init()
    {
        mouseProperties = FindObjectOfType<MouseScript>();


        if (UIManager.GetComponentInParent<JoinGame>().camera != null)
        {
            UIManager.GetComponentInParent<JoinGame>().camera.refresh();
        }

        // Power picks the weapon: laser gives the sniper, trap the shotgun, shield the rifle, and
        // the owner also sets the matching weapon type on MouseScript. Any other power leaves
        // gunObject null, so Update shows no gun for that copy.
        if(currentPower == Power.laser)
        {
            gunObject = sniper;
            this.GetComponentInChildren<NameDisplay>().sniper();
            if (myPhotonView.isMine)
            {
                mouseProperties.currentWeapon = MouseScript.weaponType.SniperRifle;
            }
        }
        if (currentPower == Power.trap)
        {
            gunObject = shotgun;
            this.GetComponentInChildren<NameDisplay>().shotgun();
            if (myPhotonView.isMine)
            {
                mouseProperties.currentWeapon = MouseScript.weaponType.Shootgun;
            }
        }
        if (currentPower == Power.shield)
        {
            gunObject = rifle;
            this.GetComponentInChildren<NameDisplay>().rifle();
            if (myPhotonView.isMine)
            {
                mouseProperties.currentWeapon = MouseScript.weaponType.Rifle;
            }
        }
        playerName = PhotonNetwork.player.name;

        // Remote copies lose their Rigidbody, so physics runs only on the owner; Update returns
        // before touching rBody for them.
        if (!myPhotonView.isMine)
        {
            Destroy(this.gameObject.GetComponent<Rigidbody>());
        }

        // teamSelect true means Red, false means Blue; curTeam is later sent as an int in the
        // SetTeam RPC.
        if (teamSelect)
        {
            curTeam = Team.Red;
            curColor = Color.red;
        }
        else
        {
            curTeam = Team.Blue;
            curColor = Color.blue;
        }
        initialised = true;
    }
    private void Start()
    {
        
        gameView = FindObjectOfType<GameView>();

        Head = this.GetComponentInChildren<SphereCollider>();
        // Chest colliders are taken by index in GetComponentsInChildren order, so the hierarchy
        // needs at least two BoxColliders and their order decides which is upper and which lower.
        UprChest = GetComponentsInChildren<BoxCollider>()[0];
        LowerChest = GetComponentsInChildren<BoxCollider>()[1];


        UIManager.g_playerName.GetComponent<Text>().text = PhotonNetwork.player.name;

        myMask = LayerMask.GetMask("LevelGeo");
        rBody = GetComponent<Rigidbody>();
        playerPower = GetComponent<Powers>();
        dir = Vector3.down;

        isAlive = true;

       
    }
    #endregion

    private void Update()
    {
        // Waits for Init so curTeam is set, then tells every client this player's tag team, keyed
        // by instantiationId.
        if (initialised && tagUnAssisgned)
        {
            tag.GetComponent<Tag>().GetComponent<PhotonView>().RPC("SetTeam", PhotonTargets.All, (int)curTeam, myPhotonView.instantiationId);
            tagUnAssisgned = false;
        }
        //crouching
        if (myPhotonView.isMine)
        {
            // While Crouch is held an RPC goes out every frame: CrouchWalking when there is
            // movement input, Crouch when standing still; releasing the button sends UnCrouch.
            if (Input.GetButton("Crouch"))
            {
                if (horizontal != 0 || vertical != 0)
                {
                    myPhotonView.RPC("CrouchWalking", PhotonTargets.All);
                }
                else
                {
                    myPhotonView.RPC("Crouch", PhotonTargets.All);
                }
            }
            if (Input.GetButtonUp("Crouch"))
            {
                myPhotonView.RPC("UnCrouch", PhotonTargets.All);
            }
            
        }

        // PUN Manipulation
        if (PhotonNetwork.player.Team)
        {
            UIManager.teamDisplayRed.SetActive(true);
        }
        else
        {
            UIManager.teamDisplayBlue.SetActive(true);
        }

        if (initialised)
        {
            nameDisplay.GetComponent<NameDisplay>().AssignName(playerName);
            if (myPhotonView.isMine)
            {
                nameDisplay.SetActive(false);
            }
        }

        // Remote players are moved, with all their children, onto a layer chosen by team, then the
        // gun collider and tag get their own layers; this repeats every frame.
        if (!myPhotonView.isMine)
        {
            if (curTeam == Team.Red)
            {
                gameObject.layer = 13;
                Transform[] allChildren = GetComponentsInChildren<Transform>();
                foreach (Transform child in allChildren)
                {
                    child.gameObject.layer = 13;
                }
            }
            else
            {
                gameObject.layer = 14;
                Transform[] allChildren = GetComponentsInChildren<Transform>();
                foreach (Transform child in allChildren)
                {
                    child.gameObject.layer = 14;
                }
            }

            gunCollider.gameObject.layer = 2;
            tag.gameObject.layer = 12;
        }
        if (!myPhotonView.isMine)
        {
            // Remote copies only show their weapon and stop here, so input, physics and camera
            // turning below run for the owner alone.
            if (gunObject != null)
            {
                gunObject.SetActive(true);
            }
            return;
        }

        //Player Movement
        if(locked == false && stunned == false)
        {
            // On the ground input is used as-is and the physics material is cleared; in the air it
            // is divided by airControl, so with 10 a full stick gives 0.1. Airborne while onWall
            // leaves the last values unchanged.
            if (IsGrounded())
            {
                walkingcollider.GetComponent<CapsuleCollider>().material = null;
                horizontal = Input.GetAxis("Horizontal");
                vertical = Input.GetAxis("Vertical");
            }
            else if(IsGrounded() == false && onWall == false)
            {
                walkingcollider.GetComponent<CapsuleCollider>().material = walkingMaterial;
                horizontal = Input.GetAxis("Horizontal") / airControl;
                vertical = Input.GetAxis("Vertical") / airControl;
            }
        }
        else if(IsGrounded() == false)
        {
            // Locked or stunned in the air, input decays by 20% per frame (1, 0.8, 0.64) so
            // momentum fades; on the ground it stops at once.
            horizontal = Mathf.Lerp(horizontal, 0, 0.2f);
            vertical = Mathf.Lerp(vertical, 0, 0.2f);
        }
        else
        {
            horizontal = 0;
            vertical = 0;
        }

        if (IsGrounded())
        {
            jumping = false;
        }

        anime.SetBool("Jumping", jumping);

        //Jump

        var dir = new Vector3(horizontal, 0f, vertical).normalized;
        // Input is normalized before scaling, so a diagonal (1,0,1) becomes about (0.71,0,0.71)
        // and with speed 5 moves about 3.54 per axis, the same total as straight input.
        var dv = dir * speed;
        // A jump needs the game unpaused, a fresh Space press and ground contact; otherwise the
        // current vertical velocity is kept so gravity and falls carry on.
        if (cameraTransfer.isPaused == false)
        {
            if (Input.GetKeyDown(KeyCode.Space) && IsGrounded())
            {
                dv.y = jumpHeight;
                jumping = true;
            }
            else
            {
                dv.y = rBody.velocity.y;
            }
        }
        else
        {
            dv.y = rBody.velocity.y;
        }
         
        // dv is in the player's local space; TransformDirection turns it into world space using
        // the yaw as it stands before the camera update just below.
        rBody.velocity = transform.TransformDirection(dv);

        //rotate around based on the camera 
        if (locked == false && stunned == false)
        {
            // Copies only the camera's local yaw onto the player, keeping its own pitch and roll.
            this.gameObject.transform.localEulerAngles = new Vector3(this.gameObject.transform.localEulerAngles.x, Camera.main.gameObject.transform.localEulerAngles.y, this.gameObject.transform.localEulerAngles.z);
        }

        // The animator gets local-space values after airControl and speed scaling, so air movement
        // shows smaller blend values.
        anime.SetFloat("Hmove", dv.x);
        anime.SetFloat("Vmove", dv.z);  
    }

    public bool IsGrounded()
    {
        bool onObject = false;
        // Any collider on myMask within jumpSphereRadius of position plus jumpOffset counts as
        // ground; finding one also clears onWall.
        Collider[] cols = Physics.OverlapSphere(this.gameObject.transform.position + jumpOffset, jumpSphereRadius, myMask);
        foreach (Collider c in cols)
        {
            if (c != null)
            {
                onWall = false;
                onObject = true;
            }
        }
        return onObject;
    }

    private void OnCollisionEnter(Collision col)
    {
        // A hit on layer 10 while airborne marks onWall, which stops Update from rereading air
        // input until IsGrounded finds ground again.
        if (col.gameObject.layer == 10)
        {



            if (IsGrounded() == false)
            {
                onWall = true;
            }
        }
    }
    

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Draws the same sphere IsGrounded tests, so jumpOffset and jumpSphereRadius can be tuned
        // in the editor.
        Gizmos.DrawWireSphere(this.gameObject.transform.position + jumpOffset, jumpSphereRadius);
    }

    [RPC]
    public void SetInformation(float posOfPlayerZ, float posOfPlayerHorizontal)
    {
        // Only the owner with an active GameView shows the indicator; the signs of the two values
        // pick a quadrant that sets its z rotation.
        if (myPhotonView.isMine&&gameView.isActiveAndEnabled)
        {
            //play something to let the player know they are under attack
            var indication = Instantiate(damageIndicator);
            indication.transform.SetParent(FindObjectOfType<GameView>().transform);
            indication.GetComponent<RectTransform>().transform.localPosition = new Vector3(0, 0, 0);
            float zRotation = 0;

            // Example: 0.5 and 0.5 make horizontal -0.5 and rotation -45 + 360 = 315. If either
            // value is exactly zero no branch matches and rotation stays 0.
            if (posOfPlayerZ > 0 && posOfPlayerHorizontal > 0)
            {
                posOfPlayerHorizontal *= -1;
                zRotation = posOfPlayerHorizontal * 90 + 360;
            }

            else if (posOfPlayerZ < 0 && posOfPlayerHorizontal > 0)
            {
                posOfPlayerZ *= 1;
                zRotation = posOfPlayerZ * 90 - 90;
            }

            else if (posOfPlayerZ < 0 && posOfPlayerHorizontal < 0)
            {
                posOfPlayerHorizontal *= -1;
                zRotation = posOfPlayerZ * 90 + 180;
            }

            else if (posOfPlayerZ > 0 && posOfPlayerHorizontal < 0)
            {
                posOfPlayerHorizontal *= -1;
                zRotation = posOfPlayerHorizontal * 90;
            }
            indication.gameObject.transform.Rotate(0, 0, zRotation);
            indication.isHit = true;
        }
    }

    [RPC]
    public void stunHit()
    {
        // Only the owner reacts, and a running stun is not extended. Speed drops to 0, the freeze
        // overlay shows and the camera's Gun is disabled until StunEffect.
        if (myPhotonView.isMine)
        {
            if (stunned == false)
            {
                stunned = true;
                GetComponentInChildren<TeamLook>().stunArt(true);
                speed = 0;
                FindObjectOfType<Ui>().freeze.gameObject.SetActive(true);
                if(Camera.main.GetComponentInChildren<Gun>() != null && Camera.main.GetComponentInChildren<Gun>().isActiveAndEnabled == true)
                {
                    Camera.main.GetComponentInChildren<Gun>().enabled = false;
                }
                // Invoke calls StunEffect by name after 1.5 seconds, so renaming that method would
                // leave the player stunned.
                Invoke("StunEffect", 1.5f);
            }
        }
    }

    void StunEffect()
    {
        stunned = false;
        GetComponentInChildren<TeamLook>().stunArt(false);
        // Speed is reset to baseSpeed, not to whatever it held before the stun.
        speed = baseSpeed;
        FindObjectOfType<Ui>().freeze.gameObject.SetActive(false);
        if (Camera.main.GetComponentInChildren<Gun>() != null && Camera.main.GetComponentInChildren<Gun>().isActiveAndEnabled == false)
        {
            Camera.main.GetComponentInChildren<Gun>().enabled = true;
        }
    }

    //tells the game that a player has pressed E
    [RPC]
    public void SendCaptureInfo(int idPlayer)
    {
        // Every copy receives this; only the one whose instantiationId matches and is owned
        // locally broadcasts CapPointAdd with its PhotonPlayer.
        if (idPlayer == myPhotonView.instantiationId)
        {
            if (myPhotonView.isMine)
            {
                myPhotonView.RPC("CapPointAdd", PhotonTargets.All, photonPlayer);
            }
        }

    }
    #region CrouchFunctions

    /// <summary>
    /// The three crouch RPCs keep radius 0.6 and change only height and centre: 1.95 standing, 1.83
    /// crouch walking, 1.31 crouched, with the centre lowered as height shrinks.
    /// </summary>
    [RPC]
    public void Crouch()
    {
        walkingcollider.GetComponent<CapsuleCollider>().center = new Vector3(0, -0.29f, 0);
        walkingcollider.GetComponent<CapsuleCollider>().radius = 0.6f;
        walkingcollider.GetComponent<CapsuleCollider>().height = 1.31f;
    }

    [RPC]
    public void CrouchWalking()
    {
        walkingcollider.GetComponent<CapsuleCollider>().center = new Vector3(0, -0.05f, 0);
        walkingcollider.GetComponent<CapsuleCollider>().radius = 0.6f;
        walkingcollider.GetComponent<CapsuleCollider>().height = 1.83f;
    }

    [RPC]
    void UnCrouch()
    {
        walkingcollider.GetComponent<CapsuleCollider>().center = new Vector3(0, 0.09f, 0);
        walkingcollider.GetComponent<CapsuleCollider>().radius = 0.6f;
        walkingcollider.GetComponent<CapsuleCollider>().height = 1.95f;
    }

    #endregion

}
