using UnityEngine;

public class PlayerSFXController : AudioMaster {
	// Use this for initialization
	void Start () {
        LoadBank ();
	}
	
	// Update is called once per frame
	void Update () {

        // Left click plays the menu sound event, right click the aiming event, on every click
        // regardless of game state.
        if (Input.GetMouseButtonDown(0))
        {
            PlayEvent("Play_Mx_Tnty_UI_Menu");
        }

        if (Input.GetMouseButtonDown(1))
        {
            PlayEvent("Play_Aiming");
        }
	}

}
