using UnityEngine;

/// <summary>
/// Keeps delayedObject hidden until timerTime seconds have passed, then shows it.
/// </summary>
public class delayScript : MonoBehaviour {

    public GameObject delayedObject;
    float timer = 0;
    public float timerTime = 1;

	// Use this for initialization
	void Start () {
        // delayedObject must be assigned, or Start throws.
        delayedObject.SetActive(false);
        timer = timerTime;
	}
	
	// Update is called once per frame
	void Update () {
        if (timer <= 0)
        {
            // Runs every frame once the timer reaches zero, not only once.
            delayedObject.SetActive(true);
        }
        else
        {
            timer -= Time.deltaTime;
        }
	}
}
