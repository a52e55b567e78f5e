using UnityEngine;

/// <summary>
/// Spawns an allied bot formation for whichever team takes the capture point this sits on.
/// </summary>
public class SpawnerTimeBased : AudioMaster
{
    public float xOffset = 2, zOffset = 2;
    public bool b_inBox = false;
    public GameObject enemyToSpawn;
    private CapturePoint myCapturePoint;
    private PlayerController player;
    public float timerToSpawn;
    internal float timer;
    private GameObject bot;
    public bool isSpawing;
    public GameObject[] prefabsFormations;
    internal Object[] AIinPrefab;
    internal Color redTeamSecondAi = Color.red;
    internal Color blueTeamSecondAi = Color.blue;
    CapturePoint cap;
    CapturePointManager capManager;

    void Start()
    {
        timer = timerToSpawn;
        cap = GetComponent<CapturePoint>();
        capManager = GetComponentInParent<CapturePointManager>();

    }
    /// <summary>
    /// Each branch resets the manager timer after choosing a new point, so this runs once per timer
    /// cycle rather than every frame.
    /// </summary>
    void Update()
    {
        if (!cap.isLocked)
        {
            // From a captured point a new point is picked only once the manager timer has run out.
            if (!capManager.b_pointNeutral)
            {
                //if point is captured then if player still inside the point set the new spawner to player's team
                if (isSpawing && capManager.timer <= 0)
                {
                    SetSpawn();
                    capManager.selectNewCapturePoint(cap.pointState);
                    capManager.timer = capManager.timerTime;
                }
                //if point is captured then if player is not inside the point skip setting the team
                else if (!isSpawing && capManager.timer <= 0)
                {
                    capManager.selectNewCapturePoint(cap.pointState);
                    capManager.timer = capManager.timerTime;
                }
            }
            else
            {
                //if the point in neutral then if player is inside the point set the new spawner to player's team
                if (isSpawing)
                {
                    SetSpawn();
                    capManager.selectNewCapturePoint(cap.pointState);
                    capManager.timer = capManager.timerTime;
                    // Clearing the neutral flag means the next capture goes through the timed
                    // branch above.
                    capManager.b_pointNeutral = false;
                }
                //if the point in neutral then if player is not inside the point skip setting the team
                else if (!isSpawing)
                {
                    capManager.selectNewCapturePoint(cap.pointState);
                    capManager.timer = capManager.timerTime;
                }
            }
        }
    }
    
    public void SetSpawn()
    {
        // Only the master client spawns, so each capture gives one formation instead of one per
        // client.
        if (PhotonNetwork.player.isMasterClient)
        {
            SpawnFormation((int)GetComponentInParent<CapturePoint>().pointState);
        }
    }

    /// <summary>
    /// myTeam is the capture point's pointState cast to int and is passed straight on to each bot's
    /// SetTeam.
    /// </summary>
    public void SpawnFormation(int myTeam)
    {
        int CapCounter = 0;
        CapCounter += GetComponentInParent<CapturePointManager>().numOfTimesCaptured;
        // The capture count picks the formation prefab, so only entries 0 and 1 of
        // prefabsFormations are used; hitting 2 wraps back to the first.
        if (CapCounter >= 2)
        {
            CapCounter = 0;
            GetComponentInParent<CapturePointManager>().numOfTimesCaptured = 0;
        }
        bot = PhotonNetwork.Instantiate(prefabsFormations[CapCounter].name, this.transform.position, this.gameObject.transform.rotation, 0);
        AIinPrefab = bot.GetComponentsInChildren<SecondEnemyAI>();
        foreach (SecondEnemyAI botList in AIinPrefab)
        {
            // Sent to all clients so each copy of the bot gets the same team.
            botList.myPhotonView.RPC("SetTeam", PhotonTargets.All, new object[] { myTeam });
        }
    }
}
