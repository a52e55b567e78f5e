using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Holds this object's Text for the ammo readout.
/// </summary>
public class AmmoValue : MonoBehaviour {
    public Text ammoValue;
    // Use this for initialization
    void Start()
    {


        ammoValue = GetComponent<Text>();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
