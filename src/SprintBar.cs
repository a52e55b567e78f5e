using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Caches the Text on this object as sprintBar, replacing any Inspector value.
/// </summary>
public class SprintBar : MonoBehaviour {

    public Text sprintBar;

    // Use this for initialization
    void Start () {
        sprintBar = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
