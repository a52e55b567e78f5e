using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Text on this object as popcorn3, replacing any Inspector value.
/// </summary>
public class Popcorn3 : MonoBehaviour {

    public Text popcorn3;
   


    // Use this for initialization
    void Start()
    {
        popcorn3 = GetComponent<Text>();
       
    }

    // Update is called once per frame
    void Update()
    {

    }
}
