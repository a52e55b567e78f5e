using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Slider on this object as health, replacing any Inspector value.
/// </summary>
public class HealthValue : MonoBehaviour
{
    public Slider health;

	// Use this for initialization
	void Start ()
    {
        health = GetComponent<Slider>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
