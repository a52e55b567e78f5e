/*
 * Links a UI slider to MouseScript's look sensitivity: Start loads the current value into the
 * slider, and changeSens writes the slider value back to both sensitivity fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensitivitySlider : MonoBehaviour {

    public Slider sensitivitySlider;

	// Use this for initialization
	void Start () {
        sensitivitySlider = GetComponent<Slider>();
        sensitivitySlider.value = FindObjectOfType<MouseScript>().lookSensitivity;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void changeSens()
    {
        FindObjectOfType<MouseScript>().lookSensitivity = sensitivitySlider.value;
        FindObjectOfType<MouseScript>().lookSensitivityDefault = sensitivitySlider.value;
    }
}
