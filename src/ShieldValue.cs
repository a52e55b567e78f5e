using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Caches the Slider on this object as shieldValue, replacing any Inspector value.
/// </summary>
public class ShieldValue : MonoBehaviour {

    public Slider shieldValue;

    // Use this for initialization
    void Start () {
        shieldValue = GetComponent<Slider>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
