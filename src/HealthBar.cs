using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Image on this object as hBarFill; Start replaces any Inspector value.
/// </summary>
public class HealthBar : MonoBehaviour {

    public Image hBarFill;

	// Use this for initialization
	void Start () {
        hBarFill = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
