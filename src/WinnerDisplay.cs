using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Text on this object as winnerDisplay, replacing any Inspector value.
/// </summary>
public class WinnerDisplay : MonoBehaviour {

    public Text winnerDisplay;





    // Use this for initialization
    void Start()
    {
        winnerDisplay = GetComponent<Text>();
  
    }

    // Update is called once per frame
    void Update()
    {

    }
}
