using UnityEngine;

/// <summary>
/// Keeps isHit for up to maxTime seconds.
/// </summary>
public class HeadShot : MonoBehaviour {
    public float timer;
    public float maxTime;

    public bool isHit;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // The timer runs continuously, so isHit clears at the next maxTime boundary, not maxTime
        // after it was set.
        if (timer >= maxTime)
        {
            timer = 0;
            isHit = false;
            
        }
            

        timer += Time.deltaTime;
    }

}
