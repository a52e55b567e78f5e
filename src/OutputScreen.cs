using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the Text on this object; it is fetched again every frame.
/// </summary>
public class OutputScreen : MonoBehaviour {

    public Text outputScreen;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        outputScreen = GetComponent<Text>();
	}
}
