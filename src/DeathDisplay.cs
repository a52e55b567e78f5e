using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Holds this object's Text for the death count.
/// </summary>
public class DeathDisplay : MonoBehaviour {
    public Text deathDisplayValue;
    // Use this for initialization
    void Start()
    {


        deathDisplayValue = GetComponent<Text>();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
