using UnityEngine;

/// <summary>
/// Damages enemies of currrentTeam inside the trigger once per elapsed whole second.
/// </summary>
public class BaseDamageSphere : MonoBehaviour {
    public int timer;
    public Team currrentTeam;
    public float damagePerSecond;
    float x = 0;
    int xTransformed;
    System.Collections.Generic.List<Rigidbody> hitThisSecond = new System.Collections.Generic.List<Rigidbody>();

	// Use this for initialization
	void Start () {
        damagePerSecond = GetComponentInParent<BaseScript>().damagePerSecond;
	}
	
	// Update is called once per frame
	void Update () {
		x += Time.deltaTime;
	}
    void OnTriggerStay(Collider col)
    {
        bool redTeam;
        if (currrentTeam == Team.Red)
        {
            redTeam = true;
        }
        else
        {
            redTeam = false;
        }
        // x counts the seconds, once a frame in Update.
        xTransformed = (int)x;
        // Each whole second reached starts a new round, e.g. x = 3.2 with timer 3 starts one and
        // raises timer to 4; in a round each body inside is hit once, whatever its colliders.
        if (timer <= xTransformed)
        {
            timer = xTransformed + 1;
            hitThisSecond.Clear();
        }
        if (!hitThisSecond.Contains(col.attachedRigidbody))
        {
            hitThisSecond.Add(col.attachedRigidbody);
            // Checks, in order, players, then BaseEnemyAI, then SecondEnemyAI; only enabled
            // players of the other team are hit.
            if (col.attachedRigidbody && col.GetComponentInParent<PlayerController>() != null && col.GetComponentInParent<PlayerController>().enabled && this.currrentTeam != col.GetComponentInParent<PlayerController>().curTeam)
            {
                PlayerController player = col.GetComponentInParent<PlayerController>();
                Debug.Log("damaged");
                player.GetComponent<PhotonView>().RPC("damaged", PhotonTargets.All, damagePerSecond, redTeam, false, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            }
            else if (col.attachedRigidbody && col.GetComponent<BaseEnemyAI>() != null && this.currrentTeam != col.GetComponent<BaseEnemyAI>().currentTeam)
            {
                BaseEnemyAI enemy = col.GetComponent<BaseEnemyAI>();

                enemy.GetComponent<PhotonView>().RPC("damaged", PhotonTargets.All, damagePerSecond, redTeam, false, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            }
            else if (col.attachedRigidbody && col.GetComponentInParent<SecondEnemyAI>() != null && this.currrentTeam != col.GetComponentInParent<SecondEnemyAI>().currentTeam)
            {
                SecondEnemyAI enemy = col.GetComponentInParent<SecondEnemyAI>();

                enemy.GetComponentInParent<PhotonView>().RPC("damaged", PhotonTargets.All, damagePerSecond, redTeam, false, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            }
        }

    }
}
