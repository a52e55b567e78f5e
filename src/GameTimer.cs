using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copies this object's Text into the first Text under markerCopy each frame while markerCopy is
/// active in the hierarchy.
/// </summary>
public class GameTimer : MonoBehaviour {

    public GameObject markerCopy;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Skips the copy when markerCopy is unassigned or inactive, so a hidden copy keeps its
        // last text.
        if (markerCopy != null && markerCopy.activeInHierarchy)
        {
            markerCopy.GetComponentInChildren<Text>().text = gameObject.GetComponent<Text>().text;
        }
	}
}
