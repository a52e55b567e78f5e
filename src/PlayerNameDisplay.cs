using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Text on this object as playerNameDisplay, replacing any Inspector value.
/// </summary>
public class PlayerNameDisplay : MonoBehaviour {

    public Text playerNameDisplay;

    // Use this for initialization
    void Start () {
        playerNameDisplay = GetComponent<Text>();
    
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
