using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches the Text on this object as popcorn1, replacing any Inspector value.
/// </summary>
public class Popcorn1 : MonoBehaviour {

    public Text popcorn1;
  
	// Use this for initialization
	void Start () {
        popcorn1 = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
       
    }
}
