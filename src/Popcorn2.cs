using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Text on this object as popcorn2, replacing any Inspector value.
/// </summary>
public class Popcorn2 : MonoBehaviour {

    public Text popcorn2;

    // Use this for initialization
    void Start()
    {
        popcorn2 = GetComponent<Text>();
    
    }

    // Update is called once per frame
    void Update()
    {

    }
}
