/*
 * Drives a first-person camera: mouse look into yaw and pitch, following the player at a
 * crouch-dependent height, field-of-view zoom for aiming, and weapon recoil. Update does all the
 * work each frame in a fixed order. It refreshes the capture-point marker, eases the height,
 * handles right-click aiming per weapon, and applies look input. It then sets rotation and
 * position, advances the recoil kick and its recovery, and eases the field of view toward
 * defaultCameraAngle. Recoil, ResetMouseZoom and ResetForRespawn are called from outside and only
 * change the angle and zoom fields that Update then reads.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.SceneManagement;

public class MouseScript : MonoBehaviour {

	public enum weaponType {Rifle, SniperRifle, Shootgun};

	public float lookSensitivity = 5f;
	public float lookSensitivityDefault = 5f;
	public float lookSmoothDamp = .1f;

	
	/// <summary>
	/// yRotation and xRotation are yaw and pitch built from input and recoil, and are copied into
	/// the current pair for the rotation each frame; xRotationPlaceHolder is recoil pitch still
	/// waiting to be recovered.
	/// </summary>
	public float yRotation, xRotation, xRotationPlaceHolder, currentyRotation, currentxRotation, yRotationVe, xRotationVe;
	internal float racioZoomv;
	public weaponType currentWeapon;
	public PlayerController player;

	

	public bool aimLock;
	public float currentAimRatio = 1f;
	
	public float heightOffSet = 1.25f;
	/// <summary>
	/// Start copies the inspector value of heightOffSet here, so it is the standing height that
	/// releasing crouch returns to.
	/// </summary>
	public float standingPos;
	public float walkingCrouchingPos = 0.7f;
	public float crouchingPos = 0.3f;
	public float crouchingSpeed = .2f;
	/// <summary>
	/// Target field of view that Update eases toward: 60 unzoomed, 30 for rifle and shotgun aim, 15
	/// for the sniper scope. The aim checks compare against these exact values to tell the current
	/// zoom state.
	/// </summary>
	internal float defaultCameraAngle = 60;
	internal float currentTrgtCamAngle = 60;
	internal float racioZoom = 1f;
	internal float rZoomSpeed = .2f;

	[Header("Optimization")]
	public Ui UIManager;
	public CapturePointManager cpManager;

	/// <summary>
	/// Side of the next rifle sway; the rifle flips it each shot, the other weapons set it from a
	/// random pick.
	/// </summary>
	public bool rockRight = true;
	/// <summary>
	/// xRotationUp is the pitch at which the upward kick stops; xRotationPlace tracks the kick's
	/// progress without mouse input.
	/// </summary>
	float xRotationUp, xRotationPlace;
	/// <summary>
	/// False while an upward kick is running; recovery in Update only runs while it is true.
	/// </summary>
	bool recoiling = true;


	 internal MotionBlur mBlur;
	 internal Fisheye fEye;
	 



	void Awake()
	{
	}

	/// <summary>
	/// Team decides the starting yaw, 180 for true and 0 for false; Update copies yRotation into
	/// currentyRotation every frame.
	/// </summary>
	void Start () {
		standingPos = heightOffSet;
		if (PhotonNetwork.player.Team == true){
			yRotation = 180;
		}
		else if (PhotonNetwork.player.Team == false){
			yRotation = 0;
		}
		mBlur = GetComponent<MotionBlur>();
		fEye = GetComponent<Fisheye>();
		lookSensitivityDefault = lookSensitivity;


	}

	void Update () {
		// Runs before this frame's rotation is set, so the marker uses last frame's orientation.
		calculateActiveBase();

		if(Input.GetButton("Crouch") && player != null && player.isAlive)
		{
			float h = Input.GetAxisRaw("Horizontal");
			float v = Input.GetAxisRaw("Vertical");

			// Standing still eases toward crouchingPos. With 1.25, 0.3 and speed .2, the first
			// frame gives 1.25 + (0.3 - 1.25) * 0.2 = 1.06.
			if (h == 0 && v == 0) {
				if(heightOffSet > crouchingPos){
					heightOffSet = Mathf.Lerp(heightOffSet, crouchingPos, crouchingSpeed);
				}
			}
			else{
				// While moving, height settles at walkingCrouchingPos, because it stays above
				// crouchingPos and the lerp keeps aiming there.
				if(heightOffSet > crouchingPos){
					heightOffSet = Mathf.Lerp(heightOffSet, walkingCrouchingPos, crouchingSpeed);
				}
			}

			if(player.anime != null && player.isAlive)
			{
				player.anime.SetBool("Crouching", true);
			}
			
		}
		else
		{
			if(heightOffSet < standingPos){
				heightOffSet = Mathf.Lerp(heightOffSet, standingPos, crouchingSpeed);
			}
			
			
			if(player.anime != null && player.isAlive)
			{
				player.anime.SetBool("Crouching", false);
			}
		}
		
		
		
			
	
		
		if (!aimLock && player.isAlive && !(GetComponentInChildren<Gun>().gunOverHeating == true))
		{
			

			switch (currentWeapon) {
				case weaponType.Rifle:
					// Holding the right button zooms the rifle: sensitivity drops to a third and
					// the target angle to 30. The release branch restores both.
					if (Input.GetMouseButtonDown (1) && defaultCameraAngle == 60) {
						lookSensitivity = lookSensitivityDefault * .33f;
						racioZoom = 1;
						defaultCameraAngle = 30;
						racioZoom = Mathf.SmoothDamp(racioZoom, 1, ref racioZoomv, rZoomSpeed);
						GetComponentInChildren<Gun>().aiming = true;
						Invoke("message", 1f);
					}
					
					else if (Input.GetMouseButtonUp (1) && defaultCameraAngle == 30) {
						lookSensitivity = lookSensitivityDefault;
						defaultCameraAngle = 60;
						racioZoom = Mathf.SmoothDamp(racioZoom, -2, ref racioZoomv, rZoomSpeed);
						GetComponentInChildren<Gun>().aiming = false;
						Invoke("message", 1f);
					}

					break;
				case weaponType.Shootgun:
					if (Input.GetMouseButtonDown (1) && defaultCameraAngle == 60) {
						lookSensitivity = lookSensitivityDefault * .33f;
						racioZoom = 1;
						defaultCameraAngle = 30;
						racioZoom = Mathf.SmoothDamp(racioZoom, 1, ref racioZoomv, rZoomSpeed);
						GetComponentInChildren<Gun>().aiming = true;
						Invoke("message", 1f);
					}

		
					else if (Input.GetMouseButtonUp (1) && defaultCameraAngle == 30) {
						lookSensitivity = lookSensitivityDefault;
						defaultCameraAngle = 60;
						racioZoom = Mathf.SmoothDamp(racioZoom, -2, ref racioZoomv, rZoomSpeed);
						GetComponentInChildren<Gun>().aiming = false;
						Invoke("message", 1f);
					}
						
						
					break;
				case weaponType.SniperRifle: 
					// The sniper toggles on each press instead of holding: a press at 60 zooms to
					// 15 and shows the scope overlay, and a press at 15 undoes it.
					if (Input.GetMouseButtonDown (1) && defaultCameraAngle == 60) {
						lookSensitivity = lookSensitivityDefault * .33f;
						racioZoom = 1;
						defaultCameraAngle = 15;
						currentTrgtCamAngle = defaultCameraAngle;
						
						GetComponentInChildren<Gun>().aiming = true;
						racioZoom = Mathf.SmoothDamp(racioZoom, -2, ref racioZoomv, rZoomSpeed);
						
						
						if(UIManager.g_scope != null && (UIManager.g_scope.activeSelf == false))
							{
								UIManager.g_scope.SetActive(true);
							}

					}

					else if (Input.GetMouseButtonDown (1) && defaultCameraAngle == 15) {
						if(UIManager.g_scope != null && (UIManager.g_scope.activeSelf == true))
							{
								UIManager.g_scope.SetActive(false);
							}
						lookSensitivity = lookSensitivityDefault;
						racioZoom = 1;
						defaultCameraAngle = 60;
						currentTrgtCamAngle = defaultCameraAngle;
						GetComponentInChildren<Gun>().aiming = false;
						racioZoom = Mathf.SmoothDamp(racioZoom, -2, ref racioZoomv, rZoomSpeed);
					}
					break;
				}
			}

		else if (!player.isAlive) {
			switch (currentWeapon) {
				case weaponType.Rifle:
					lookSensitivity = lookSensitivityDefault;
					defaultCameraAngle = 60;
					racioZoom = Mathf.SmoothDamp(racioZoom, -2, ref racioZoomv, rZoomSpeed);
					GetComponentInChildren<Gun>().aiming = false;
					break;
				case weaponType.Shootgun:
					lookSensitivity = lookSensitivityDefault;
					defaultCameraAngle = 60;
					racioZoom = Mathf.SmoothDamp(racioZoom, -2, ref racioZoomv, rZoomSpeed);
					GetComponentInChildren<Gun>().aiming = false;
					break;
				case weaponType.SniperRifle: 
					if(UIManager.g_scope != null && (UIManager.g_scope.activeSelf == true))
							{
								UIManager.g_scope.SetActive(false);
							}
						lookSensitivity = lookSensitivityDefault;
						racioZoom = 1;
						defaultCameraAngle = 60;
						currentTrgtCamAngle = defaultCameraAngle;
						GetComponentInChildren<Gun>().aiming = false;
						racioZoom = Mathf.SmoothDamp(racioZoom, -2, ref racioZoomv, rZoomSpeed);
						
					break;
				}
		}

		if (!aimLock) {
			// Yaw accumulates without wrapping, and pitch is clamped so the view cannot pass
			// straight up or down. While aimLock is set, recoil still moves the angles.
			yRotation += Input.GetAxis ("Mouse X") * (lookSensitivity);
			xRotation -= Input.GetAxis ("Mouse Y") * (lookSensitivity);
			xRotation = Mathf.Clamp(xRotation, -90f, 90f);
		}

		


		currentxRotation = xRotation;
		currentyRotation = yRotation;

		
		// Euler x is pitch, so a negative xRotation looks up; recoil subtracts from it to kick the
		// view upward.
		transform.rotation = Quaternion.Euler (currentxRotation, currentyRotation, 0);


		if (player != null && player.isAlive) {
			// The camera follows only while the player is alive, so it stays in place after death.
			transform.position = new Vector3 (player.transform.position.x, player.transform.position.y + heightOffSet, player.transform.position.z);
		}

		//RECOIL//
		


		if (!recoiling) {
			// The kick raises pitch at 30 degrees per second until it has climbed by the recoil
			// amount or reaches -90; a recoil of 2 takes about 0.067 s.
			xRotation -= (Time.deltaTime * 30 );
			xRotationPlace -= ( Time.deltaTime * 30 );

			if (xRotationPlace <= xRotationUp || xRotation <= -90f) {
				recoiling = true;
			}
		}
			




		// Recovery lowers pitch by the pending amount: 3 degrees per second while fire is held, 15
		// otherwise. That makes 2 pending degrees take about 0.13 s with the button up.
		if (xRotationPlaceHolder > 0 && recoiling ) {
			if( Input.GetMouseButton(0)) {
				xRotation += (Time.deltaTime * 3);
				xRotationPlaceHolder -= ( Time.deltaTime * 3 );
			}
			else {
				xRotation += Time.deltaTime * 15;
				xRotationPlaceHolder -= Time.deltaTime * 15;
			}
		}
		
		//ZOOM
		
		if(GetComponent<Camera>().fieldOfView != defaultCameraAngle) {
			// Covers a quarter of the remaining gap each frame, so 60 toward 30 gives 52.5 on the
			// first frame. This also pulls back the field-of-view punch that Recoil sets.
			GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, defaultCameraAngle,.25f);
		}



	}

		


	public void message() {
	}

	/// <summary>
	/// Restores an unzoomed state and the sensitivity the slider set.
	/// </summary>
	public void ResetMouseZoom()
	{
		// The field of view snaps to 60 instead of easing. currentTrgtCamAngle copies
		// defaultCameraAngle before that is reset to 60, so it keeps the target in place before
		// the call.
		aimLock = false;
		GetComponent<Camera>().fieldOfView = 60;


		if(FindObjectOfType<Ui>().g_scope != null && (FindObjectOfType<Ui>().g_scope.activeSelf == true))
			{
				FindObjectOfType<Ui>().g_scope.SetActive(false);
			}
		lookSensitivity = lookSensitivityDefault;
		racioZoom = 1;
		currentTrgtCamAngle = defaultCameraAngle;
		GetComponentInChildren<Gun>().aiming = false;
		defaultCameraAngle = 60;
		racioZoom = Mathf.SmoothDamp(racioZoom, -2, ref racioZoomv, rZoomSpeed);
	}



	/// <summary>
	/// recoil is the kick in degrees and is also added to pending recovery, so quick shots stack
	/// recovery and enlarge the rifle sway.
	/// </summary>
	public void Recoil(float recoil) {
		
			xRotationPlaceHolder += recoil;

			// Sway and the field-of-view punch apply only when not aiming; the upward kick below
			// applies either way.
			if (!(GetComponentInChildren<Gun>().aiming == true)) {
				if (currentWeapon == weaponType.Rifle) {

				if (rockRight == true) {

						// The assignment inside the call sets yRotation to old + d, but Lerp
						// receives old and old + d, and its result overwrites that. The net turn
						// is a tenth of d: recoil 1 with 3 pending gives d = 4.5 and a 0.45 degree
						// turn.
						yRotation = Mathf.Lerp(yRotation, yRotation += recoil * (xRotationPlaceHolder * 1.5f), .1f);
						Invoke("message", 0.4f);
						rockRight = false;
					} 
				else if (rockRight == false) {
						yRotation = Mathf.Lerp(yRotation, yRotation += (recoil * -xRotationPlaceHolder * 1.5f), .1f);
						Invoke("message", 0.4f);
						rockRight = true;
					}
					GetComponent<Camera> ().fieldOfView = 61;
				}
				else if (currentWeapon == weaponType.SniperRifle) {

					// Integer Range excludes its upper bound, so i is 0 or 1 and each side has
					// even odds.
					int i = UnityEngine.Random.Range (0, 2);
					if (i == 0) {
						yRotation += recoil * 2;
						rockRight = false;
					} else if (i == 1) {
						yRotation += (recoil * 2) * -1;
						rockRight = true;
					}
					GetComponent<Camera> ().fieldOfView = 80;
				} 
				else if (currentWeapon == weaponType.Shootgun) {
					int i = UnityEngine.Random.Range (0, 2);
					if (i == 0) {
						yRotation += recoil * .9f;
						rockRight = false;
					} else if (i == 1) {
						yRotation += (recoil * .9f) * -1;
						rockRight = true;
					}
				GetComponent<Camera> ().fieldOfView = 70;
				}
			}

			recoil *= -1;

			// Negating recoil puts the stop pitch above the current one; clearing recoiling starts
			// the kick on the next Update.
			xRotationUp = recoil + xRotation;
			xRotationPlace = xRotation;
			recoiling = false;
	}

    public void RecoilReset() {
		
	}

	public void ResetForRespawn(){
		if (PhotonNetwork.player.Team == true){
			currentyRotation = 180;
		}
		else if (PhotonNetwork.player.Team == false){
			currentyRotation = 0;
		}
		yRotation = currentyRotation;
		xRotation = 0;
		currentxRotation = 0;
		yRotationVe = 0;
		xRotationVe = 0;
	}

	/// <summary>
	/// For each unlocked capture point under cpManager, this sends the marker three values: the dot
	/// products of the direction to the point with this object's right and forward axes and the
	/// main camera's up axis. Each lies in -1 to 1, so a point straight ahead gives about 0, 1, 0.
	/// Every unlocked point updates the same marker in turn.
	/// </summary>
	public void calculateActiveBase(){
		Object[] cP = cpManager.GetComponentsInChildren(typeof(CapturePoint));
        foreach(CapturePoint cp in cP){ 
            if(cp.GetComponent<CapturePoint>().isLocked == false) {
				Vector3 inFront = transform.right;
				Vector3 targetDir = (cp.transform.position - Camera.main.transform.position).normalized;
				
				
				float dotProduct = Vector3.Dot(inFront, targetDir);
				
				float dot2 = Vector3.Dot(transform.forward, targetDir);
				float dot3 = Vector3.Dot(Camera.main.transform.up, targetDir);
			
			
				UIManager.GetComponentInChildren<GameView>().BaseMarquer.GetComponent<baseMarquer>().UpdatePosition(dotProduct, dot2, dot3);
			
		
			}
		}
	}

	void OnEnable(){
		// CameraTransfer's pause flag follows this component's enabled state.
		GetComponent<CameraTransfer>().isPaused = false;
	}

	void OnDisable(){
		GetComponent<CameraTransfer>().isPaused = true;
	}
		
	
}
