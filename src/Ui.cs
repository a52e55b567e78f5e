/*
 * Drives the multiplayer HUD and screen flow: team selection, the start countdown, crosshair
 * colouring, pause, game over and rematch. g_currentScreen records which panel is showing, and it
 * gates both the pause toggle and the crosshair raycast. Team choices and names reach other
 * clients through Photon RPCs, and the True RPC switches every client into play. GameOver clears
 * reseated. Rematch votes are counted on the master client, whose Update broadcasts ResetTheGame
 * once the ready count equals the room's player count, and rematchPlayer respawns the local player
 * three seconds later.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;

public class Ui : MonoBehaviour
{

    public GameObject g_playerName;
    public GameObject healthValue;
    public GameObject teleportCooldownValue;
    public GameObject cooldownValue;
    public GameObject overHeatValue;
    public GameObject freeze;
    public GameObject teamDisplay;
    public GameObject shieldValue;
    public GameObject outputScreen; // The name of the output display object
    public GameObject redBaseHealth;
    public GameObject blueBaseHealth;
    public GameObject volume; // Debug audio volume

    public GameObject g_loadoutSelect;
    public GameObject im_VignetteImage;
    public GameObject im_ShieldFlashImage;
    public GameObject g_scope;
    public GameObject g_crossHair;
    public GameObject g_shotgunCrossHair; 
    public GameObject g_teamSelect;
    public GameObject g_gameStartTimer;
    public GameObject g_gameView;
    public GameObject g_gameOverDisplay;
    public GameObject g_pauseScreen;

    /// <summary>
    /// Tracks which panel counts as active; Escape only pauses when this is g_gameView and only
    /// resumes when it is g_pauseScreen.
    /// </summary>
    private GameObject g_currentScreen;

    internal GameObject player; // Holds the player

    public GameObject teamDisplayRed; // Red mini number display
    public GameObject teamDisplayBlue; // Blue mini number display
    private string playerName; // Holds the player's name
    /// <summary>
    /// While true and not exiting, Update rebroadcasts this client's name and team every frame;
    /// enterName sets it once a name is entered while connected, and True clears it when play
    /// begins.
    /// </summary>
    private bool GameOverHasNotStarted;

    public GameObject redTeamHealthBar; // Red base health bar
    public GameObject blueTeamHealthBar; // Blue base health bar

    internal bool gameStarted;

    private PhotonView myPhotonView;

    public LayerMask layerMask; // For the crosshair to see other layers

    [Header("buttons Teams")]
    private int numRp = 0; // Amount of reds
    private int numBp = 0; // Amount of blues
    private bool alreadySelected;
    public Button redButton; // Button for the red teams
    public Button blueButton; // Button for the blue team
    public GameObject textblue; // The gameObject that holds the blueTeam value
    public GameObject textred; // The gameObject that holds the redTeam value

    [Header("restart game")]
    private bool reseated; // Resets the num of red and blue teams and sets the scene back to the way it was in the beginning
    public GameObject restartTimer;
    /// <summary>
    /// Only the master client's copy is checked in Update; it rises and falls with the rematch RPC,
    /// which is sent to the master only.
    /// </summary>
    private int numberOfPlayerWhoAreReady;
    private bool leavegameCount;
    /// <summary>
    /// Start countdown in seconds, shown truncated, so 2.7 displays as "2".
    /// </summary>
    private float timer = 3;
    private bool exiting;

    [Header("Optimization")]
    public GameView gView;




    private void Awake()
    {
        myPhotonView = GetComponent<PhotonView>(); // PhotonView
        gView = GetComponentInChildren<GameView>();
        g_scope.SetActive( false ); // Scope Image
        overHeatValue.SetActive( false ); // The variable is the "Overheating" gameObject
        freeze.SetActive( false );
        // screens

        g_currentScreen = g_teamSelect;

        g_teamSelect.SetActive( false );
        g_loadoutSelect.SetActive( false );
        g_gameView.SetActive( false );
        g_gameOverDisplay.SetActive( false );
        g_pauseScreen.SetActive( false );
    }

    internal bool clicked; // The varible is used to test and see if the player clicked the button or not

    private void Update()
    {
        textred.GetComponent<Text>().text = numRp.ToString(); // Converst the int to string
        textblue.GetComponent<Text>().text = numBp.ToString(); // Converst the int to string

        if (numBp >= 3)
        {
            blueButton.GetComponent<Button>().enabled = false; // Disables button after there has been to a certain number of blues
        }
        else
        {
            blueButton.GetComponent<Button>().enabled = true; // Enables button for porting
        }

        if (numRp >= 3)
        {
            redButton.GetComponent<Button>().enabled = false;
        }
        else
        {
            redButton.GetComponent<Button>().enabled = true;
        }

        // Counts down only after True has set gameStarted and while the timer object is visible;
        // hiding it at zero or below also stops this branch from running again.
        if(gameStarted && g_gameStartTimer.activeSelf)
        {
            int number;

            timer -= Time.deltaTime;
            number = (int)timer;
            g_gameStartTimer.GetComponentInChildren<Text>().text = number.ToString();

            if(timer <= 0)
            {
                g_gameStartTimer.SetActive(false);
            }
        }


        // Handles crosshair colors
        RaycastHit hit;
        
        // The raycast runs only in the game view, and a miss leaves the previous colours in place.
        if (g_currentScreen == g_gameView)
        {
            if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, Mathf.Infinity, layerMask)) // hits something
            {
                // Layer 13 is red and 14 is blue (WallScript assigns them the same way), and Team
                // true means red, so aiming at your own colour turns the reticles green and aiming
                // at the other turns them red. For example, a red player aiming at layer 14 gets
                // red reticles.
                if (hit.collider.gameObject.layer == 13) // Hits red
                {
                    if (PhotonNetwork.player.Team == true)
                    {
                        g_crossHair.GetComponent<Image>().color = Color.green;
                        g_scope.GetComponent<Image>().color = Color.green;
                        g_shotgunCrossHair.GetComponent<Image>().color = Color.green;
                    }
                    else
                    {
                        g_crossHair.GetComponent<Image>().color = Color.red;
                        g_scope.GetComponent<Image>().color = Color.red;
                        g_shotgunCrossHair.GetComponent<Image>().color = Color.red;
                    }
                }
                else if (hit.collider.gameObject.layer == 14) // Hits Blue
                {
                    if (PhotonNetwork.player.Team == true)
                    {
                        g_crossHair.GetComponent<Image>().color = Color.red;
                        g_scope.GetComponent<Image>().color = Color.red;
                        g_shotgunCrossHair.GetComponent<Image>().color = Color.red;
                    }
                    else
                    {
                        g_crossHair.GetComponent<Image>().color = Color.green;
                        g_scope.GetComponent<Image>().color = Color.green;
                        g_shotgunCrossHair.GetComponent<Image>().color = Color.green;
                    }
                }
                else
                {
                    g_crossHair.GetComponent<Image>().color = Color.white;
                    g_scope.GetComponent<Image>().color = Color.white;
                    g_shotgunCrossHair.GetComponent<Image>().color = Color.white;
                }
            }
        }

        // Goes to Pause menu

        // pause
        if (Input.GetKeyDown(KeyCode.Escape) && g_currentScreen == g_gameView && player != null) // When escape is pressed it makes it so you can't move ect...
        {
            g_gameView.SetActive(false); // Game
            g_currentScreen = g_pauseScreen;
            g_pauseScreen.SetActive(true); // Pause
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.Confined;
            FindObjectOfType<MouseScript>().enabled = false;
            FindObjectOfType<JoinGame>().camera.locked = true;
            player.GetComponentInChildren<PlayerController>().locked = true;
            player.GetComponentInChildren<Powers>().enabled = false;
            FindObjectOfType<Gun>().enabled = false;
            FindObjectOfType<JoinGame>().camera.gameObject.SetActive(false);
        }
        // unpause
        else if (Input.GetKeyDown(KeyCode.Escape) && g_currentScreen == g_pauseScreen)
        {
            g_gameView.SetActive(true); // Game
            g_currentScreen = g_gameView;
            g_pauseScreen.SetActive(false); // Pause
            FindObjectOfType<JoinGame>().camera.gameObject.SetActive(true);
            FindObjectOfType<MouseScript>().enabled = true;
            player.GetComponentInChildren<PlayerController>().locked = false;
            player.GetComponentInChildren<Powers>().enabled = true;

            FindObjectOfType<Gun>().enabled = true;

            FindObjectOfType<MiniMap>().GetComponent<MiniMap>().locked = false;

            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }

        // Sending information about the playerName, spawn point and the team it belongs to
        if (GameOverHasNotStarted && !exiting)
        {
            GetComponent<PhotonView>().RPC("NameAssigner", PhotonTargets.All, playerName, PhotonNetwork.player, PhotonNetwork.player.Team);
        }


        // exiting is set by ExitGame after it asks Photon to disconnect; the first frame that
        // reports Disconnected loads scene 0.
        if(exiting && PhotonNetwork.connectionState == ConnectionState.Disconnected)
        {
            PhotonNetwork.LoadLevel(0);
        }
        
       
        //Reset game
        if(PhotonNetwork.isMasterClient && numberOfPlayerWhoAreReady == PhotonNetwork.room.playerCount)
        {
            myPhotonView.RPC("ResetTheGame", PhotonTargets.All);
        }
    }

    // Resumes the game from pause

    public void ResumeFromPause()
    {
        g_gameView.SetActive(true);
        g_currentScreen = g_gameView;
        g_pauseScreen.SetActive(false); // Pause
        FindObjectOfType<JoinGame>().camera.gameObject.SetActive(true);
        FindObjectOfType<MiniMap>().GetComponent<MiniMap>().locked = false;
        FindObjectOfType<MouseScript>().enabled = true;
        player.GetComponentInChildren<PlayerController>().locked = false;
        player.GetComponentInChildren<Powers>().enabled = true;
        FindObjectOfType<Gun>().enabled = true;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Method that allows the red team member to sign up for the selection team

    public void NewRedTeamMember()
    {
        leavegameCount = false;
        FindObjectOfType<JoinGame>().redTeam = true;
        FindObjectOfType<GameManager>().pickedTeam = true;
        PhotonNetwork.player.Team = true;
        GetComponent<PhotonView>().RPC("NameAssigner", PhotonTargets.All, playerName, PhotonNetwork.player, PhotonNetwork.player.Team);
        myPhotonView.RPC("NumberOfTeamMembers", PhotonTargets.All, alreadySelected, true, leavegameCount);
        alreadySelected = true;
    }

    // Method that allows the blue team member to sign up for the selection team

    public void NewBlueTeamMember()
    {
        leavegameCount = false;
        FindObjectOfType<JoinGame>().redTeam = false;
        FindObjectOfType<GameManager>().pickedTeam = true;
        PhotonNetwork.player.Team = false;
        GetComponent<PhotonView>().RPC("NameAssigner", PhotonTargets.All, playerName, PhotonNetwork.player, PhotonNetwork.player.Team);
        myPhotonView.RPC("NumberOfTeamMembers", PhotonTargets.All, alreadySelected, false, leavegameCount);
        alreadySelected = true;
    }

    // Starts the game for everyone playing

    public void PlayerCanStartTheGame()
    {
        GetComponent<PhotonView>().RPC("True", PhotonTargets.All);
    }


    #region Teams

    [RPC]
    public void NumberOfTeamMembers(bool ASelected, bool team, bool leavingTheGame)
    {
        numBp = 0;
        numRp = 0;
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
              if (player.Team)
                  numRp++;
              else if (!player.Team)
                    numBp++;
          
        }
    }
        #endregion

    // Displays the starting materials when the player decides to stop begin playing
    [RPC]
    private void True()
    {
        PhotonNetwork.room.visible = false;
        PhotonNetwork.room.open = false;

        GameOverHasNotStarted = false;

        g_gameView.SetActive(true);
        gameStarted = true;
        g_teamSelect.SetActive(false);
        g_currentScreen = g_gameView;

        FindObjectOfType<JoinGame>().SpawnThePlayerTheFirstTime();

    }




    /// <summary>
    /// Re-arms ResetTheGame by clearing reseated, swaps to the game-over panel and disables camera
    /// look, gun, image effects, player control, powers and minimap wherever they exist. It then
    /// frees the cursor, writes the winner's name, shows the end-screen buttons and asks every
    /// GameOverList in the scene to display its stats.
    /// </summary>
    public void GameOver(string winnerName, int redBaseHealth, int blueBaseHealth, int redDeathCount, int blueDeathCount)
    {
        reseated = false;
        g_currentScreen = g_gameOverDisplay;
        g_gameOverDisplay.SetActive(true);

        if (g_gameView.activeSelf) // A way to check that it doesn't error in the Update function
        {
            g_gameView.SetActive(false);
        }

        if (g_pauseScreen.activeSelf) // A way to check that it doesn't error in the Update function
        {
            g_pauseScreen.SetActive(false);
        }


        if (Camera.main.GetComponent<MouseScript>() != null)
        {
            Camera.main.GetComponent<MouseScript>().enabled = false;
            Camera.main.GetComponentInChildren<Gun>().enabled = false;
        }

        if (Camera.main.gameObject.GetComponent<Fisheye>() != null)
        {
            Camera.main.gameObject.GetComponent<Fisheye>().enabled = false;
        }
        if (Camera.main.gameObject.GetComponent<MotionBlur>() != null)
        {
            Camera.main.gameObject.GetComponent<MotionBlur>().enabled = false;
        }


        if (player != null)
        {

            if (player.GetComponentInChildren<PlayerController>() != null)
            {
                player.GetComponentInChildren<PlayerController>().enabled = false;
            }

            if (player.GetComponent<Powers>() != null)
            {
                player.GetComponent<Powers>().enabled = false;
            }
        }


        if (GetComponentInParent<JoinGame>().camera.GetComponent<MiniMap>() != null)
        {
            GetComponentInParent<JoinGame>().camera.GetComponent<MiniMap>().enabled = false;
        }




        g_gameOverDisplay.GetComponentInChildren<WinnerDisplay>().gameObject.GetComponent<Text>().text = winnerName;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        foreach (Button button in g_gameOverDisplay.GetComponent<GameEndScreen>().buttons)
        {
            button.gameObject.SetActive(true);
        }

        GameOverList[] statDisplayList;
        statDisplayList = FindObjectsOfType(typeof(GameOverList)) as GameOverList[];

        foreach (GameOverList item in statDisplayList)
        {
            item.display ();
        }
    }

    public void enterName(Text enteredString)
    {
        // Runs only when the text has changed, so entering the same name again has no effect.
        if (playerName != enteredString.text)
        {
            playerName = enteredString.text;
            // An empty entry becomes "Player ", and that default goes through the same duplicate
            // check.
            if (playerName == string.Empty)
            {
                playerName = "Player ";
            }

            if (PhotonNetwork.connected)
            {
                foreach (PhotonPlayer player in PhotonNetwork.playerList)
                {
                    int num = 1;

                    // num starts at 1 for every player in the list, so a match appends "1": "Bob"
                    // clashing with an existing "Bob" becomes "Bob1". Later players in the list
                    // are compared against the new name.
                    if (playerName == player.name)
                    {
                        for (int i = 0; i < num; i++)
                        {
                            playerName += num;
                        }
                        num++;

                    }
                }
                // Only set when connected, which starts Update's per-frame NameAssigner broadcast.
                GameOverHasNotStarted = true;
            }
        }
    }

    [RPC]
    private void NameAssigner(string playerName, PhotonPlayer player, bool team)
    {
        player.Team = team;
        player.name = playerName;
        player.InWaitingRoom = true;
    }


    public void Rematch()
    {
        // Toggles the local vote, so a second click sends false and the master's count drops by
        // one again.
        clicked = !clicked;
        myPhotonView.RPC("rematch", PhotonTargets.MasterClient, clicked);
    }

    [RPC]
    public void rematch(bool clicked)
    {
        if( clicked)
            numberOfPlayerWhoAreReady++;
        else
            numberOfPlayerWhoAreReady--;
    }

    [RPC]
    private void ResetTheGame()
    {
        // After the first reset this stays true until the next GameOver, so later calls fall
        // through and do nothing.
        if(!reseated)
        {
            restartTimer.SetActive(true);
            restartTimer.GetComponent<GameStartTimer>().StartWaitingTimer();

            GetComponentInParent<JoinGame>().camera.gameObject.SetActive(true);
            g_gameOverDisplay.SetActive(false);
            g_gameView.SetActive(true);

            g_currentScreen = g_gameView;
            
            clicked = false;
            reseated = true;

            // Zeroing the count on the master stops Update from matching the player count and
            // re-sending this RPC.
            numberOfPlayerWhoAreReady = 0;

             #region Resetting gamefeild

            BaseScript[] bases;
            bases = FindObjectsOfType(typeof(BaseScript)) as BaseScript[];
            foreach(BaseScript item in bases)
            {
                // Every base, whatever its team, is refilled to GameManager's blueHealthMax.
                item.baseHealth = GameManager.instance.blueHealthMax;
            }

             Cursor.visible = true;
             Cursor.lockState = CursorLockMode.None;

             

            // Enable mini map
            if (GetComponentInParent<JoinGame>().camera.GetComponent<MiniMap>() != null)
            {
                GetComponentInParent<JoinGame>().camera.GetComponent<MiniMap>().enabled = true;
                GetComponentInParent<JoinGame>().camera.GetComponent<MiniMap>().locked = false;
            }

            // Reset all the points
            CapturePoint[] points;
            points = FindObjectsOfType(typeof(CapturePoint)) as CapturePoint[];
            foreach (CapturePoint item in points)
            {
                // Each point is reset, and its parent CapturePointManager gets its capture count
                // zeroed and its timer refilled to timerTime.
                item.resetCapturePoint();
                item.GetComponentInParent<CapturePointManager>().numOfTimesCaptured = 0;
                item.GetComponentInParent<CapturePointManager>().timer = item.GetComponentInParent<CapturePointManager>().timerTime;
            }

            // Turn of all AI
            SecondEnemyAI[] Ai;
            Ai = FindObjectsOfType(typeof(SecondEnemyAI)) as SecondEnemyAI[];
            foreach (SecondEnemyAI item in Ai)
            {
                // Setting each AI's current health to zero is how the enemies are taken out for
                // the new round.
                item.AIhealth.currentHealthValue = 0;
            }
            // The player respawns three seconds later, through rematchPlayer.
            Invoke("rematchPlayer", 3f);
            #endregion

            // Each client that runs the reset broadcasts this RPC; zeroing the stats again gives
            // the same result.
            myPhotonView.RPC("RestartLeaderBoard", PhotonTargets.All);
        }

        

    }

    /// <summary>
    /// Re-enables mouse look and the gun on the main camera. It then finds the PlayerController
    /// whose PhotonView instantiation id matches the local player's and calls StartRespawn with
    /// reseated, which is true once ResetTheGame has run.
    /// </summary>
    private void rematchPlayer()
    {
        if (Camera.main.GetComponent<MouseScript>() != null)
        {
            Camera.main.GetComponent<MouseScript>().enabled = true;
            Camera.main.GetComponentInChildren<Gun>().enabled = true;
        }

        PlayerController[] player;
        player = FindObjectsOfType(typeof(PlayerController)) as PlayerController[];

        foreach (PlayerController item in player)
        {
            if (item.myPhotonView.instantiationId == this.player.GetComponent<PlayerController>().myPhotonView.instantiationId)
            {
                item.GetComponent<HealthSystem>().StartRespawn(reseated);
            }
        }
    }





    public void ExitGame()
    {
        // Withdraws a pending rematch vote on the master before leaving.
        if (clicked)
        {
            GameManager.instance.myPhotonView.RPC("readyClicked", PhotonTargets.MasterClient, false);
        }
        PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
        if(PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
        // Update waits for the disconnect to complete before loading scene 0; this flag also stops
        // the per-frame name broadcast.
        exiting = true;
       
    }

    [RPC]
    public void RestartLeaderBoard()
    {
        // Zeroes kills, deaths, captures and AI kills for every player in the list on the
        // receiving client.
        foreach(PhotonPlayer player in PhotonNetwork.playerList)
        {
            player.Kills = 0;
            player.Deaths = 0;
            player.Captures = 0;
            player.AiKills = 0;
        }
    }

    public void selectionManagerDestroy()
    {
        // Only the master client destroys the selectManager object.
        if(PhotonNetwork.isMasterClient)
            Destroy(FindObjectOfType<selectManager>().gameObject);
    }
}
