/*
 * Runs a support unit that walks to the other team's base and converts enemy units it passes to
 * its own team. SetTeam picks the base and starts the walk. Update keeps f_distanceToBase current,
 * and the walk polls it until the unit is closer than 9 units. Then the attack loop tries a
 * raycast shot at the base every four seconds. SetState stops all coroutines before starting one,
 * and Update stops them once either team's health is gone or the unit's health is exactly zero.
 * Shots also need b_AiAlive to be true.
 */
using System.Collections;
using UnityEngine;

public class ThirdAI : MonoBehaviour
{
    public enum State
    {
        MovingToBase,
        AttackingBase
    }

    internal State currentState;
    internal NavMeshAgent agent;
    internal PhotonView myPhotonView;
    internal Team currentTeam;
    internal HealthSystem AIhealth;
    internal GameObject AIToControl;

    public BaseScript currentBase;
    internal Vector3 v_initialPoint;

    /// <summary>
    /// Radius of the sphere GatherAI searches for units to convert.
    /// </summary>
    public float f_detectionRange;
    public float f_distanceToBase;


    public float f_timeToShot; // Minimum time between enemy shots

    internal Color currentcolor;
    /// <summary>
    /// Starts false and no script sets it true, so AttackBase does nothing unless the prefab sets
    /// it.
    /// </summary>
    public bool b_AiAlive = false;
    public int damageToBase = 40;
    public bool redTeam = true;

    void Awake()
    {
        myPhotonView = GetComponent<PhotonView>();
        agent = GetComponent<NavMeshAgent>();
        AIhealth = GetComponent<HealthSystem>();

    }

    void Start()
    {

    }
    /// <summary>
    /// Runs on every client; the int is cast back to Team.
    /// </summary>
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

                BaseScript[] basesForRed = FindObjectsOfType<BaseScript>();

                foreach (BaseScript u in basesForRed)
                {

                    // The last base of the other team found becomes the target. With none,
                    // currentBase keeps its earlier value, and the walk started below reads it.
                    if (u.currrentTeam == Team.Blue)
                    {
                        currentBase = u;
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
                        Debug.Log("Working");
                    }
                    else
                    {
                        Debug.Log("NotWorking");
                    }
                }

                break;
        }
        v_initialPoint = transform.position;
        AIhealth = GetComponent<HealthSystem>();

        // Every team change restarts the unit from the moving state.
        SetState(State.MovingToBase);
    }

    void Update()
    {
        // Refreshed every frame so the walk coroutine can read it without measuring itself.
        if (currentBase != null)
        {
            f_distanceToBase = Vector3.Distance(transform.position, currentBase.transform.position);
        }

        if (GameManager.instance.redHealth <= 0)
        {
            StopAllCoroutines();
        }
        else if (GameManager.instance.blueHealth <= 0)
        {
            StopAllCoroutines();
        }

        // Only exactly zero counts here; b_AiAlive false stops AttackBase from firing.
        if (AIhealth.currentHealthValue == 0)
        {
            b_AiAlive = false;
            StopAllCoroutines();
        }
    }

    void SetState(State newState)

    {
        StopAllCoroutines();
        // Logs the transition, for example MovingToBase to AttackingBase.
        Debug.Log(currentState + " to " + newState);
        currentState = newState;

        switch (newState)

        {

            case State.MovingToBase:
                StartCoroutine(OnMovingToBase());
                break;
            case State.AttackingBase:
                StartCoroutine(OnAttackingBase());
                break;
        }
    }

    IEnumerator OnMovingToBase()
    {
        agent.ResetPath();
        agent.SetDestination(currentBase.transform.position);

        // f_distanceToBase is refreshed by Update, so wait for it to measure the distance to this
        // base; at 9 units or closer the unit switches to attacking.
        yield return null;
        // Example: at 9.0 units the loop keeps gathering; at 8.9 it switches to attacking.
        while (f_distanceToBase >= (9))
        {
            // Rivals in range are converted on every frame of the walk.
            GatherAI();
            yield return null;
        }
        SetState(State.AttackingBase);
    }

    IEnumerator OnAttackingBase()
    {
        // Keeps trying every four seconds while the base health is zero or more. It ends only when
        // the health drops below zero or when Update or a state change stops it.
        while (currentBase.baseHealth >= 0)
        {
            AttackBase();
            yield return new WaitForSeconds(4);
        }
    }


    private void GatherAI()
    {
        Collider[] collG = Physics.OverlapSphere(transform.position, f_detectionRange);

        foreach (Collider col in collG)
        {
            // The first branch needs a BaseEnemyAI on another team; otherwise the SecondEnemyAI
            // test runs.
            if (col.GetComponent<BaseEnemyAI>() != null && col.GetComponent<BaseEnemyAI>().currentTeam != currentTeam)
            {
                // Converts the unit to this team (target base and colour) on every client and
                // restarts its walk.
                col.GetComponent<BaseEnemyAI>().myPhotonView.RPC("SetTeam", PhotonTargets.All, (int)currentTeam);
                col.GetComponent<BaseEnemyAI>().SetState(BaseEnemyAI.state.MovingToEnemyBase);
            }
            else if (col.GetComponent<SecondEnemyAI>() != null && col.GetComponent<SecondEnemyAI>().currentTeam != currentTeam)
            {
                // Through the unit's view, so a heavy's own ThirdAI changes team with it.
                col.GetComponent<SecondEnemyAI>().myPhotonView.RPC("SetTeam", PhotonTargets.All, (int)currentTeam);
            }
        }
    }

    private void AttackBase()
    {
        if (b_AiAlive)
        {
            // While attacking, the agent stops 8 units short of its destination.
            agent.stoppingDistance = (8);

            RaycastHit hit;

            Vector3 direction = (currentBase.transform.position - transform.position).normalized;

            // The ray reaches 52 units and counts only when the first collider hit belongs to the
            // base's own object; anything in between blocks the shot.
            if (Physics.Raycast(transform.position, direction, out hit, 52))
            {
                Debug.DrawLine(transform.position, hit.point, Color.red, 0.5f);

                if (hit.collider.gameObject == currentBase.gameObject)
                {
                    // A roll below 0.8 is a miss, so about one attempt in five damages the base.
                    // With the four-second wait, that is roughly one hit every 20 seconds.
                    var ran = UnityEngine.Random.Range(0f, 1f);
                    var ranSetAccuracy = 0.8f;
                    if (ran < ranSetAccuracy)
                    {
                        f_timeToShot = 0;
                    }
                    else
                    {
                        Debug.Log("Shooting at base");
                        // Damage goes to all clients with damageToBase and the unit's side.
                        hit.collider.GetComponent<BaseScript>().myPhotonView.RPC("EnemyDamage", PhotonTargets.All, damageToBase, redTeam);
                        f_timeToShot = 0;
                    }
                }
            }
        }
    }
}
