/*
 * Keeps inspector-assigned references to a marker, kill notice objects and three Hs indicator
 * objects, and switches those three indicators off once at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameView : MonoBehaviour {

    public GameObject BaseMarquer;

    public GameObject scopeHsIndicator;

    public GameObject crossHairHsIndicator;

    public GameObject shotgunCrossHairHsIndicator;

    public GameObject kill1;
    public GameObject doubleKill;
    public GameObject Triplekill1;

	// Use this for initialization
	void Start () {
        // Each must be assigned, since no null check is made.
        scopeHsIndicator.SetActive(false);
        crossHairHsIndicator.SetActive(false);
        shotgunCrossHairHsIndicator.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
