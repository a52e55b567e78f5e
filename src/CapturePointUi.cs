/*
 * Shows the state of three capture points as coloured HUD images. Start finds the points once and
 * assigns them to left, middle and right slots by ID, mirrored by team. Update then recolours each
 * image every frame from its point's pointState.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapturePointUi : MonoBehaviour
{
    public Image leftPoint2;
    public Image midPoint2;
    public Image rightPoint2;

    public CapturePoint[] capturePoints;
    public CapturePoint leftPoint;
    public CapturePoint midPoint;
    public CapturePoint rightPoint;

    CapturePointUi capturePointUi;

    // Use this for initialization
    void Start()
    {
        // Searched once at Start, so capture points created later are not shown.
        capturePoints = FindObjectsOfType<CapturePoint>();

        foreach (CapturePoint cP in capturePoints)
        {
            // IDs 1 and 3 swap sides by team. When Team is true, ID 1 goes right and ID 3 goes
            // left; otherwise the reverse. ID 2 is always the middle.
            if (cP.i_CapturePointIdNum == 1)
            {

                if (PhotonNetwork.player.Team)
                {
                    rightPoint = cP;
                }
                else
                {
                    leftPoint = cP;
                }


            }
            else if (cP.i_CapturePointIdNum == 2)
            {
                midPoint = cP;
            }

            else if (cP.i_CapturePointIdNum == 3)
            {

                if (PhotonNetwork.player.Team)
                {
                    leftPoint = cP;
                }
                else
                {
                    rightPoint = cP;
                }

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Update reads all three slots, so the scene needs points with IDs 1, 2 and 3. Red shows
        // red, None shows white, Blue shows blue, and any other state keeps the last colour.
        if (leftPoint.pointState == Team.Red)
        {
            leftPoint2.color = Color.red;
        }
        else if (leftPoint.pointState == Team.None)
        {
            leftPoint2.color = Color.white;
        }
        else if (leftPoint.pointState == Team.Blue)
        {
            leftPoint2.color = Color.blue;
        }

        if (midPoint.pointState == Team.Red)
        {
            midPoint2.color = Color.red;
        }
        else if (midPoint.pointState == Team.None)
        {
            midPoint2.color = Color.white;
        }
        else if (midPoint.pointState == Team.Blue)
        {
            midPoint2.color = Color.blue;
        }

        if (rightPoint.pointState == Team.Red)
        {
            rightPoint2.color = Color.red;
        }
        else if (rightPoint.pointState == Team.None)
        {
            rightPoint2.color = Color.white;
        }
        else if (rightPoint.pointState == Team.Blue)
        {
            rightPoint2.color = Color.blue;
        }
    }
}
