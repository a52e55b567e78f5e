using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Image on this object as overHeatValue, replacing any Inspector value.
/// </summary>
public class OverHeatValue : MonoBehaviour {
    public Image overHeatValue;

	// Use this for initialization
	void Start () {
        overHeatValue = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
