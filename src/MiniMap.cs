/*
 * Runs a camera that follows Target from 50 units above and draws over the main camera by raising
 * its own depth. Unless locked, it also turns with the main camera's yaw. On enable it sets a
 * starting rotation from the selected team and the main camera's position, using camTransform
 * cached in Awake. Each frame it re-finds every PlayerController and shows a player's tag only
 * within miniMapDis of Target.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour
{
    /// <summary>
    /// When true, Update stops copying the main camera's yaw.
    /// </summary>
    public bool locked = false;
    public Transform Target;
    public PlayerController[] players;
    private Camera cameraT;
    internal Transform camTransform;


    /// <summary>
    /// Players farther than this from Target have their tag hidden.
    /// </summary>
    public float miniMapDis = 10f;

    private void Awake()
    {
        this.cameraT = this.GetComponent<Camera>();
        this.camTransform = Camera.main.transform;
    }

    private void OnEnable()
    {
        this.gameObject.transform.rotation = new Quaternion(0f, 0f, 0f, 0f);

        // Points from the main camera toward a fixed world point; for example, a camera at x=5
        // gives x = -0.3-5 = -5.3, which is negative.
        Vector3 a = new Vector3(-0.3f, 0f, 4.3f) - camTransform.position;
        a = a.normalized;
        var team = GameObject.FindObjectOfType<JoinGame>().teamSelected;

        // Red team with the camera right of x = -0.3 gets an extra 180° roll.
        if (team == Team.Red && a.x < 0f)
        {
            transform.Rotate(new Vector3(90f, 0f, 180f) - this.camTransform.forward);
        }
        else
        {
            transform.Rotate(new Vector3(90f, 0f, 0f) + this.camTransform.forward);
        }

        transform.position = this.Target.transform.position + new Vector3(0f, 50f, 0f);

    }

    private void Update()
    {
        // Raises the depth one step per frame until it passes the main camera; main depth -1 with
        // minimap -1 becomes 0, then stops.
        if (Camera.main != null && this.cameraT.depth <= Camera.main.depth)
        {
            this.cameraT.depth++;
        }
        if (this.Target != null)
        {
            transform.position = this.Target.transform.position + new Vector3(0f, 50f, 0f);
        }


        // Re-queried every frame, so players who join or leave are picked up without calling
        // refresh.
        players = GameObject.FindObjectsOfType<PlayerController>();
        if (this.Target != null)
        {
            foreach(PlayerController player in players)
            {
                var dist = Vector3.Distance(Target.position, player.transform.position);

                // With miniMapDis 10, a player 12 units away is hidden, and one exactly 10 away
                // stays shown.
                if(dist > miniMapDis)
                {
                    player.tag.SetActive(false);
                } else
                {
                    player.tag.SetActive(true);
                }
            }
        }

        if(!locked)
        {
            // Only y follows the main camera; x and z keep the OnEnable rotation.
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, this.camTransform.localEulerAngles.y, transform.localEulerAngles.z);
        }
    }

    public void refresh()
    {
        players = GameObject.FindObjectsOfType<PlayerController>();
    }
}
