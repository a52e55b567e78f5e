using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds this object's Text for the blue base health readout.
/// </summary>
public class BlueBaseHealth : MonoBehaviour
{
    public Text blueBaseHealth;
    
    // Use this for initialization
    void Start()
    {


        blueBaseHealth = GetComponent<Text>();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
