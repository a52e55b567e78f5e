using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Text on this object as orbValue, replacing any Inspector value.
/// </summary>
public class OrbValue : MonoBehaviour {

    public Text orbValue;

	// Use this for initialization
	void Start () {
        orbValue = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
