using UnityEngine;

/// <summary>
/// Holds the red and blue team display objects; no behaviour of its own.
/// </summary>
public class TeamDisplay : MonoBehaviour {

    public GameObject teamDisplayRed;

    public GameObject teamDisplayBlue;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
