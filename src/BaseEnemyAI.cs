/*
 * Drives a networked melee unit through two coroutine states. The SetTeam RPC colours the unit,
 * picks the other team's base and starts the walk there. The walking loop polls for a rival
 * player, the chasing loop follows and detonates on it, and each loop ends by calling SetState for
 * the other state. SetState stops every coroutine before starting the next, so only one state loop
 * runs at a time. Update runs beside them: near the base it queues AttackBase, and it halts the
 * coroutines once either team's health or the unit's own health is gone. The kamikaze flag is
 * shared by both detonation paths, so at most one of them fires.
 */
using System.Collections;
using UnityEngine;

public class BaseEnemyAI : MonoBehaviour
{
    public enum state { MovingToEnemyBase, Chasing }

    /// <summary>
    /// Not fetched in Awake; every state and stun step steers the unit through it.
    /// </summary>
    public NavMeshAgent agent;
    /// <summary>
    /// The last PlayerController examined by FindEnemies, which is also the rival once
    /// currtentEnemy is set; OnChasing reads its isAlive and position.
    /// </summary>
    public PlayerController tPlayer;
    public PlayerController currtentEnemy;
    public PlayerController explosionTarget;
    internal BaseScript targetBase;
    public BaseScript currentBase;
    public Team currentTeam;
    private HealthSystem AIhealth;
    internal Color currentcolor;
    private Vector3 position;
    /// <summary>
    /// Recorded when the team is assigned; OnChasing sends the agent here when the rival is beyond
    /// detection range.
    /// </summary>
    private Vector3 v_initialPoint;
    public Vector3 v_currentTarget;
    public float f_dToEnemy;
    /// <summary>
    /// Radius used both to find rivals and to decide whether to keep chasing them.
    /// </summary>
    public float f_detectionDistance;
    public float jumpDistance;
    public float dToEnemy;
    public float f_distanceToEBase;
    /// <summary>
    /// Set by whichever detonation happens first, base or player, and never cleared here, so each
    /// unit detonates at most once.
    /// </summary>
    private bool kamikaze;
    internal state currentState;

    public PhotonView myPhotonView;
    public bool canDamagePlayer = true;
    public float damageValue = 40;

    /// <summary>
    /// Cleared on detonation; the chase loop skips its body afterwards.
    /// </summary>
    private bool b_AiAlive = true;

