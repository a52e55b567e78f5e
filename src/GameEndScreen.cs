using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All child buttons start hidden, for the end screen to reveal later.
/// </summary>
public class GameEndScreen : MonoBehaviour {

	public Button[] buttons;

	// Use this for initialization
	void Start () 
    {

        
        buttons = gameObject.GetComponentsInChildren<Button>(true);

        foreach (Button b in buttons)
        {
            b.gameObject.SetActive(false);
        }
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
