using UnityEngine;

/// <summary>
/// Has no behaviour; the component only marks an object.
/// </summary>
public class DisplayCaseRotator : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
