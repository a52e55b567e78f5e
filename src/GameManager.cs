using UnityEngine;
using System;

/// <summary>
/// Holds team orb counts, base health, the win check and team-select state for the match.
/// </summary>
public class GameManager : AudioMaster
{
    private static GameManager _instance;
    public PhotonView myPhotonView;
    //  number of orbs of this team
    public int redteamOrbCount;
    public int blueteamOrbCount;

    public int costOfEnemy1;
    public int costOfEnemy2;

    public int baseHealth;

    //base health going down and death counts of letters

    public GameObject g_redBase;
    public GameObject g_blueBase;
    public int redHealthMax;
    public int blueHealthMax;
    public int redHealth;
    public int blueHealth;

    public int redDeathCount = 0;
    public int blueDeathCount = 0;
    public bool blueBaseLow;
    public bool redBaseLow;

    // Current Power that the player selected on the team select screen
    public Power currentPower;

    // Referance to our UI manager, which will display info on the screen
    private Ui ui;


    //  Game Manager singleton pattern
    public static GameManager instance
    {
        // Lazy lookup cached on first use. It returns null while no GameManager exists in the
        // scene.
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }

    }

    //Is our game running or in menu system
    public bool gameStarted;
    //Bools which make sure players have chosen both a team and a power before they are able to start the game
    bool pickedPower;
    public bool pickedTeam;
    //used to make sure all players are ready before the game starts
    public int numberOfPlayerWhoAreReady = 0;

    public Transform[] redStartPoints;
    public Transform[] blueStartPoints;

    // Use this for initialization
    void Start()
    {
        LoadBank();
        PlayEvent("Play_Amb");
        // Maximums are taken from the inspector values at Start and used as divisors for the
        // health display, so both must be above 0.
        redHealthMax = redHealth;
        blueHealthMax = blueHealth;

        myPhotonView = GetComponent<PhotonView>();

        //Refereance the UI manger
        ui = FindObjectOfType<Ui>();
    }

    bool nick = false;

    bool toggle = true;

    void Update()
    {
        // Holding N, I, C and K together frees the cursor and disconnects. Level 2 loads once the
        // connection reports Disconnected.
        if (Input.GetKey(KeyCode.N) && Input.GetKey(KeyCode.I) && Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.K))
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            PhotonNetwork.Disconnect();
            nick = true;
            }

        if (PhotonNetwork.connectionState == ConnectionState.Disconnected && nick == true)
        {
            Application.LoadLevel(2);
        }

        //Everytime the button is setup it's initial set to true once the button is active
        if (toggle && pickedPower && pickedTeam)
        {
            FindObjectOfType<StartButton>().GetComponent<UnityEngine.UI.Button>().interactable = true;
            toggle = false;
        }

        redHealth = g_redBase.GetComponent<BaseScript>().baseHealth;

        // The low-health sound plays once per base at 350 or below. The flag is not cleared
        // anywhere here.
        if (redHealth <= (350) && redBaseLow == false)
        {
            redBaseLow = true;
            PlayEvent("Play_RedBaseAllmostDestroyedok_03");
        }

        // Check when a base has been destroyed and the game is over
        if (redHealth <= 0)
        {
            BlueWins();
        }

        blueHealth = g_blueBase.GetComponent<BaseScript>().baseHealth;

        if(blueHealth <= (350) && blueBaseLow == false)
        {
            blueBaseLow = true;
            PlayEvent("Play_BlueBaseAllmostDestroyedok_01");
        }

        if (blueHealth <= 0)
        {
            RedWins();
        }

        if (ui.redBaseHealth != null)
        {
            // Integer percentage truncates: 349 * 100 / 700 gives "49%", while the bar gets
            // 0.4986.
            ui.redBaseHealth.GetComponent<UnityEngine.UI.Text>().text = (redHealth * 100 / redHealthMax)+ "%";
            ui.redTeamHealthBar.GetComponent<UnityEngine.UI.Image>().fillAmount = (float)redHealth / (float)redHealthMax;

        }

        if (ui.blueBaseHealth != null)
        {
            ui.blueBaseHealth.GetComponent<UnityEngine.UI.Text>().text = (blueHealth * 100 / blueHealthMax) + "%";
            ui.blueTeamHealthBar.GetComponent<UnityEngine.UI.Image>().fillAmount = (float)blueHealth / (float)blueHealthMax;
          
        }

        // Game over menu to activate when the tab button is pressed
        if (Input.GetKeyDown(KeyCode.Tab) && gameStarted == true)
        {
            GetComponentInChildren<Ui>().g_gameOverDisplay.SetActive(true);
            foreach(UnityEngine.UI.Button b in GetComponentInChildren<Ui>().g_gameOverDisplay.GetComponent<GameEndScreen>().buttons)
            {
                b.gameObject.SetActive(false);
            }
            GameOverList[] points = FindObjectsOfType<GameOverList>();

            foreach (GameOverList go in points)
            {
                go.display();
                go.ReDisplay();
                ui.g_gameOverDisplay.GetComponentInChildren<WinnerDisplay>().gameObject.GetComponent<UnityEngine.UI.Text>().text = " ";
            }
        }

        // Game over menu to de-activate when the tab button is un-pressed
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            GetComponentInChildren<Ui>().g_gameOverDisplay.SetActive(false);
            foreach (UnityEngine.UI.Button b in GetComponentInChildren<Ui>().g_gameOverDisplay.GetComponent<GameEndScreen>().buttons)
            {
                b.gameObject.SetActive(true);
            }

        }

    }




    // Red team wins
    void RedWins()
    {
        ui.GameOver("The Red Team Wins", redHealth, 0, redDeathCount, blueDeathCount);

    }

    // Blue team wins
    void BlueWins()
    {
        ui.GameOver("The Blue Team Wins", 0, blueHealth, redDeathCount, blueDeathCount);
    }

    // Power selected on the team select screen
    public void Trap()
    {
        currentPower = Power.trap;
        pickedPower = true;
    }

    public void Wall()
    {
        currentPower = Power.shield;
        pickedPower = true;

    }

    public void Laser()
    {
        currentPower = Power.laser;
        pickedPower = true;

    }

    [RPC]
    public void AddOrbToManager(bool Team, int numOfOrbs)
    {
        // true means the red team.
        if(Team == true)
        {
            redteamOrbCount+= numOfOrbs;
        }
        else
        {
            blueteamOrbCount+= numOfOrbs;
        }


    }
    [RPC]
    public void SpentOrbInManager(bool Team, int numOfOrbs)
    {
        if (Team == true)
        {
            // No floor at 0 here. EnemySpawnStoreScript checks the count before sending a spend.
            redteamOrbCount-= numOfOrbs;
        }
        else
        {
            blueteamOrbCount-= numOfOrbs;
        }

    }

    // Find the start point for specific team
    public Transform findRandomTeamCheckPoint(bool team)
    {
        if(team == true)
        {
            // The int Random.Range excludes the maximum, so any index 0..Length-1 can be picked.
            // An empty array throws on the index.
            int i = UnityEngine.Random.Range(0, redStartPoints.Length);
            return redStartPoints[i];
        }
        else
        {
            int i = UnityEngine.Random.Range(0, blueStartPoints.Length);
            return blueStartPoints[i];
        }
                    
    }

    // Ready check on team select screen
    [RPC]
    public void readyClicked(bool clicked)
   {
        // Ready toggles count up and down with no floor. Each unready must follow a ready, or the
        // count goes below the number of ready players.
        if(clicked == true)
        {
            numberOfPlayerWhoAreReady++;
        }
        else
        {
            numberOfPlayerWhoAreReady--;
        }

   }

}
