/*
 * Makes a UI element flicker: between a MouseOver call and a MouseUnder call, Update sets its
 * CanvasRenderer alpha to random values, and MouseUnder restores full opacity.
 */
using UnityEngine;

public class HoloGram : MonoBehaviour
{
    private bool b_mouseIsOver;
    private float f_timer = 0;
    private float f_time = 0.1f;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (b_mouseIsOver && f_timer >= f_time)
        {
            float r = UnityEngine.Random.Range(0f, 1f);
            GetComponent<CanvasRenderer>().SetAlpha(r);
            // Restarting the timer at a random point makes the next flicker come after 0 to 0.1
            // seconds; a restart at 0.04 waits about 0.06.
            f_timer = UnityEngine.Random.Range(0f, f_time);
        }
        else
        {
            f_timer += Time.deltaTime;
        }
    }
    public void MouseOver()
    {
        b_mouseIsOver = true;
    }
    public void MouseUnder()
    {
        b_mouseIsOver = false;
        GetComponent<CanvasRenderer>().SetAlpha(1);
    }
}
