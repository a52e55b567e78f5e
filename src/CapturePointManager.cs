/*
 * Rotates which of three capture points is live and drives the countdown and UI around each
 * change. The master client runs both timers and broadcasts RPCs, so every client applies the same
 * sequence of changes. After a capture, SelectNewCapturePoint picks the next point from the
 * capture count and the team, and it locks the other points. A 25-second wait then ends with
 * ActivateCpointAfterTimer resetting and unlocking the chosen point. During the wait the base
 * marker and timer are hidden and g_drownSpawnedUI is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapturePointManager : MonoBehaviour
{
	[Header("Optimization")]
	public GameView gameView; //The UI for the end

    //the gameObjects for every capture point
    public GameObject capturePoint_r;
    public GameObject capturePoint_g;
    public GameObject capturePoint_b;

    /// <summary>
    /// The point that is live, or that will go live after the wait. It starts as capturePoint_g.
    /// </summary>
    public GameObject currentCP;

    // Timer for the capture points on and off
    public float timer;
    public float timerTime = 20f;
    internal bool cPChanged;
    /// <summary>
    /// Seconds of wait between a capture and the next point unlocking. It is set back to 25 after
    /// each activation.
    /// </summary>
    internal float cPChangedtimer = 25f;

    public GameTimer gameTimer;
    public GameObject g_drownSpawnedUI;
    public GameObject g_wave;
    private PhotonView myphotonView;
    /// <summary>
    /// Set when an even-numbered capture reports Team.Neutral; from then on the master pins the
    /// timer to 0.
    /// </summary>
    internal bool b_pointNeutral;

    internal CapturePoint[] a_capturepoints;
    /// <summary>
    /// Counts captures. Its parity chooses the next point in SelectNewCapturePoint.
    /// </summary>
    internal int numOfTimesCaptured = 0;

	// Use this for initialization
	void Start ()
	{
		// Every CapturePoint in the scene, used by SetNewCapturePoint to lock all but the chosen
		// one.
		a_capturepoints = FindObjectsOfType<CapturePoint> ();

        myphotonView = GetComponent<PhotonView>();
        timer = timerTime;


        //make sure at least one capture point is active at start
        capturePoint_r.GetComponent<CapturePoint>().isLocked = true;
        capturePoint_g.GetComponent<CapturePoint>().isLocked = false;
        capturePoint_g.GetComponent<CapturePoint>().resetCapturePoint();
        
        capturePoint_b.GetComponent<CapturePoint>().isLocked = true;

        
        currentCP = capturePoint_g;
    }

	// Update is called once per frame
	void Update ()
	{
        if (GameManager.instance.gameStarted)
        {
            if (PhotonNetwork.isMasterClient)
            {
                // The countdown runs only while no change is pending, and the whole-second value
                // is broadcast every frame. The (int) cast truncates, so 4.9 shows as 04.
                if (!cPChanged)
                {
                    if (!b_pointNeutral)
                    {
                        timer -= Time.deltaTime;
                    }
                    else if (b_pointNeutral)
                    {
                        timer = 0;
                    }
                    myphotonView.RPC("setTimer", PhotonTargets.All, (int)timer);
                }
                if (cPChanged)
                {
                    // Only the master times the wait. The activation RPC goes to all clients so
                    // they unlock the same point.
                    cPChangedtimer -= Time.deltaTime;
                    if (cPChangedtimer <= 0)
                    {
                        myphotonView.RPC("ActivateCpointAfterTimer", PhotonTargets.All);
                    }
                }
            }
            if (cPChanged)
            {
                if (gameView != null)
                {
                    gameView.BaseMarquer.SetActive(false);
                    gameTimer.gameObject.SetActive(false);
                    g_drownSpawnedUI.gameObject.SetActive(true);
                }
            }
            else
            {
                if (gameView != null)
                {
                    gameView.BaseMarquer.SetActive(true);
                    gameTimer.gameObject.SetActive(true);
                    g_drownSpawnedUI.gameObject.SetActive(false);
                }
            }
        }
	}

    public void selectNewCapturePoint(Team currentTeam)
    {
        if (PhotonNetwork.isMasterClient)
        {
            // The master's count travels with the RPC. Each client overwrites its own count before
            // incrementing, so all end on the same number.
            myphotonView.RPC("SelectNewCapturePoint", PhotonTargets.All, (int)currentTeam, numOfTimesCaptured);
        }
    }

    //change the timer
    [RPC]
    void setTimer(int timerToInt)
    {
        // The "00" format pads to two digits, so 7 becomes 07.
        gameTimer.GetComponent<Text>().text = timerToInt.ToString("00");
    }

    //RPC that sets a new capture point 
    [RPC]
    void SelectNewCapturePoint(int currentTeam2, int timesCapture)
    {
        numOfTimesCaptured = timesCapture;
        Team currentTeam = (Team)currentTeam2;

        numOfTimesCaptured++;

        // Trace from a count of 0: a Red capture makes 1, which is odd, so play moves from g to r.
        // The next capture makes 2, which is even, so all three points lock and g returns after
        // the wait. A Blue capture then makes 3 and moves play to b.
        if (numOfTimesCaptured % 2 == 0)
        {
            if (currentTeam != Team.Neutral)
            {
                cPChanged = true;
                capturePoint_r.GetComponent<CapturePoint>().activatePoint(false);
                capturePoint_b.GetComponent<CapturePoint>().activatePoint(false);
                capturePoint_g.GetComponent<CapturePoint>().activatePoint(false);
                currentCP = capturePoint_g;
            }
            else
            {
                b_pointNeutral = true;
            }
        }
        else if (currentTeam == Team.Red)
        {
            // An odd count moves play from g to the team's point, or back to g from anywhere else.
            // Neutral on an odd count changes only the count.
            cPChanged = true;
            if (currentCP == capturePoint_g)
            {
                SetNewCapturePoint(capturePoint_r);
            }
            else
            {
                SetNewCapturePoint(capturePoint_g);
            }
        }
        else if (currentTeam == Team.Blue)
        {
            cPChanged = true;
            if (currentCP == capturePoint_g)
            {
                SetNewCapturePoint(capturePoint_b);
            }
            else
            {
                SetNewCapturePoint(capturePoint_g);
            }
        }
    }

    //logic to activate the points
    void SetNewCapturePoint(GameObject capturePoint)
    {


        // Only the other points are locked here. The chosen one is left as an earlier change or
        // Start set it, and ActivateCpointAfterTimer unlocks it after the wait.
        currentCP = capturePoint;
        foreach (CapturePoint cP in a_capturepoints)
        {
            if (cP.gameObject != currentCP)
            {
                cP.GetComponent<CapturePoint>().activatePoint(false);
            }
        }


    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The master writes the timer and other clients overwrite theirs with the received value.
        if (stream.isWriting)
        {
            if (PhotonNetwork.isMasterClient)
            {
                //we own this
                stream.SendNext(timer);
            }
        }
        else
        {
            if (!PhotonNetwork.isMasterClient)
            {
                //slave
                timer = (float)stream.ReceiveNext();
            }
        }
    }

    // Timer activates new capture point
    [RPC]
    void ActivateCpointAfterTimer()
    {
        // The point is reset before activation so it opens at neutral control with empty lists.
        // Then the wait timer and flag are cleared so the countdown resumes.
        currentCP.GetComponent<CapturePoint>().resetCapturePoint();
        currentCP.GetComponent<CapturePoint>().activatePoint(true);
        currentCP.GetComponent<CapturePoint>().isLocked = false;
        cPChangedtimer = 25;
        cPChanged = false;
    }




}
