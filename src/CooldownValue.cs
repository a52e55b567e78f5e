using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Holds this object's Slider for the cooldown display.
/// </summary>
public class CooldownValue : MonoBehaviour {
    public Slider cooldownValue;
    // Use this for initialization
    void Start()
    {


        cooldownValue = GetComponent<Slider>();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
