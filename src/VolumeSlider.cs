using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Slider on this object as volumeSlider, replacing any Inspector value.
/// </summary>
public class VolumeSlider : MonoBehaviour {

    public Slider volumeSlider;

	// Use this for initialization
	void Start () {
        volumeSlider = GetComponent<Slider>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
