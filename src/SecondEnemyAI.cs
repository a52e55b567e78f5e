/*
 * Controls a ranged enemy whose movement and decisions run only on the master client. Awake strips
 * the Rigidbody and NavMeshAgent on other clients, and Update, the walk, the base attack and stuns
 * all check isMasterClient. The int SetTeam RPC recolours the unit, sets its layers, picks the
 * other team's base and starts the walk. Within 10 units of that base it queues ShootAtBase, which
 * damages the base on all clients and zeroes the unit's own health. OnEnable and OnDisable save
 * and restore its local position, and PoolObject clears AIshot, so the pool can reuse the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;



public class SecondEnemyAI : MonoBehaviour
{

	/// <summary>
	/// SetState starts a coroutine only for MovingToEnemyBase; the other values are just stored.
	/// </summary>
	public enum state
	{
		MovingToEnemyBase,
		Chasing,
		TakingCover
	}

	public NavMeshAgent agent;
	public PlayerController tPlayer;
	public PlayerController currtentEnemy;
	public CoverScritp targetCover;
	public CoverScritp currentcover;

	public GameObject bulletSpawn;
	public Gun gun;

	public SecondEnemyAI go_Allie_forEnemy;

	public CapturePoint cPTeam;
	public BaseScript currentBase;
	public Team currentTeam;
	public HealthSystem AIhealth;

	public GameObject enemyToSend;
	public int i_damageBeforeCover;

	public float f_dToEnemy;
	public float f_detectionDistance;
	public float f_barrierDetection;
	public float f_timer;
	public float f_sizeofCollider;
	public float f_distanceToEBase;

	public bool b_isNotified = false;
	public bool foundCover = false;
	public bool b_searchForBarrierSecond = false;

	private Vector3 position;
	public Vector3 coverPos;
	public Vector3 dir;
	public Vector3 v_currentTarget;
	public RaycastHit hitThePlayer;

	public PhotonView myPhotonView;

	internal state currentState;
	internal Color currentColor;

	//Cosmetics
	public Material redBaseColor;
	public Material redShieldColor;
	public Material blueBaseColor;
	public Material blueShieldColor;
	public bool redTeam = true;
	public float f_ExplocionD = 4;
	public float f_lookBuffer = 5;
	public float f_timeToShot = 1; // Minimum time between enemy shots
	public float f_enemyShotAccuracy = 0.8f; //Value from 0 to 1(poorest to Sharpest)
	public float f_reportEnemyDistance = 50;
	internal bool b_AiAlive = true;
	public bool canDamagePlayer = true;
	public float damageValue = 10;
	public int damageToBase = 20;

	// Status effects
	internal Material[] mat;
	public bool isNormalEnemyType = true;
	private GameObject stunArtObject;
	private bool stunned = false;

	public GameObject targetImage;
	public GameObject targetImageCanvas;

	/// <summary>
	/// AIshot lets ShootAtBase be queued once per life and is reset by PoolObject.OnEnable;
	/// aiLastpos is the local position that OnDisable puts back.
	/// </summary>
	[Header("optmization")]
	internal bool AIshot = false;
	internal Vector3 aiLastpos;
	// Use this for initialization
	void Awake()
	{
		//Optimization
		mat = GetComponentInChildren<MeshRenderer>().materials;

		aiLastpos = transform.localPosition;
		myPhotonView = GetComponent<PhotonView>();
		// On other clients physics and navigation are removed, and every use of agent in this
		// class sits behind an isMasterClient check.
		if (!PhotonNetwork.isMasterClient)
		{
			Destroy(gameObject.GetComponent<Rigidbody>());
			Destroy(gameObject.GetComponent<NavMeshAgent>());
		}
	}

	void FixedUpdate()
	{

	}

	void Start()
	{
		AIhealth = GetComponent<HealthSystem>();

		// Any Gun in the scene, found by type.
		gun = FindObjectOfType<Gun>();
	}


	/// <summary>
	/// Full team setup; the overload taking Team further down only stores the team.
	/// </summary>
	[RPC]
	public void SetTeam(int team)
	{
		currentTeam = (Team)team;
		redTeam = currentTeam == Team.Red;
		SetTeam();
	}

	private void SetTeam()
	{
		switch (currentTeam)
		{
			case Team.Red:
				targetImage.GetComponent<Image>().color = new Color(1, 0.5f, 0, 1);
				Transform[] p_childrenPl = GetComponentsInChildren<Transform>();
				foreach (Transform p_t in p_childrenPl)
				{
					// Every active transform under the unit, the unit itself included, goes to
					// layer 13, or 14 for blue.
					p_t.gameObject.layer = 13;
				}
				//Optimization assign materials base on enemy type
				if (isNormalEnemyType)
				{
					// Normal units take the shield material in slot 0 and the base material in
					// slot 1; other types swap them. The array fetched in Awake is a copy, so it
					// only takes effect when assigned back below.
					mat[0] = redShieldColor;
					mat[1] = redBaseColor;
				}
				else
				{
					mat[1] = redShieldColor;
					mat[0] = redBaseColor;
				}
				GetComponentsInChildren<MeshRenderer>(true)[0].materials = mat;

				currentColor = Color.red;

				BaseScript[] basesForRed = FindObjectsOfType<BaseScript>();

				foreach (BaseScript u in basesForRed)
				{

					// With several bases of the other team the last one found wins; with none,
					// currentBase keeps its earlier value.
					if (u.currrentTeam == Team.Blue)
					{
						currentBase = u;
					}
					else
					{

					}
				}

				break;

			case Team.Blue:
				targetImage.GetComponent<Image>().color = new Color(0, 0.32f, 0.69f, 1);

				Transform[] p_childrenPb = GetComponentsInChildren<Transform>();
				foreach (Transform p_t in p_childrenPb)
				{
					p_t.gameObject.layer = 14;
				}
				//Optimization assign materials base on enemy type
				if (isNormalEnemyType)
				{
					mat[0] = blueShieldColor;
					mat[1] = blueBaseColor;
				}
				else
				{
					mat[1] = blueShieldColor;
					mat[0] = blueBaseColor;
				}
				GetComponentsInChildren<MeshRenderer>(true)[0].materials = mat;
				currentColor = Color.blue;

				BaseScript[] basesForBlue = FindObjectsOfType<BaseScript>();

				foreach (BaseScript u in basesForBlue)
				{

					if (u.currrentTeam == Team.Red)
					{
						currentBase = u;
					}
					else
					{

					}
				}

				break;
		}

		if (targetImageCanvas != null)
		{
			targetImageCanvas.gameObject.layer = 16;
		}

		i_damageBeforeCover = 70;
		enemyToSend = gameObject;
		// Runs on every client through the RPC, but the walk it starts only acts on the master.
		SetState(state.MovingToEnemyBase);

	}

	void Update()
	{
		if (PhotonNetwork.isMasterClient)
		{
			if (GameManager.instance.redHealth <= 0)
			{
				StopAllCoroutines();
			}
			else if (GameManager.instance.blueHealth <= 0)
			{
				StopAllCoroutines();
			}

			//Enemies shoot at base when they are near.
			if (currentBase != null)
			{
				f_distanceToEBase = Vector3.Distance(transform.position, currentBase.transform.position);
				// Example: at 9 units AIshot is set and ShootAtBase runs a second later; the flag
				// stops it from being queued again on later frames.
				if (f_distanceToEBase <= 10)
				{
					if (!AIshot)
					{
						AIshot = true;
						Invoke("ShootAtBase", 1);
					}
				}
			}
			// Only exactly zero counts as dead here; b_AiAlive false makes ShootAtBase and stun
			// collisions do nothing.
			if (AIhealth.currentHealthValue == 0)
			{
				b_AiAlive = false;
				StopAllCoroutines();
			}
		}
	}

	/// <summary>
	/// Stores the team without recolouring or retargeting.
	/// </summary>
	[RPC]
	public void SetTeam(Team team)
	{
		currentTeam = team;
	}

	void SetState(state newState)
	{
		StopAllCoroutines();
		currentState = newState;

		switch (newState)
		{
			case state.MovingToEnemyBase:
				StartCoroutine(OnMovingToEBase());
				break;

		}
	}

	/// <summary>
	/// The destination is set once with a 3-unit stopping distance, and the coroutine ends after
	/// one frame, so nothing here reacts to players.
	/// </summary>
	IEnumerator OnMovingToEBase()
	{
		if (PhotonNetwork.isMasterClient)
		{
			agent.stoppingDistance = 3;
			agent.SetDestination(currentBase.transform.position);

			tPlayer = null;
			currtentEnemy = null;
			yield return null;
		}
	}

	public void ShootAtBase()
	{
		if (PhotonNetwork.isMasterClient)
		{
			// A unit that died during the one-second delay does not fire.
			if (b_AiAlive)
			{
				agent.stoppingDistance = 5;
				if (currentTeam == Team.Red)
				{
					redTeam = true;
				}
				else
				{
					redTeam = false;
				}
				// Damage goes to all clients with the unit's side. The unit then zeroes its own
				// health, which the next Update turns into b_AiAlive false.
				currentBase.GetComponent<BaseScript>().myPhotonView.RPC("EnemyDamage", PhotonTargets.All, damageToBase, redTeam);
				AIhealth.currentHealthValue = 0;
				StopAllCoroutines();
			}
		}
	}

	void OnCollisionEnter(Collision coll)
	{
		if (PhotonNetwork.isMasterClient)
		{
			if (b_AiAlive == false)
				return;

			// A collision with any object carrying Stun slows the unit for three seconds, without
			// the stunned guard or the visual that stunHit uses.
			Stun stunMec = coll.gameObject.GetComponent<Stun>();

			if (stunMec != null)
			{
				agent.speed = 0.2f;

				Invoke("StunEffect", 3);
			}
		}
	}
	[RPC]
	public void stunHit()
	{
		if (PhotonNetwork.isMasterClient)
		{
			// Hits during an active stun are ignored until StunEffect clears the flag.
			if (!stunned)
			{
				stunned = true;
				agent.speed = 0.2f;
				stunArtObject = PhotonNetwork.Instantiate("hoveringRagdollBlue", gameObject.transform.position, gameObject.transform.rotation, 0);
				Invoke("StunEffect", 3);
			}
		}
	}

	void StunEffect()
	{
		if (PhotonNetwork.isMasterClient)
		{
			// Speed returns to 2 whatever it was before the stun.
			agent.speed = 2;
			PhotonNetwork.Destroy(stunArtObject);
			stunned = false;
		}
	}
	void OnEnable()
	{
		aiLastpos = transform.localPosition;
	}
	void OnDisable()
	{
		StopAllCoroutines();
		// Stopping coroutines and restoring the saved local position means a pooled unit reappears
		// where it sat in its group when it is enabled again.
		transform.localPosition = aiLastpos;
	}
}
