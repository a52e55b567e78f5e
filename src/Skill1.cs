using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Caches the Text on this object as skill1, replacing any Inspector value.
/// </summary>
public class Skill1 : MonoBehaviour {

    public Text skill1;

    // Use this for initialization
    void Start () {
        skill1 = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
