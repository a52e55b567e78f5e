using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Text on this object as redBaseHealth, replacing any Inspector value.
/// </summary>
public class RedBaseHealth : MonoBehaviour {

    public Text redBaseHealth;





    // Use this for initialization
    void Start()
    {
        redBaseHealth = GetComponent<Text>();
      
    }

    // Update is called once per frame
    void Update()
    {

    }
}