    /// <summary>
    /// Radius of the sphere searched for players to blast once a rival is closer than 5 units.
    /// </summary>
    public float f_ExplocionD = 4;
    public float f_jumpHeight = 1;
    public int damageToBase = 40;
    public bool redTeam = true;
    public bool notSetDestination = true;
    // Use this for initialization
    void Awake()
    {
        myPhotonView = GetComponent<PhotonView>();
        AIhealth = GetComponent<HealthSystem>();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.redHealth <= 0)
        {
            // This repeats every frame once either team's health is gone, so any state loop
            // started later is stopped on the next frame.
            StopAllCoroutines();
        }
        else if (GameManager.instance.blueHealth <= 0)
        {
            StopAllCoroutines();
        }
        // currentBase is first set by SetTeam; until that RPC has arrived there is no base to go to.
        if (currentBase != null)
        {
            f_distanceToEBase = Vector3.Distance(transform.position, currentBase.transform.position);
            // Example: at 4.8 units from the base transform, with kamikaze unset, AttackBase runs
            // one second later.
            if (f_distanceToEBase <= 5 && !kamikaze)
            {
                // Queued once: the unit attacks the base a second later and dies.
                kamikaze = true;
                Invoke("AttackBase", 1);
            }
        }
        // The unit's own death only halts its coroutines here; nothing in this class removes the
        // object.
        if (AIhealth.currentHealthValue <= 0)
        {
            StopAllCoroutines();
        }
    }


    [RPC]
    public void SetTeam(int team)
    {
        currentTeam = (Team)team;
        redTeam = currentTeam == Team.Red;
        Debug.Log(team.ToString());
        SetTeam();
    }

    private void SetTeam()
    {
        switch (currentTeam)
        {
            case Team.Red:
                GetComponentInChildren<Renderer>().material.color = Color.red;
                currentcolor = Color.red;

                // Every base of the other team matches, so with several bases the last one found
                // becomes the target, and each match restarts the walk through SetState.
                BaseScript[] basesForRed = FindObjectsOfType<BaseScript>();

                foreach (BaseScript u in basesForRed)
                {

                    if (u.currrentTeam == Team.Blue)
                    {
                        currentBase = u;
                        SetState(state.MovingToEnemyBase);
                        Debug.Log("Working");
                    }
                    else
                    {
                        Debug.Log("NotWorking");
                    }
                }

                break;

            case Team.Blue:
                GetComponentInChildren<Renderer>().material.color = Color.blue;
                currentcolor = Color.blue;

                BaseScript[] basesForBlue = FindObjectsOfType<BaseScript>();

                foreach (BaseScript u in basesForBlue)
                {

                    if (u.currrentTeam == Team.Red)
                    {
                        currentBase = u;
                        SetState(state.MovingToEnemyBase);
                        Debug.Log("Working");
                    }
                    else
                    {
                        Debug.Log("NotWorking");
                    }
                }

                break;
        }
        // Taken after the base is chosen. A later team change, such as one sent by ThirdAI, resets
        // it to wherever the unit stands then.
        v_initialPoint = transform.position;
        AIhealth = GetComponent<HealthSystem>();

        // Float Random.Range includes both ends, so jumpDistance falls in 5 to 8 and f_jumpHeight
        // in 10 to 50. Both are redrawn on every team change.
        jumpDistance = UnityEngine.Random.Range(5f, 8f);
        f_jumpHeight = UnityEngine.Random.Range(10f, 50f);
    }

    public void SetState(state newState)
    {
        // Stops whichever state loop is running, including the calling coroutine when a loop
        // switches state, before the new one starts.
        StopAllCoroutines();
        currentState = newState;

        switch (newState)
        {
            case state.MovingToEnemyBase:
                StartCoroutine(OnMovingToEBase());
                break;
            case state.Chasing:
                StartCoroutine(OnChasing());
                break;
        }
    }

    IEnumerator OnMovingToEBase()
    {
        // The destination is set once; the agent follows that path while the loop below only looks
        // for rivals.
        agent.SetDestination(currentBase.transform.position);

        tPlayer = null;
        currtentEnemy = null;

        // Polls once per frame until a rival PlayerController comes within range.
        while (currtentEnemy == null)
        {
            FindEnemies();
            yield return null;
        }
        SetState(state.Chasing);
        yield return null;
    }

    IEnumerator OnChasing()
    {
        // Clears the walk to the base, so the agent only moves where the chase branches send it.
        agent.ResetPath();
        // Ends when the rival is gone or dead, and goes back to base.
        while (currtentEnemy != null && tPlayer.isAlive)
        {
            if (b_AiAlive && currtentEnemy != null)
            {
                dToEnemy = Vector3.Distance(transform.position, tPlayer.transform.position);

                if (dToEnemy > f_detectionDistance && b_AiAlive)
                {
                    // Out of range, the new path is cleared at once and the unit holds its
                    // position. At exactly f_detectionDistance, neither branch runs for that
                    // frame.
                    agent.SetDestination(v_initialPoint);
                    agent.ResetPath();
                }
                else if (dToEnemy < f_detectionDistance && b_AiAlive)
                {
                    agent.ResetPath();
                    agent.SetDestination(tPlayer.transform.position);
                    // Speed grows on every frame of the chase. At 60 frames per second each frame
                    // adds about 0.033, roughly 2 per second, until a stun sets it back to 2.
                    agent.speed = agent.speed += Time.deltaTime * 2;
                    transform.LookAt(currtentEnemy.transform.position);

                    // The blast sphere has radius f_ExplocionD. With the default 4, a rival at 4.5
                    // units passes this check but is not found below. Only players with a
                    // rigidbody on another team are hit.
                    if (dToEnemy < 5 && !kamikaze)
                    {
                        position = transform.position;
                        Collider[] collG = Physics.OverlapSphere(position, f_ExplocionD);

                        foreach (Collider col in collG)
                        {
                            explosionTarget = col.GetComponent<PlayerController>();
                            if (explosionTarget != null && explosionTarget.rBody)
                            {
                                if (currentTeam != explosionTarget.curTeam)
                                {
                                    kamikaze = true;
                                    Debug.DrawRay(transform.position, explosionTarget.transform.position - transform.position, Color.red, 5);
                                    // Pushes the target with force 200 from this unit's position,
                                    // with radius 10 and an upward modifier of 20.
                                    explosionTarget.rBody.AddExplosionForce(200, transform.position, 10, 20);
                                    // Damage is applied on every client through the target's
                                    // damaged RPC, with damageValue and canDamagePlayer.
                                    explosionTarget.GetComponent<PhotonView>().RPC("damaged", PhotonTargets.All, damageValue, canDamagePlayer);
                                    // Zero health and b_AiAlive false mark the unit as spent;
                                    // Update then keeps its coroutines stopped.
                                    AIhealth.currentHealthValue = 0;
                                    b_AiAlive = false;
                                    StopAllCoroutines();
                                    yield return null;
                                }
                            }
                        }
                    }
                }
            }

            yield return null;
        }
        // Reached once the rival is gone or dead; the walk restarts and FindEnemies searches
        // afresh.
        SetState(state.MovingToEnemyBase);
    }

    public void AttackBase()
    {
        // Each BaseScript collider within 8 units is damaged directly on this client with
        // damageToBase and redTeam. If none is found, nothing is damaged, and since kamikaze stays
        // set, Update never queues another try.
        Collider[] collG = Physics.OverlapSphere(transform.position, 8);

        foreach (Collider col in collG)
        {
            targetBase = col.GetComponent<BaseScript>();
            kamikaze = true;
            if (targetBase != null)
            {
                Debug.Log(targetBase.name);
                Debug.DrawRay(transform.position, targetBase.transform.position - transform.position, Color.red, 5);
                targetBase.GetComponent<BaseScript>().EnemyDamage(damageToBase, redTeam);
                AIhealth.currentHealthValue = 0;
                b_AiAlive = false;
                StopAllCoroutines();
            }
        }
    }
    /// <summary>
    /// Takes the first rival in collider order within f_detectionDistance; currtentEnemy keeps its
    /// value when none is found.
    /// </summary>
    public void FindEnemies()
    {
        Collider[] collG = Physics.OverlapSphere(transform.position, f_detectionDistance);

        foreach (Collider col in collG)
        {
            tPlayer = col.GetComponent<PlayerController>();

            if (tPlayer != null)
            {
                if (tPlayer.curTeam != currentTeam)
                {
                    currtentEnemy = tPlayer;
                    break;
                }
            }
        }
    }

    [RPC]
    public void stunHit()
    {
        agent.speed = 0.2f;
        gameObject.GetComponentInChildren<Renderer>().material.color = Color.cyan;

        // After three seconds StunEffect restores the speed and colour; each hit queues its own
        // restore.
        Invoke("StunEffect", 3);
    }

    void StunEffect()
    {
        // Speed returns to 2, not to the value from before the stun, and the walk restart drops
        // any chase in progress.
        agent.speed = 2;
        SetState(state.MovingToEnemyBase);
        // Back to the unit's team colour.
        gameObject.GetComponentInChildren<Renderer>().material.color = currentcolor;
    }
}
