using UnityEngine;

public class JoinGame : AudioMaster
{
    public bool AutoConnect = true;
    public bool host = true;

    private bool offlineMode = false; //testing purpose only
    /// <summary>
    /// When set, Awake keeps the inspector room settings instead of reading them from
    /// selectManager, and Start connects from scratch.
    /// </summary>
    public bool testing129384762983641 = false;

    public string roomName = "The Awesome Room";

    public string Version = "1";

    public bool joining = true; //if we need to join the game or to create the game (default to host)

    public bool redTeam; //true red
    public Team teamSelected;

    public GameObject failedToCreateRoom;

    public MiniMap camera;

    void Awake()
    {
        if (!testing129384762983641)
        {
            joining = FindObjectOfType<selectManager>().joining;
            roomName = FindObjectOfType<selectManager>().roomName;
        }
    }
    void Start()
    {
        if (offlineMode)
        {
            PhotonNetwork.offlineMode = true;
        }

        // This path connects first, and OnJoinedLobby then creates the room. Clients only match
        // others that use the same Version.
        if(!joining && testing129384762983641)
        {//join game in the original lobby
            PhotonNetwork.ConnectUsingSettings(Version); //inputed version number must be the same
            PhotonNetwork.JoinLobby();
        }
        else if (!joining && !testing129384762983641)
        {//join game in the currently connected lobby

            // The client is already connected here, so the room is created straight away.
            RoomOptions customRoomOptions = new RoomOptions() { isVisible = true, maxPlayers = 6 }; //maxPlayers are per room right now 
            PhotonNetwork.CreateRoom(roomName, customRoomOptions, TypedLobby.Default);
        }
    }
    public void OnJoinedLobby()//photon function
    {
        RoomOptions customRoomOptions = new RoomOptions() { isVisible = true, maxPlayers = 6 }; //maxPlayers are per room right now 
        PhotonNetwork.CreateRoom(roomName, customRoomOptions, TypedLobby.Default);
    }

    public void OnJoinedRoom()
    {
        FindObjectOfType<Ui>().g_teamSelect.SetActive(true);
    }
    void OnPhotonCreateRoomFailed(object[] arr)
    {
        // Photon passes the error code and the message; index 1 is the message.
        Debug.Log(arr[1].ToString());
        failedToCreateRoom.gameObject.SetActive(true);
    }
   

    public void SpawnThePlayerTheFirstTime()
    {
        FindObjectOfType<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = false;

        GameManager.instance.gameStarted = true;
        PlayEvent("Play_captureObjectivestoDeployDronesok_03");

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        GameObject newPlayer;
        if (redTeam)
        {//red team
            // The red team spawns turned 180 degrees, with the camera yaw set to match.
            Camera.main.GetComponent<MouseScript>().yRotation = 180;
            newPlayer = PhotonNetwork.Instantiate("Player", GameManager.instance.findRandomTeamCheckPoint(true).position, Quaternion.identity, 0);
            float rotationOfPlayer = newPlayer.transform.eulerAngles.y + 180;
            newPlayer.transform.rotation = Quaternion.Euler(newPlayer.transform.eulerAngles.x, rotationOfPlayer, newPlayer.transform.eulerAngles.z); //changes the orientation of the player
            teamSelected = Team.Red;
        }
        else
        {//blue team
            newPlayer = PhotonNetwork.Instantiate("Player", GameManager.instance.findRandomTeamCheckPoint(false).position, Quaternion.identity, 0);
            teamSelected = Team.Blue;
        }
        FindObjectOfType<Ui>().player = newPlayer;
        //set up shadow casting for that player

        SkinnedMeshRenderer[] meshHolders = newPlayer.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var item in meshHolders)
        {
            // The local player's own meshes cast shadows but are not drawn.
            item.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
        }
        //need a camera to track the player
        //also need mouse script reference for switching the fov on zoom and for hip fire
        Camera.main.GetComponent<MouseScript>().enabled = true;
        Camera.main.GetComponent<MouseScript>().player = newPlayer.GetComponent<PlayerController>();

        CapturePoint[] cpHolder = FindObjectsOfType<CapturePoint>();

        foreach (var item in cpHolder)
        {
            item.LocalPlayer = newPlayer.GetComponent<PlayerController>();
        }

        camera.gameObject.SetActive(true);

        newPlayer.GetComponent<Powers>().enabled = true;
        Camera.main.GetComponentInChildren<Gun>().enabled = true;
    }
    public void OnClick()
    {
        failedToCreateRoom.gameObject.SetActive(false);
        // Reloads the first scene to start over.
        Application.LoadLevel(0);
    }

}
