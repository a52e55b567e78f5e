using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Caches the Text on this object as skill2, replacing any Inspector value.
/// </summary>
public class Skill2 : MonoBehaviour {

    public Text skill2;

    // Use this for initialization
    void Start () {
        skill2 = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
