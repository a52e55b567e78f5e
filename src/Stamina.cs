/*
 * Drains stamina by one unit per second while Sprint is held and the gun is not aiming, and
 * refills it at the same rate otherwise. SetRunning switches the PlayerController between running
 * and base speed.
 */
using UnityEngine;

public class Stamina : MonoBehaviour
{
    public float maxStamina = 6;
    public float maxRunningSpeed = 7;
    internal float stamina = 6;
    internal bool isRunning;
    public Ui ui;



    void Start()
    {
        ui = FindObjectOfType<Ui>();

    }
    void Update()
    {
        if (Input.GetButton("Sprint") && !FindObjectOfType<Gun>().aiming)
        {
            SetRunning(true);
        }
        if (Input.GetButtonUp("Sprint"))
        {
            SetRunning(false);
        }
        // With maxStamina 6, a full bar lasts six seconds; at zero it is clamped and running
        // stops.
        if (isRunning)
        {
            stamina -= Time.deltaTime;
            if (stamina < 0)
            {
                stamina = 0;
                SetRunning(false);
            }
        }

        else if (stamina < maxStamina)
        {
            stamina += Time.deltaTime;
        }
    }
    /// <summary>
    /// Needs a PlayerController on the same object, since it reads baseSpeed from it and writes
    /// speed to it.
    /// </summary>
    public void SetRunning(bool isRunning)
    {
        PlayerController player = GetComponent<PlayerController>();
        this.isRunning = isRunning;

        if (isRunning)
        {
            player.speed = maxRunningSpeed;
        }
        else
        {
            player.speed = player.baseSpeed;
        }
    }
}
