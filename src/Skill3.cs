using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Caches the Text on this object as skill3, replacing any Inspector value.
/// </summary>
public class Skill3 : MonoBehaviour {

    public Text skill3;

    // Use this for initialization
    void Start () {
        skill3 = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
