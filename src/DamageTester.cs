using UnityEngine;

/// <summary>
/// Debug helper: holding Z deals 1 damage per frame to this object's HealthSystem.
/// </summary>
public class DamageTester : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKey(KeyCode.Z))
        {
            GetComponent<HealthSystem>().damaged(1, true, false, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
        }
	}
}
