using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Caches the Image on this object as sBarFill, replacing any Inspector value.
/// </summary>
public class ShieldBar : MonoBehaviour {

    public Image sBarFill;

    // Use this for initialization
    void Start () {
        sBarFill = GetComponent<Image>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
